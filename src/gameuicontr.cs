using UnityEngine;

public class gameuicontr : MonoBehaviour
{
    public GameObject menu;
    public GameObject character;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void exit_game()
    {
        Application.Quit();

    }
    public void go_menu()
    {
        Application.LoadLevel(0);

    }

    // Update is called once per frame
    void Update()
    {
        // Update keeps running at timeScale 0, so Esc can still close the menu while time is
        // stopped.
        if (Input.GetKeyUp(KeyCode.Escape)) // проверяем, была ли нажата кнопки Esc;
        {
            if (!menu.activeSelf) // если меню неактивно, то:
            {
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
                // The flag makes CharController skip all input while the menu is open; menu and
                // character must be assigned.
                character.GetComponent<CharController>().menu = true;
                menu.SetActive(true); // делаем меню активным;
                Time.timeScale = 0; // останавливаем время;
            }
            else // иначе (если меню активно), то:
            {
                // The overview keeps its free cursor, and the timeScale that R had set comes back.
                Cursor.visible = character.GetComponent<CharController>().camera_scen.activeSelf;
                Cursor.lockState = Cursor.visible ? CursorLockMode.None : CursorLockMode.Locked;
                Time.timeScale = character.GetComponent<CharController>().time; // запускаем время;
                character.GetComponent<CharController>().menu = false;
                menu.SetActive(false); // зделаем меню неактивным;
            }
        }
    }
}
