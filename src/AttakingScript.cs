/*
 * Reads CF2Input keys each frame to start kick, punch and explosion animations on the player's
 * Animator, turning toward a targetable enemy first. It then reads the current animator state to
 * set a reacting flag, which freezes the third-person controller, and shrinks the capsule while
 * the player is knocked down. Enemy hits arrive through OnCollisionEnter, which matches the
 * touching limb's tag against the attacking enemy's animator state. It then applies damage through
 * healthUpdate and either plays a hit reaction or calls playerDown. The enemy and enemyAnim lists
 * are filled together by startUpFunction, which has to run again when enemies are added to the
 * scene. Health, its UI image, the explosion prefab and the cooldown image come from
 * GMScript.instance, which must exist before Start runs.
 */
using Invector.CharacterController;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ControlFreak2;
using System.Timers;

public class AttakingScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts' Start and Update can reach this component; if several
    /// instances exist, the last one to wake is kept.
    /// </summary>
    public static AttakingScript instance;
    private Animator anim;
    private GameObject player;
    private GameObject camera;
    private GameObject camPos;
    private AnimatorStateInfo playerStateInfo;
    private AnimatorStateInfo enemyStateInfo;
    /// <summary>
    /// True while the animator is in a hit, knockdown, death, jump or fall state. It is recomputed
    /// in Update and also set early by collisions and playerDown.
    /// </summary>
    public bool isPlayerReacting;
    private bool flash , onetime;
    /// <summary>
    /// Counts light hits since the last knockdown. Once it reaches 5, the next matching hit calls
    /// playerDown, which resets it to 0.
    /// </summary>
    private int counter;
    /// <summary>
    /// Kept parallel to enemyAnim: enemyAnim[i] is enemy[i]'s Animator. OnCollisionEnter and
    /// rotatePlayer index both lists with the same number.
    /// </summary>
    public List<GameObject> enemy = new List<GameObject>();
    public List<Animator> enemyAnim = new List<Animator>();
    public Image playerhealthImage;
    /// <summary>
    /// toatlHealth keeps the starting health as the denominator for the health bar fill.
    /// </summary>
    public float playerHealth, toatlHealth;
    public GameObject particalEffect;
    private GameObject instantiatedEffect;
    private vThirdPersonController controller;
    int index;
    float minDistance;
    private AudioSource audioSource , playerImpactAudioSource;
    public AudioClip punchClip, kick1, enemyDown, deathSound, punchImpact, kickImpact ;
    [Header("Sound effect for kick and punch")]
    public AudioClip effectSound;
    private GameObject explo1;
    /// <summary>
    /// Set when an explosion spawns and cleared when the cooldown image has drained; while it is
    /// set the H attack is ignored.
    /// </summary>
    private bool waitTime;

    /// <summary>
    /// Marks a knockdown started by playerDown. It is cleared whenever the player stops reacting,
    /// and while it is set IsGrounded is forced true.
    /// </summary>
    public bool isDwon;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        
        anim = GetComponent<Animator>();
        player = GameObject.FindGameObjectWithTag("Player");
        // Fills the enemy lists before any later code here indexes them.
        startUpFunction();
        
        camera = FindObjectOfType<Camera>().gameObject;
        camPos = player.transform.Find("CamPos").gameObject;
        playerStateInfo = anim.GetCurrentAnimatorStateInfo(0);
        controller = GetComponent<vThirdPersonController>();
        audioSource = GetComponent<AudioSource>();
        playerImpactAudioSource = GameObject.Find("PlayerImpactAudioSource").GetComponent<AudioSource>();
        // Health is copied once here; later damage changes only this copy and the image it fills.
        playerHealth = GMScript.instance.playerHealth;
        toatlHealth = playerHealth;
        playerhealthImage = GMScript.instance.playerHealthImage;
        explo1 = transform.Find("ExploPos").gameObject;
    }
   

    public void startUpFunction()
    {
        enemy.Clear();
        enemyAnim.Clear();
        enemy.AddRange(GameObject.FindGameObjectsWithTag("enemy"));

        for (int i = 0; i < enemy.Count; i++)
        {
            enemyAnim.Add(enemy[i].GetComponent<Animator>());
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (CF2Input.GetKey(KeyCode.G))
        {
            playerStateInfo = anim.GetCurrentAnimatorStateInfo(0);

            // Attacks start only from the Free Movement state with less than full forward input,
            // so a new move never cuts into another animation. G only turns the player toward an
            // enemy.
            if (anim.GetFloat("InputVertical") < 1 && playerStateInfo.IsName("Free Movement") && enemy.Count > 0)
            {
                rotatePlayer();
            }
        }
        if (CF2Input.GetKey(KeyCode.Mouse1))
        {
            playerStateInfo = anim.GetCurrentAnimatorStateInfo(0);

            if (anim.GetFloat("InputVertical") < 1 && playerStateInfo.IsName("Free Movement"))
            {
                if (enemy.Count > 0)
                {
                    rotatePlayer();
                }
                // Integer Random.Range excludes its upper bound, so 0, 1 and 2 pick one of three
                // kicks with equal odds.
                switch (Random.Range(0, 3))
                {
                    case 0:
                        anim.CrossFade("rightLeg", 0.001f);

                        break;
                    case 1:
                        anim.CrossFade("Roundhouse Kick", 0.001f);

                        break;
                    case 2:
                        anim.CrossFade("Flip Kick", 0.001f);
                     
                        break;
                }
                soundEffect(effectSound);
            }
        }
        if (CF2Input.GetKey(KeyCode.F))
        {
            playerStateInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (anim.GetFloat("InputVertical") < 1 && playerStateInfo.IsName("Free Movement"))
            {
                rotatePlayer();
            }
        }
        if (CF2Input.GetKey(KeyCode.H) && !waitTime)
        {
            playerStateInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (anim.GetFloat("InputVertical") < 1 && playerStateInfo.IsName("Free Movement"))
            {
                // Faces the first enemy in list order that is not downed, waiting or dead. If none
                // qualifies, the facing stays unchanged and the explosion still starts.
                for (int i=0; i<enemy.Count ; i++)
                {
                    enemyStateInfo = enemy[i].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);

                    if (!enemyStateInfo.IsName("Kick To The Groin") && !enemyStateInfo.IsName("Big Body Blow") && !enemyStateInfo.IsName("wait") && !enemyStateInfo.IsName("Death"))
                    {
                        this.gameObject.transform.LookAt(enemy[i].transform);
                        break;
                    }
                }
                // CancelInvoke with no arguments drops every pending Invoke on this component.
                // Pressing H again therefore restarts the 0.5 s delay instead of queueing a second
                // Explosion.
                CancelInvoke();
                anim.CrossFade("Expo1", 0.001f);
                Invoke("Explosion", 0.5f);
                
            }
        }
        if (CF2Input.GetKey(KeyCode.I))
        {
            playerStateInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (anim.GetFloat("InputVertical") < 1 && playerStateInfo.IsName("Free Movement"))
            {
                rotatePlayer();
                // Picks Punching or DoublePunch with equal odds.
                switch (Random.Range(0, 2))
                {
                    case 0:
                        anim.CrossFade("Punching", 0.001f);

                        break;
                    case 1:
                        anim.CrossFade("DoublePunch", 0.001f);

                        break;
                }
                soundEffect(effectSound);
            }
        }

        playerStateInfo = anim.GetCurrentAnimatorStateInfo(0);

        // Returning to Free Movement ends a reaction and turns off the root motion that
        // OnCollisionEnter enabled, which let the hit animation move the body.
        if (playerStateInfo.IsName("Free Movement"))
        {
            isPlayerReacting = false;
            anim.applyRootMotion = false;
        }

        // Besides hits and knockdowns, airborne states also count as reacting, so the controller
        // input is zeroed while jumping or falling.
        if (playerStateInfo.IsName("Death") || playerStateInfo.IsName("Hit Reaction")
            || playerStateInfo.IsName("Receive Punch To The Face")
            || playerStateInfo.IsName("Big Stomach Hit") || playerStateInfo.IsName("Big Body Blow")
            || playerStateInfo.IsName("Kick To The Groin") || playerStateInfo.IsName("Death 0")
            || playerStateInfo.IsName("Kip UP") || playerStateInfo.IsName("Jump")
            || playerStateInfo.IsName("Falling") || playerStateInfo.IsName("LandLow"))
        {
            isPlayerReacting = true;
        }
        // Down and death states use a 0.4 capsule so the lying body has no standing-height
        // collider; every other state restores 1.8.
        if (playerStateInfo.IsName("Big Body Blow") || playerStateInfo.IsName("Kick To The Groin") || playerStateInfo.IsName("Death 0") || playerStateInfo.IsName("Death"))
        {
            GetComponent<CapsuleCollider>().height = 0.4f;
        }
        else
        {
            GetComponent<CapsuleCollider>().height = 1.8f;
        }
        if (!isPlayerReacting)
        {
            isDwon = false;
        }
        if (isPlayerReacting)
        {
            // Zeroing input and speed on every reacting frame keeps the controller from moving the
            // player during hit and fall animations.
            controller.input = new Vector2(0, 0);
            controller.speed = 0;
            controller.isflashing = false;

        }
        if (controller.isflashing || isDwon)
        {
            anim.SetBool("IsGrounded", true);

        }
        // rotation.x is a quaternion component and is nonzero when the body is tipped about its x
        // axis, for example after LookAt toward an enemy at a different height. Rebuilding the
        // rotation from yaw alone keeps the player upright.
        if (transform.rotation.x > 0 || transform.rotation.x < 0)
        {
            transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
        }
    }

    private void Explosion()
    {
        // playerStateInfo is the state Update last read, so this confirms the player is still in
        // Expo1 when the 0.5 s delay ends. If the animation was interrupted, nothing spawns.
        if (playerStateInfo.IsName("Expo1"))
        {
            Instantiate(GMScript.instance.Explo1, explo1.transform.position, explo1.transform.rotation);
            waitTime = true;
            // The fill starts full and is drained by WaitingTime_Function to show the cooldown.
            GMScript.instance.wiatImage.fillAmount = 1;
            GMScript.instance.wiatImage.gameObject.SetActive(true);
            StartCoroutine(WaitingTime_Function());
        }
    }
    /// <summary>
    /// Each pass subtracts 1/150 of the fill and restarts itself after the wait until waitTime
    /// clears. Image.fillAmount is clamped to 0–1, so after about 150 passes it settles at 0 and
    /// the loop ends. A WaitForSeconds this short lasts about one frame, so the cooldown runs about
    /// 150 frames, about 2.5 s at 60 fps.
    /// </summary>
    IEnumerator WaitingTime_Function()
    {
        if (GMScript.instance.wiatImage.gameObject.activeSelf)
        {
            GMScript.instance.wiatImage.fillAmount -= 0.006666667f;
            if (GMScript.instance.wiatImage.fillAmount == 0)
            {
                waitTime = false;
                GMScript.instance.wiatImage.gameObject.SetActive(false);
            }
        }
        yield return new WaitForSeconds(0.006666667f);
        if (waitTime)
        {
            StartCoroutine(WaitingTime_Function());
        }
    }

    /// <summary>
    /// Parents the camera to the player's CamPos child without keeping world position, then copies
    /// CamPos's world pose so the camera sits exactly on it.
    /// </summary>
    private void attachCameraToCamPos()
    {

        camera.transform.SetParent(camPos.transform, false);
        camera.transform.position = camPos.transform.position;
        camera.transform.rotation = camPos.transform.rotation;

    }
    void OnCollisionEnter(Collision col)

    {

        // Contacts are ignored while the player is already hit, down or dead, and while GMScript
        // reports no running game. The check uses the state read in the last Update.
        if (!playerStateInfo.IsName("Death") && !playerStateInfo.IsName("Hit Reaction")
       && !playerStateInfo.IsName("Receive Punch To The Face") && !playerStateInfo.IsName("Big Stomach Hit") && !playerStateInfo.IsName("Big Body Blow") && !playerStateInfo.IsName("Kick To The Groin") && !playerStateInfo.IsName("Death 0") && !playerStateInfo.IsName("Kip UP") && GMScript.instance.isGame)
        {
            
            // Only colliders tagged as an enemy's hand or foot count as attacks; any other contact
            // is ignored.
            if (col.collider.gameObject.tag == "enemyLeftHand" || col.collider.gameObject.tag == "enemyRightHand" || col.collider.gameObject.tag == "enemyLeftFoot" || col.collider.gameObject.tag == "enemyRightFoot")
            {
                isPlayerReacting = true;
                anim.applyRootMotion = true;
                // The attacker is found through the EnemyAI on the limb's parents. Its list index
                // picks the matching Animator from enemyAnim.
                index = enemy.IndexOf(col.collider.transform.GetComponentInParent<EnemyAI>().gameObject);

                

                // With exactly one enemy in the list, that enemy's HealthUpdate is called with 0
                // on each qualifying limb contact.
                if (enemy.Count == 1)
                {
                    col.collider.transform.GetComponentInParent<EnemyAI>().HealthUpdate(0);
                }
                enemyStateInfo = enemyAnim[index].GetCurrentAnimatorStateInfo(0);
             
                playerStateInfo = anim.GetCurrentAnimatorStateInfo(0);
              
                // A contact counts only if the limb fits the enemy's current attack. Punching
                // counts a right hand for 5 damage, Flip Kick either foot for 10, rightLeg the
                // right foot for 5, DoublePunch either hand for 10 and Roundhouse Kick the left
                // foot for 5.
                switch (enemyStateInfo.IsName("Punching"))
                {
                    case true:

                        if (col.collider.gameObject.tag == "enemyRightHand")
                        {

                            // The light-hit branch needs fewer than 5 hits so far and health
                            // staying above 0 after a 10-point drop. Example: with 15 health, 15 −
                            // 10 = 5 > 0, so a light punch leaves 10. At 10 health, 10 − 10 = 0
                            // fails, so playerDown takes 10 and the player dies.
                            if (counter < 5 && playerHealth - 10 > 0)
                            {
                                
                                anim.CrossFade("Hit Reaction", 0.001f);
                                ParticleEffect(col.collider.gameObject);
                                counter++;
                                healthUpdate(5);
                                soundEffect(punchClip);
                                ImpactSound(punchImpact);
                            }
                            else
                            {
                                ParticleEffect(col.collider.gameObject);
                                ImpactSound(punchImpact);
                                playerDown();
                                
                                soundEffect(punchClip);
                                ImpactSound(punchImpact);
                            }
                        }

                        break;
                    default:
                       
                        if (enemyStateInfo.IsName("Flip Kick"))
                        {
                            if (col.collider.gameObject.tag == "enemyRightFoot" || col.collider.gameObject.tag == "enemyLeftFoot")
                            {

                                if (counter < 5 && playerHealth - 10 > 0)
                                {
                                   
                                    anim.CrossFade("Hit Reaction", 0.001f);
                                    ParticleEffect(col.collider.gameObject);
                                    counter++;
                                    healthUpdate(10);
                                    soundEffect(kick1);
                                    ImpactSound(kickImpact);
                                }
                                else
                                {
                                    ParticleEffect(col.collider.gameObject);
                                    ImpactSound(kickImpact);
                                    playerDown();
                                    
                                    soundEffect(kick1);
                                    ImpactSound(kickImpact);
                                }


                            }
                        }

                        else if (enemyStateInfo.IsName("rightLeg"))
                        {

                            if (col.collider.gameObject.tag == "enemyRightFoot")
                            {
                               
                                if (counter < 5 && playerHealth - 10 > 0)
                                {
                                    
                                    anim.CrossFade("Receive Punch To The Face", 0.001f);
                                    ParticleEffect(col.collider.gameObject);
                                    counter++;
                                    healthUpdate(5);
                                    soundEffect(kick1);
                                    ImpactSound(kickImpact);
                                }

                                else
                                {
                                    ParticleEffect(col.collider.gameObject);
                                    ImpactSound(kickImpact);
                                    playerDown();
                                  
                                    soundEffect(kick1);
                                    ImpactSound(kickImpact);
                                }


                            }
                        }
                        else if (enemyStateInfo.IsName("DoublePunch"))
                        {


                            if (col.collider.gameObject.tag == "enemyRightHand" || col.collider.gameObject.tag == "enemyLeftHand")
                            {
                                
                                if (counter < 5 && playerHealth - 10 > 0)
                                {

                                    anim.CrossFade("Receive Punch To The Face", 0.001f);
                                    ParticleEffect(col.collider.gameObject);
                                    counter++;
                                    healthUpdate(10);
                                    soundEffect(punchClip);
                                    ImpactSound(punchImpact);
                                }
                                else
                                {
                                    ParticleEffect(col.collider.gameObject);
                                    ImpactSound(punchImpact);
                                    playerDown();
                                   
                                    soundEffect(punchClip);
                                    ImpactSound(punchImpact);
                                }


                            }
                        }
                        else if (enemyStateInfo.IsName("Roundhouse Kick"))
                        {
                           
                            if (col.collider.gameObject.tag == "enemyLeftFoot")
                            {

                                if (counter < 5 && playerHealth - 10 > 0)
                                {
                                    
                                    anim.CrossFade("Big Stomach Hit", 0.001f);
                                    ParticleEffect(col.collider.gameObject);
                                    counter++;
                                    healthUpdate(5);
                                    soundEffect(kick1);
                                    ImpactSound(kickImpact);
                                }
                                else
                                {
                                    ParticleEffect(col.collider.gameObject);
                                    ImpactSound(kickImpact);
                                    playerDown();
                                    
                                    soundEffect(kick1);
                                    ImpactSound(kickImpact);
                                }

                            }
                        }


                        break;
                }






            }


        }
    }

    /// <summary>
    /// Finds the nearest living enemy by distance to the Player-tagged object. If that enemy is
    /// within 3 units, the player turns toward it and closes in; if it is downed or waiting, the
    /// nearest other living enemy is used instead.
    /// </summary>
    private void rotatePlayer()
    {
        if (enemy.Count > 0)
        {
            int fatemIndex = 0;
            // Starts from no minimum, so a dead enemy 0 is not selected over a living one.
            minDistance = Mathf.Infinity;
            for (int i=0; i<enemy.Count ; i++)
            {
                if (Vector3.Distance(enemy[i].transform.position, player.transform.position) < minDistance && !enemy[i].GetComponent<EnemyAI>().isDied)
                {
                    fatemIndex = i;
                    minDistance = Vector3.Distance(enemy[i].transform.position, player.transform.position);
                }
            }
            // If the chosen enemy's animator is in a death state, the method does nothing.
            AnimatorStateInfo enemyStateInfo = enemyAnim[fatemIndex].GetCurrentAnimatorStateInfo(0);
            if (!enemyStateInfo.IsName("Death") && !enemyStateInfo.IsName("Death0"))
            {
                if (!enemyStateInfo.IsName("Kick To The Groin") && !enemyStateInfo.IsName("Big Body Blow") && !enemyStateInfo.IsName("wait"))
                {

                    // Inside 3 units the player faces the enemy, and beyond 1 unit it moves 20% of
                    // the gap per call. For example, a distance of 2.5 shrinks to 2.0, then to
                    // 1.6.
                    if (Vector3.Distance(enemy[fatemIndex].transform.position, transform.position) < 3f)
                    {
                        transform.LookAt(enemy[fatemIndex].transform);

                        if (Vector3.Distance(enemy[fatemIndex].transform.position, transform.position) > 1f)
                        {
                            transform.position = Vector3.Lerp(transform.position, enemy[fatemIndex].transform.position, 0.2f);
                        }
                    }
                }
                else
                {
                    // newIndex starts at the next index, wrapping from the last to 0. That default
                    // is kept only if no other living enemy is found.
                    int newIndex = 0;
                    if (fatemIndex == enemy.Count - 1)
                    {
                        newIndex = 0;
                    }
                    else if (fatemIndex < enemy.Count - 1)
                    {
                        newIndex = fatemIndex + 1;
                    }
                    minDistance = Mathf.Infinity;
                    for (int i = 0; i < enemy.Count; i++)
                    {
                        if (Vector3.Distance(enemy[i].transform.position, player.transform.position) < minDistance && i != fatemIndex && !enemy[i].GetComponent<EnemyAI>().isDied)
                        {
                            newIndex = i;
                            minDistance = Vector3.Distance(enemy[i].transform.position, player.transform.position);
                        }
                    }

                    if (Vector3.Distance(enemy[newIndex].transform.position, transform.position) < 3f)
                    {
                        transform.LookAt(enemy[newIndex].transform);

                        if (Vector3.Distance(enemy[newIndex].transform.position, transform.position) > 1f)
                        {
                            transform.position = Vector3.Lerp(transform.position, enemy[newIndex].transform.position, 0.2f);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends a run of light hits: it resets the counter, takes 10 health and knocks the player down
    /// with one of two fall animations chosen at random.
    /// </summary>
    private void playerDown()
    {
        isPlayerReacting = true;
        counter = 0;
        int randomFalldown = Random.Range(0, 2);
        healthUpdate(10);
        // At zero or below, every enemy's EnemyAI is disabled and the level fails 2 s later; the
        // fall animation below still starts in this case.
        if (playerHealth <= 0)
        {
            anim.SetBool("Death", true);
            Invoke("failLevel", 2);
            foreach (GameObject i in enemy)
            {

                i.GetComponent<EnemyAI>().enabled = false;
            }
        }

        switch (randomFalldown)
        {
            case 0:
                anim.CrossFade("Big Body Blow", 0.001f);
                isDwon = true;
                // The capsule is lowered at once rather than waiting for the next Update's state
                // check.
                GetComponent<CapsuleCollider>().height = 0.4f;

                break;
            case 1:
                anim.CrossFade("Kick To The Groin", 0.001f);
                isDwon = true;
                GetComponent<CapsuleCollider>().height = 0.4f;
                break;
        }
    }
    void failLevel()
    {
        GMScript.instance.levelFailed();
    }
   /// <summary>
   /// The bar fill is remaining over starting health; for example, 75 of 100 gives 0.75.
   /// </summary>
   public void healthUpdate(float value)
    {
        playerHealth = playerHealth - value;
        playerhealthImage.fillAmount = playerHealth / toatlHealth;
    }
    private void ParticleEffect(GameObject col)
    {
        // Spawns the hit effect at the striking limb's position and rotation, and removes it after
        // 1 s.
        instantiatedEffect = Instantiate(particalEffect, col.gameObject.transform.position, col.gameObject.transform.rotation);
        Destroy(instantiatedEffect, 1f);
    }
    void soundEffect(AudioClip clip)
    {
        // Swing sounds use this component's AudioSource. Assigning the clip and calling Play
        // restarts the source, so a new swing cuts off the last one.
        audioSource.clip = clip;
        audioSource.Play();
    }
    void ImpactSound(AudioClip clip)
    {
        // Impact sounds use a separate source found by name, so they can overlap the swing clip.
        playerImpactAudioSource.clip = clip;
        playerImpactAudioSource.Play();
    }
}
