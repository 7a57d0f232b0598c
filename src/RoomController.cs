/*
 * Turns its object toward a half-turn about the z axis when gravity_next is set, or back to
 * identity when gravity_start is set, keeping rotate_progres true while either turn runs.
 */
using UnityEngine;

public class RoomController : MonoBehaviour
{
    public Quaternion test = new Quaternion(0, 0, 1, 0);
    public Transform start_rot;
    public Transform next_rot;
    public bool gravity_next = false;
    public bool gravity_start = false;
    public bool normal = true;
    public bool rotate_progres = false;

    // Start is called before the first frame update
    void Start()
    {
        // Stores a reference to this object's own Transform, so start_rot follows every later
        // rotation.
        start_rot = this.gameObject.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (gravity_next)
        {
            rotate_progres = true;
            // Each frame moves deltaTime of the remaining way, about 1.7% at 60 fps, so the exact
            // target is approached gradually and the check relies on Unity's approximate
            // quaternion equality.
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, new Quaternion(0, 0, 1, 0), Time.deltaTime * 1f);
            if(this.transform.rotation == new Quaternion(0, 0, 1, 0))
            {
                this.transform.rotation = new Quaternion(0, 0, 1, 0);
                gravity_next = false;
                rotate_progres = false;
            }
        }
        if (gravity_start)
        {
            rotate_progres = true;
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.identity, Time.deltaTime * 1f);
            if (this.transform.rotation == Quaternion.identity)
            {
                this.transform.rotation = Quaternion.identity;
                gravity_start = false;
                rotate_progres = false;
            }
        }
    }
}
