/*
 * Health pickup: when an object tagged Player enters its trigger, it adds 100 to the fighter's
 * health, capped at toatlHealth, calls healthUpdate(0), removes itself and plays the gain sound.
 */
using UnityEngine;

public class HealthObjectScript: MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player") {
			AttakingScript.instance.playerHealth = Mathf.Clamp (AttakingScript.instance.playerHealth + 100, 0, AttakingScript.instance.toatlHealth); 
			AttakingScript.instance.healthUpdate (0);
			Destroy (gameObject);
			GMScript.instance.Ui_Sound_Function (GMScript.instance.healthGainSound);
		}
	}
}
