/*
 * Each frame, points the arrow at its target and keeps it over the player in x and z, offset 0.3
 * on z and at its own height.
 */
using UnityEngine;

public class arrowScript : MonoBehaviour
{
    public static arrowScript instance;
    public Transform target;
    public GameObject playerTransform;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        playerTransform = GameObject.FindGameObjectWithTag("Player");


    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(target);
        transform.position = new Vector3(playerTransform.transform.position.x, this.transform.position.y, playerTransform.transform.position.z+0.3f);
        
    }

    
}
