using UnityEngine;

public class cube1 : MonoBehaviour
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
        // spin.
        transform.Rotate(Vector3.down * speed * Time.deltaTime);
    }
}
