using UnityEngine;

public class vent : MonoBehaviour
{
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // speed is in degrees per second about the negative Y axis, so a timeScale of 0 stops the
        // fan.
        transform.Rotate(Vector3.down * speed * Time.deltaTime);
    }
}
