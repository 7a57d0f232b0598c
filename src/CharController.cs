/*
 * Moves a first-person character and switches between its own view and an overview camera, in
 * which clicking a room teleports the character into it. Update calls nothing while the pause menu
 * flag is set; otherwise it runs the walking input path or the overview input path, as scen
 * selects. Key 2 flips the sign of Physics.gravity and sets a request flag, and Update then sets
 * the body's roll to match and clears the flags. R slows timeScale to 0.1 and raises walking
 * speed, Q recolours the repair object found by trigger, and gameuicontr reads time to restore
 * timeScale after a pause.
 */
using UnityEngine;

public class CharController : MonoBehaviour
{
    /// <summary>
    /// Replaced in Start by this object's own Rigidbody, so any value set in the inspector is
    /// overwritten.
    /// </summary>
    public Rigidbody rb; 
    private GameObject camera_char;
    private GameObject character;
    public GameObject camera_scen;
    /// <summary>
    /// The Camera on camera_scen's first child; overview rays are cast from it, so that child must
    /// carry a Camera.
    /// </summary>
    private Camera SC;
    public  GameObject target;
    /// <summary>
    /// True while the overview camera is active; Update uses it to choose between walking input and
    /// overview input.
    /// </summary>
    private bool scen = false;
    public AudioClip dost_razr;
    public AudioClip sistem_stab;
    public AudioClip dost_otkaz;
    public AudioClip rassinhron;
    public AudioClip rassinhron_nep;
    public AudioClip zero;

