using UnityEngine;

public class uicontroller : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // timeScale carries across scene loads, so leaving a paused game for this scene would
        // otherwise keep time at 0.
        Time.timeScale = 1;    }
    public void start_game()
    {
        Application.LoadLevel(1);

    }
    public void exit_game()
    {
        Application.Quit();

    }
    public void go_menu()
    {
        Application.LoadLevel(0);

    }

}
