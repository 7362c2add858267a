/*
 * While the guide arrow is shown outside endless mode, reaching within 40 units of the target
 * activates toActive, hides the arrow and rebuilds the attacker's enemy list.
 */
using UnityEngine;

public class CheckPointScript : MonoBehaviour
{

    public static CheckPointScript instance;
    public GameObject toActive;
    public GameObject player;
    public GameObject target;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (GMScript.instance.arrow.activeSelf && !GMScript.instance.endless)
        {

            if (target !=null)
            {
                if (Vector3.Distance(player.transform.position, target.transform.position) < 40)
                {
                    toActive.SetActive(true);
                    GMScript.instance.arrow.SetActive(false);
                    // Rebuilds the enemy list so the newly activated enemies can be targeted and
                    // hit.
                    AttakingScript.instance.startUpFunction();
                }
            }
           
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        
        
    }
}