    private Ray ray;
    private RaycastHit hit;
    private Ray ray2;
    private RaycastHit hit2;
    /// <summary>
    /// Holds the last object tagged rep whose trigger the character entered; Q recolours it.
    /// </summary>
    public GameObject target2;
    public GameObject look_p;
    private void Start()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        // Whatever object is tagged MainCamera; mouse pitch is applied to it, while yaw turns the
        // whole body.
        camera_char = GameObject.FindGameObjectWithTag("MainCamera");
        SC = camera_scen.transform.GetChild(0).GetComponent<Camera>();
        rb = this.gameObject.GetComponent<Rigidbody>();
        character = this.gameObject;
    }


    /// <summary>
    /// Request flags set by key 2 and cleared by Update once the roll has been set; rotationprogres
    /// stays true from the key press to that point, so a second press cannot start another flip
    /// first.
    /// </summary>
    public bool gravitation_up = false;
    public bool gravitation_down = false;
    private bool rotationprogres = false;

    public GameObject  cur_go_pos;
    /// <summary>
    /// True while gravity points down; key 2 reads it to decide which way to flip.
    /// </summary>
    private bool normal = true;
    private bool time_speed = false;
    private bool time_stop = false;
    private bool um1 =false;
    private bool um2 = false;
    private bool um3 = false;
    private bool um4 = false;
    private bool um5 = false;
    /// <summary>
    /// Set by gameuicontr when its pause menu opens; Update does nothing while it is true.
    /// </summary>
    public bool menu = false;

    public RoomController roomcontr;

    //Player Stats
    public float time;

    //Character rotate
    public float rot_speed;
    public float Y;
    public void controller()
    {
        // With timeScale at 0.1, deltaTime shrinks tenfold, so the factor 50 yields 5·rot_speed
        // per real second, against 3·rot_speed normally: the character still moves while the world
        // slows.
        if (!time_stop)
        {
            if (Input.GetKey(KeyCode.W))
            {
                character.transform.position += character.transform.forward * rot_speed * 3 * Time.deltaTime;
            }
            if (Input.GetKey(KeyCode.S))
            {
                transform.position -= character.transform.forward * rot_speed * 3 * Time.deltaTime;
            }
        }
        else
        {
            if (Input.GetKey(KeyCode.W))
            {
                character.transform.position += character.transform.forward * rot_speed * 50 * Time.deltaTime;
            }
            if (Input.GetKey(KeyCode.S))
            {
                transform.position -= character.transform.forward * rot_speed * 50 * Time.deltaTime;
            }
        }
        // Both Mouse X branches apply the same yaw, and an input of zero rotates nothing.
        if (Input.GetAxis("Mouse X") < 0)
        {
            character.transform.Rotate(new Vector3(0, Input.GetAxis("Mouse X"), 0) * rot_speed);
        }
        if (Input.GetAxis("Mouse X") > 0)
        {
            character.transform.Rotate(new Vector3(0, Input.GetAxis("Mouse X"), 0) * rot_speed);
        }
        // Both Mouse Y branches rotate the camera by −Y·rot_speed about its local x axis; e.g. Y =
        // −0.2 gives +0.2·rot_speed.
        if (Input.GetAxis("Mouse Y") < 0)
        {
            camera_char.transform.Rotate(new Vector3(Mathf.Abs(Input.GetAxis("Mouse Y")), 0, 0) * rot_speed);
        }
        if (Input.GetAxis("Mouse Y") > 0)
        {
            camera_char.transform.Rotate(new Vector3(Input.GetAxis("Mouse Y"), 0, 0) * -rot_speed);
        }

    }

    /// <summary>
    /// Runs only in overview mode; casts a ray from the overview camera through the cursor to
    /// choose a teleport target.
    /// </summary>
    private void mouse_control()
    {
        ray = SC.ScreenPointToRay(Input.mousePosition);
        
        if(Physics.Raycast(ray, out hit))
        {
            if(hit.collider.tag == "room")
            {
                target = hit.collider.gameObject;
            }
            if(hit.collider.tag == "nroom")
            {
                target = null;
                if (Input.GetMouseButtonUp(0))
                {
                    AudioSource.PlayClipAtPoint(dost_otkaz, this.transform.position);
                }
            }
            
        }
        else
        {
            // A miss clears the target, as a locked room does; a hit on a collider tagged neither
            // room nor nroom keeps the previous one.
            target = null;
        }

        // Releasing the button over a room places the character 0.5 above the room's first child,
        // closes the overview and relocks the cursor.
        if(target != null)
        {
            if (Input.GetMouseButtonUp(0))
            {
                
                transform.position = target.transform.GetChild(0).transform.position + new Vector3(0, 0.5f, 0);
                camera_scen.SetActive(false);
                scen = false;
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
                AudioSource.PlayClipAtPoint(dost_razr, this.transform.position);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "rep")
        {
            target2 = other.gameObject;
        }
    }
    /// <summary>
    /// Clears on leaving the trigger that it holds.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if(other.gameObject == target2)
        {
            target2 = null;
        }
    }
    

    /// <summary>
    /// Runs only in walking view; each ability acts on the frame its key goes down or up.
    /// </summary>
    private void button_controls()
    {
        // revers_cam handles the same key to close the overview; because Update calls only one of
        // the two per frame, a single press cannot open and then close it again.
        if (Input.GetKeyDown(KeyCode.Alpha1)) //телепорт
        {
            
            Debug.Log("Нажат Телепорт");
            if (!scen)
            {
                
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
                camera_scen.SetActive(true);
                scen = true;
            }
        }
        // Only one of the two branches runs, because normal is not changed until Update finishes
        // the flip.
        if(Input.GetKeyUp(KeyCode.Alpha2) && rotationprogres == false) // гравитация
        {
            Debug.Log("Включаем гравитацию");
            if (normal)
            {
                AudioSource.PlayClipAtPoint(zero, this.transform.position);
                // Gravity pointing up with magnitude 15; the Rigidbody then falls toward the
                // ceiling.
                Physics.gravity = new Vector3(0, 15, 0);
                gravitation_up = true;
                rotationprogres = true;
            }
            if (!normal)
            {
                Physics.gravity = new Vector3(0, -15, 0);
                gravitation_down = true;
                rotationprogres = true;
            }
           
        }

        if (Input.GetKeyUp(KeyCode.E)) // Контроль времени
        {
            AudioSource.PlayClipAtPoint(dost_otkaz, this.transform.position);
            if (!time_speed)
            {
                Debug.Log("Контроль времени включен");
                time_speed = true;
            }
            else
            {
                Debug.Log("Контроль  выключен");
                time_speed = false;
            }
        }
        // Needs the rep object to have a Renderer and at least two children that also have
        // Renderers.
        if (Input.GetKeyUp(KeyCode.Q)) //Робот ремонт
        {
            if (target2 != null)
            {
                Debug.Log("чиним");
                target2.GetComponent<Renderer>().material.color = Color.green;
                target2.transform.GetChild(0).GetComponent<Renderer>().material.color = Color.green;
                target2.transform.GetChild(1).GetComponent<Renderer>().material.color = Color.green;
                AudioSource.PlayClipAtPoint(sistem_stab, this.transform.position);
            }
        }
        // The time field mirrors the timeScale set here, and gameuicontr restores that value when
        // the pause menu closes.
        if (Input.GetKeyUp(KeyCode.R))
        {
            if (!time_stop)
            {
                Debug.Log("Время остановлено");
                time_stop = true;
                Time.timeScale = 0.1f;
                AudioSource.PlayClipAtPoint(rassinhron_nep, this.transform.position);

            }
            else
            {
                Debug.Log("Время пуск");
                time_stop = false;
                Time.timeScale = 1f;
                AudioSource.PlayClipAtPoint(rassinhron, this.transform.position);
            }
        }

    }

    private void revers_cam()
    {
        if (scen)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
                camera_scen.SetActive(false);
                scen = false;
            }
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // Every branch below is skipped while the pause menu is open.
        if (!menu) //проверяем, включено ли меню паузы;
        {
            
           

            if (!scen)
            {
                controller();
                button_controls();
            }
            else
            {
                revers_cam();
                mouse_control();
            }

            if (gravitation_up)
            {
                if (!gravitation_down)
                {
                    // The roll is set outright while yaw is kept, so the equality check normally
                    // matches on the same frame and ends the flip.
                    transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, -180));
                    if (transform.rotation == Quaternion.Euler(0, transform.rotation.eulerAngles.y, -180))
                    {
                        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, -180);
                        rotationprogres = false;
                        normal = false;
                        gravitation_up = false;
                    }
                }
            }
            if (gravitation_down)
            {
                if (!gravitation_up)
                {
                    // Setting the roll back to zero ends the downward flip and marks gravity as
                    // normal again.
                    transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
                    if (transform.rotation == Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0))
                    {
                        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
                        rotationprogres = false;
                        normal = true;
                        gravitation_down = false;
                    }

                }
            }


            // Mirrors timeScale while the pause menu is closed, so resuming can restore it.
            time = Time.timeScale;
        }
    }
}
