using UnityEngine;

public class rotationScript : MonoBehaviour
{

    public int speed;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // speed is degrees per second about the local up axis.
        transform.Rotate(Vector3.up * Time.deltaTime * speed);
    }
}
