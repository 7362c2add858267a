using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the combined health of all objects tagged "enemy" as one bar.
/// </summary>
public class EnemyHealthScript : MonoBehaviour {
	public static EnemyHealthScript instance;
    public Image enemyHealthImage ;
     GameObject [] enemy;
	private float health;
    private float totalHealth;
	public int enemies;
    /// <summary>
    /// Sized by StartUpfunction to the enemies it finds.
    /// </summary>
    EnemyAI [ ] enemyAI;
	void Awake(){
		instance = this;
	}
	void Start ( ) {
		StartUpfunction ();
	}


    void Update ( ) {
		health = 0;
		// Loops over enemies found by the last StartUpfunction; a destroyed one makes enemyAI[i] fail unless
		// StartUpfunction is called again.
		for (int i = 0; i < enemy.Length; i++) {
			health += enemyAI[i].enemyHealth;
		}
        enemyHealthImage.fillAmount = health / totalHealth;
     }
	/// <summary>
	/// Rescans enemies and sums their current health as the new total, so call it after the set of
	/// enemies changes.
	/// </summary>
	public void StartUpfunction(){
		totalHealth = 0;
		enemy = GameObject.FindGameObjectsWithTag ("enemy");
		enemyAI = new EnemyAI[enemy.Length];
		for (int i = 0; i < enemy.Length; i++) {
			enemyAI[i] = enemy [i].GetComponent<EnemyAI> ();
		}
		for (int i = 0; i < enemy.Length; i++) {
            totalHealth += enemyAI[i].enemyHealth;
        }
	}
}
