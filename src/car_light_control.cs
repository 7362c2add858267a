/*
 * Switches this object's Light on and off from ControlFreak2 key presses; interior_light_bool
 * decides whether Q or T toggles it.
 */
using UnityEngine;
using ControlFreak2;

public class car_light_control : MonoBehaviour
{
    Light light;
    Light interior_light;

    public bool interior_light_bool;
    // Use this for initialization
    void Start()
    {
        light = this.gameObject.GetComponent<Light>();
        // Both fields fetch the same Light component from this GameObject.
        interior_light = this.gameObject.GetComponent<Light>();
        // Lights start off, so the first press turns one on.
        light.enabled = false;
        interior_light.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (CF2Input.GetKeyDown(KeyCode.Q) && interior_light_bool != true)
        {
            light.enabled = !light.enabled;
        }
        if (CF2Input.GetKeyDown(KeyCode.T) && interior_light_bool)
        {
            interior_light.enabled = !interior_light.enabled;
        }
    }
}
