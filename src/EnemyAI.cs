/*
 * Drives one melee enemy. Before the match starts, and outside endless mode, it wanders between
 * random patrol points. Once the match starts it chases the player on a NavMeshAgent, attacks on a
 * three-second timer and reacts to the player's limbs hitting it. Start registers the enemy with
 * AttakingScript and the combined health bar, so the GMScript and AttakingScript singletons must
 * exist first. Update reads the Animator state each frame and sets reaction, which gates both
 * Movement and attacking. Hits flow from OnCollisionEnter through HealthUpdate and Enemydown, and
 * a death schedules Destory, which unregisters the object from the shared lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class EnemyAI : MonoBehaviour {

	private NavMeshAgent agent;
	public int enemyHealth = 100;
	private Animator anim;
	private Animator playerAnim;
	private GameObject player;
	private Transform raycastPoint;
	private AnimatorStateInfo stateInfo,playerStateInfo;
	/// <summary>
	/// While true, Movement is skipped and attacking does nothing; Update clears it in Idle, walk
	/// or Standing Up.
	/// </summary>
	public bool reaction;
	/// <summary>
	/// Counts regular hits since the last knockdown; Enemydown resets it to 0.
	/// </summary>
	private int counter;
	/// <summary>
	/// Starting health kept as a float so health divided by it gives a fractional bar fill, not
	/// integer division.
	/// </summary>
	private float totalHealth;
	public bool isDied;
	public Image enemyHealthImage;
	public GameObject particleEffect;
	private GameObject instantiatedEffect;
	private AudioSource audioSource;
	public AudioClip punchClip, kick1,enemyDown;
	public AudioClip deathSound;
	private AudioSource enemyImpactAudioSource;
	[Header("Impact sounds")]
	public AudioClip enemyPunchImpactSound, enemykickImpactSound;
	private int punchPower;
	private int kickPower;
	private NavMeshPath path;
	private GameObject[] patrolPoints;
	private int point;
	private bool started;
	void Awake(){
	}
	// Use this for initialization
	void Start () {
		// Patrolling indexes this array with Random.Range, so at least one object tagged
		// PetrollingPoints must exist.
		patrolPoints=GameObject.FindGameObjectsWithTag("PetrollingPoints");
		enemyHealthImage = GMScript.instance.enemyHealthImage;
		// attacking first runs after 3 seconds, then every 3 seconds, for as long as the component
		// is enabled.
		InvokeRepeating("attacking",3,3);

		agent = GetComponent<NavMeshAgent> ();
		anim = GetComponent<Animator> ();
		player = AttakingScript.instance.gameObject;
		playerAnim = AttakingScript.instance.gameObject.GetComponent<Animator> ();
		raycastPoint = transform.Find ("RaycastPoint");
		agent.updateRotation = true;
		audioSource = GetComponent<AudioSource> ();
		enemyImpactAudioSource = GameObject.Find ("EnemyImpactAudioSource").GetComponent<AudioSource> ();
		punchPower = GMScript.instance.playerPunchPower;
		kickPower = GMScript.instance.playerKickPower;
		totalHealth = enemyHealth;

		AttakingScript.instance.enemy.Add (this.gameObject);
		AttakingScript.instance.startUpFunction ();
		// The combined bar counts the newcomer too once it is up; before that its own Start counts.
		if (EnemyHealthScript.instance != null)
			EnemyHealthScript.instance.StartUpfunction ();

		// Random.Range with ints excludes the upper bound, so prefix 1 picks texture 0 or 1,
		// prefix 2 picks 2 or 3 and prefix 3 picks 4 or 5. The first five children must each carry
		// a SkinnedMeshRenderer.
		if (!GMScript.instance.endless) {
			if (name.StartsWith ("1")) {
				int r = Random.Range (0, 2);
				for (int i = 0; i < 5; i++) {
					transform.GetChild (i).GetComponent<SkinnedMeshRenderer> ().material.mainTexture = GMScript.instance.enemyTextures [r];
				}
			} else if (name.StartsWith ("2")) {
				int r = Random.Range (2, 4);
				for (int i = 0; i < 5; i++) {
					transform.GetChild (i).GetComponent<SkinnedMeshRenderer> ().material.mainTexture = GMScript.instance.enemyTextures [r];
				}
			} else if (name.StartsWith ("3")) {
				int r = Random.Range (4, 6);
				for (int i = 0; i < 5; i++) {
					transform.GetChild (i).GetComponent<SkinnedMeshRenderer> ().material.mainTexture = GMScript.instance.enemyTextures [r];
				}
			}
		}

		// Pre-match patrol uses the walk2 animation at speed 1.5; Update keeps calling Patrol
		// until the match starts.
		if (!GMScript.instance.isStarted && !GMScript.instance.endless) {
			point = Random.Range (0, patrolPoints.Length);
			agent.SetDestination (patrolPoints[point].transform.position);
			anim.SetBool("walk2",true);
			agent.speed=1.5f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!GMScript.instance.isStarted && !GMScript.instance.endless) {
			Patrol();
		}
		else{
			stateInfo = anim.GetCurrentAnimatorStateInfo(0);
			// These states mark the enemy as recovered, so it may move and attack again.
			if(stateInfo.IsName("Idle") || stateInfo.IsName("walk") || stateInfo.IsName("Standing Up")){
				reaction = false;
			}
			if(!reaction){
				Movement();
			}
			// Hit and death states lock the enemy in place: reaction is set and the current path
			// is cleared each frame until a recovery state clears reaction.
			if(stateInfo.IsName("Kick To The Groin") || stateInfo.IsName("Kick To The Groin") || stateInfo.IsName("Big Body Blow")
			   || stateInfo.IsName("wait") || stateInfo.IsName("Death")){
				reaction=true;
				agent.ResetPath();
			}
			// The walk animation follows the agent, stopping when no distance remains or the agent
			// has no velocity.
			if (agent.remainingDistance == 0 || agent.velocity == Vector3.zero) {
				anim.SetBool ("walk", false);
			} else
				anim.SetBool ("walk", true);
		}
	}
	private void Patrol(){
		// A new random point is chosen once within 1 unit of the current one; the same point may
		// be picked again.
		if(agent.remainingDistance<1){
			point = Random.Range(0,patrolPoints.Length);
			agent.SetDestination(patrolPoints[point].transform.position);
		}
	}
	private void Movement(){
		
		// Zeroing y keeps the turn horizontal; each frame the enemy slerps 10% of the way toward
		// facing the player.
		Vector3 dir = player.transform.position - transform.position;
		dir.y = 0;
		if (reaction == false) {
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (dir), 0.1f);
		}
		if (Vector3.Distance (player.transform.position, transform.position) > 1.5) {
			if (stateInfo.IsName ("Idle") || stateInfo.IsName ("walk")) {
						if (GMScript.instance.isGame) {
							// Each name prefix targets a different spot one unit from the player.
							// E goes to player minus forward, 1 to minus right, 2 to plus right,
							// because Vector3.left is minus right, and 3 to plus forward.
							if (name.StartsWith ("E"))
								agent.SetDestination (player.transform.position - Vector3.forward);
							else if (name.StartsWith ("1"))
								agent.SetDestination (player.transform.position - Vector3.right);
							else if (name.StartsWith ("2"))
								agent.SetDestination (player.transform.position - Vector3.left);
							else if (name.StartsWith ("3"))
								agent.SetDestination (player.transform.position - Vector3.back);
						}
			}
		}
	}
	void attacking(){
		// An attack starts only within 1.5 units of the player, outside any hit, recovery or death
		// state, and while the match is both started and in game.
		if (GMScript.instance.isStarted && Vector3.Distance (transform.position, player.transform.position) < 1.5f && reaction == false && GMScript.instance.isGame && !stateInfo.IsName ("Receive Punch To The Face") && !stateInfo.IsName ("Hit Reaction") && !stateInfo.IsName ("Kick To The Groin") && !stateInfo.IsName ("Big Body Blow")
		    && !stateInfo.IsName ("wait") && !stateInfo.IsName ("Standing Up") && !stateInfo.IsName ("Death")) {
			// Random.Range(0, 5) yields 0 to 4, one per case below; cases 0 and 4 also step in to
			// half a unit from the player when farther than 0.8 or 1 unit.
			int randomAttack = Random.Range (0, 5);
			Vector3 dis = player.transform.position - transform.position;
			switch (randomAttack) {
			case 0:
				if (dis.magnitude > 0.8f) {
					if (name.StartsWith ("E"))
						agent.SetDestination (player.transform.position - Vector3.forward / 2f);
					else if (name.StartsWith ("1"))
						agent.SetDestination (player.transform.position - Vector3.right / 2f);
					else if (name.StartsWith ("2"))
						agent.SetDestination (player.transform.position - Vector3.left / 2f);
					else if (name.StartsWith ("3"))
						agent.SetDestination (player.transform.position - Vector3.back / 2f);
				}
				anim.CrossFade ("Punching", 0.001f);
				break;
			case 1:
				anim.CrossFade ("Flip Kick", 0.001f);
				break;
			case 2:
				anim.CrossFade ("rightLeg", 0.001f);
				break;
			case 3:
				anim.CrossFade ("Roundhouse Kick", 0.001f);
				break;
			case 4:
				if (dis.magnitude > 1f) {
					if (name.StartsWith ("E"))
						agent.SetDestination (player.transform.position - Vector3.forward / 2f);
					else if (name.StartsWith ("1"))
						agent.SetDestination (player.transform.position - Vector3.right / 2f);
					else if (name.StartsWith ("2"))
						agent.SetDestination (player.transform.position - Vector3.left / 2f);
					else if (name.StartsWith ("3"))
						agent.SetDestination (player.transform.position - Vector3.back / 2f);
				}
				anim.CrossFade ("DoublePunch", 0.001f);
				break;
			}
		}
	}
	void OnCollisionEnter(Collision col){
		if(col.collider.gameObject.name=="1"||col.collider.gameObject.name=="Enemy1"||col.collider.gameObject.name=="2"){
			agent.Stop();
		}
		stateInfo = anim.GetCurrentAnimatorStateInfo(0);
		// Hits are ignored while the enemy is already knocked down, recovering or dead.
		if (!stateInfo.IsName ("Kick To The Groin")  && !stateInfo.IsName ("Big Body Blow") && !stateInfo.IsName ("Standing Up") && !stateInfo.IsName ("Death") && !stateInfo.IsName ("wait")) {
			if (col.collider.gameObject.tag == "leftHand" || col.collider.gameObject.tag == "rightHand" || col.collider.gameObject.tag == "leftFoot" || col.collider.gameObject.tag == "rightFoot") {
				reaction = true;
				// The bar shows health before this hit; HealthUpdate refreshes it after damage.
				enemyHealthImage.fillAmount = enemyHealth / totalHealth;
				playerStateInfo = playerAnim.GetCurrentAnimatorStateInfo (0);
				// A hit counts only when the player's current animation matches the limb that
				// touched. For example, Punching counts only with the rightHand collider.
				if (playerStateInfo.IsName ("Punching") && col.collider.gameObject.tag == "rightHand") {
						// The first three matching hits play a reaction and deal damage. The
						// fourth, or any hit with 10 or less health left, goes to Enemydown
						// instead. For example, at 100 health, hits one to three raise counter to
						// 3 and the next knocks the enemy down.
						if (counter < 3 && enemyHealth - 10 > 0) {
							
							anim.CrossFade ("Hit Reaction", 0.001f);
							ParticleEffect (col.collider.gameObject);
							HealthUpdate (punchPower);
							SoundEffect (punchClip);
							ImpactSound (enemyPunchImpactSound);
							counter++;
						} else {
							ParticleEffect (col.collider.gameObject);
							SoundEffect (punchClip);
							Enemydown ();
						}
				} else if (playerStateInfo.IsName ("Flip Kick") && (col.collider.gameObject.tag == "rightFoot" || col.collider.gameObject.tag == "leftFoot")) {
					if (counter < 3 && enemyHealth - 10 > 0) {
						anim.CrossFade ("Hit Reaction", 0.001f);
						ParticleEffect (col.collider.gameObject);
						HealthUpdate (punchPower);
						counter++;
						ImpactSound (enemykickImpactSound);
						SoundEffect (kick1);
					} else {
						ParticleEffect (col.collider.gameObject);
						SoundEffect (kick1);
						Enemydown ();
					}
				} else if (playerStateInfo.IsName ("rightLeg") && col.collider.gameObject.tag == "rightFoot") {
					if (counter < 3 && enemyHealth - 10 > 0) {
						anim.CrossFade ("Big Stomach Hit", 0.001f);
						ParticleEffect (col.collider.gameObject);
						HealthUpdate (punchPower);
						counter++;
						SoundEffect (kick1);
						ImpactSound (enemykickImpactSound);
					} else {
						ParticleEffect (col.collider.gameObject);
						SoundEffect (kick1);
						Enemydown ();
					}
				} else if (playerStateInfo.IsName ("DoublePunch") && (col.collider.gameObject.tag == "rightHand" || col.collider.gameObject.tag == "leftHand")) {
					if (counter < 3 && enemyHealth - 10 > 0) {
						anim.CrossFade ("Receive Punch To The Face", 0.001f);
						ParticleEffect (col.collider.gameObject);
						HealthUpdate (punchPower);
						counter++;
						SoundEffect (punchClip);
						ImpactSound (enemykickImpactSound);
					} else {
						ParticleEffect (col.collider.gameObject);
						SoundEffect (punchClip);
						Enemydown ();
					}
				} else if (playerStateInfo.IsName ("Roundhouse Kick") && col.collider.gameObject.tag == "leftFoot") {
					if (counter < 3 && enemyHealth - 10 > 0) {
						anim.CrossFade ("Kick To The Groin", 0.001f);
						ParticleEffect (col.collider.gameObject);
						// Only the roundhouse branch uses kickPower; the other branches subtract
						// punchPower.
						HealthUpdate (kickPower);
						counter++;
						SoundEffect (kick1);
						ImpactSound (enemykickImpactSound);
					} else {
						ParticleEffect (col.collider.gameObject);
						SoundEffect (kick1);
						Enemydown ();
					}
				}
			}
		}
	}
	public void Enemydown(){
		// A knockdown costs a fixed 10 health whatever the attack's power. With 10 health left
		// this reaches 0, so the death branch runs.
		counter = 0;
		HealthUpdate (10);
		if (enemyHealth <= 0) {
			anim.SetBool ("Death", true);
			// Disabling this component stops Update, collisions handling and the repeating
			// attacking call from acting further.
			GetComponent<EnemyAI> ().enabled = false;
			SoundEffect (deathSound);
			isDied = true;
			GMScript.instance.noOfDiedEnemy++;
			if (GMScript.instance.endless) {
				GMScript.instance.EndlessCoin ();
			}
			// Removal follows two seconds later through Destory.
			Invoke ("Destory", 2);
		}
		if (enemyHealth > 0) {
			SoundEffect (enemyDown);
		}
			anim.CrossFade ("Big Body Blow", 0.001f);

	}
	void hide(){
		gameObject.SetActive (false);
		// The same index is removed from both AttakingScript lists, so they must stay aligned
		// position by position.
		if(AttakingScript.instance.enemy.Count > 0){
			int index = AttakingScript.instance.enemy.IndexOf(this.gameObject);
			AttakingScript.instance.enemy.RemoveAt(index);
			AttakingScript.instance.enemyAnim.RemoveAt(index);
		}
		if (PlayerPrefs.GetInt ("endless") == 1) {
			// Requires this object to be in _enemy; IndexOf gives -1 otherwise and RemoveAt
			// throws.
			GMScript.instance._enemy.RemoveAt(GMScript.instance._enemy.IndexOf(this.gameObject));
			// Each prefix removes its own number, with E removing 4 and each digit removing
			// itself.
			if (name.StartsWith ("E"))
				GMScript.instance.a.Remove(4);
			else if (name.StartsWith ("1"))
				GMScript.instance.a.Remove(1);
			else if (name.StartsWith ("2"))
				GMScript.instance.a.Remove(2);
			else if (name.StartsWith ("3"))
				GMScript.instance.a.Remove(3);
			
		}


		Destroy (this.gameObject);
	}
	public void HealthUpdate(int value) {

		// There is no clamping, so health can go below zero.
		enemyHealth = enemyHealth - value;
		// For example, with totalHealth 100 and enemyHealth 70, the fill becomes 0.7.
		enemyHealthImage.fillAmount =enemyHealth/ totalHealth;
	}
	void ParticleEffect(GameObject col){
		// The effect spawns at the striking limb's pose and is destroyed after one second.
		instantiatedEffect = Instantiate(particleEffect,col.gameObject.transform.position,col.gameObject.transform.rotation);
		Destroy(instantiatedEffect,1);
	}
	void SoundEffect(AudioClip clip){
		// One AudioSource per enemy, so a new clip cuts off any clip still playing.
		audioSource.clip = clip;
		audioSource.Play ();
	}
	void ImpactSound(AudioClip clip){
		// This source is shared by the scene and found by name in Start, so impact sounds from
		// different enemies interrupt each other.
		enemyImpactAudioSource.clip = clip;
		enemyImpactAudioSource.Play ();
	}
	public void Destory(){
		gameObject.SetActive (false);
		if(AttakingScript.instance.enemy.Count > 0){
			int index = AttakingScript.instance.enemy.IndexOf(this.gameObject);
			AttakingScript.instance.enemy.RemoveAt(index);
			AttakingScript.instance.enemyAnim.RemoveAt(index);
		}
		if (PlayerPrefs.GetInt ("endless") == 1) {
			// The Contains check lets this run safely when the object was never added to _enemy.
			if (GMScript.instance._enemy.Contains (this.gameObject)) {
				GMScript.instance._enemy.RemoveAt (GMScript.instance._enemy.IndexOf (this.gameObject));
			}
			if (name.StartsWith ("E"))
				GMScript.instance.a.Remove(4);
			else if (name.StartsWith ("1"))
				GMScript.instance.a.Remove(1);
			else if (name.StartsWith ("2"))
				GMScript.instance.a.Remove(2);
			else if (name.StartsWith ("3"))
				GMScript.instance.a.Remove(3);
		}
		Destroy (this.gameObject);
	}

}
