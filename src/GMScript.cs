/*
 * Runs one fighting scene in two modes chosen by the PlayerPrefs key "endless": a story level with
 * a countdown that ends in victory or failure, or an endless mode that spawns enemy waves near the
 * player and counts time upward. Start sets the player's stats and intro text and hides the
 * fighter. The intro panel's skip button leads through FadeEffect and Teleport, which turn the
 * fighter back on and set isGame. isGame gates the timers, the victory check and levelFailed, and
 * is cleared by pause, victory and failure. UI buttons call the panel methods, which pause,
 * resume, store scores in PlayerPrefs or load scenes through LoadScene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class GMScript: MonoBehaviour
{
	/// <summary>
	/// Set in Awake so other scripts, such as the health pickup, can reach this manager; if two
	/// exist, the last one to wake wins.
	/// </summary>
	public static GMScript instance;

	public Image padeImage;

	[Header("Canves Panels")]
	public GameObject gamePlayPanel;
	public GameObject gameOverPanel;

	public GameObject PauseMenuPanel;
	public GameObject IntroductionPanel;
	public GameObject gameControlPanel;
	public GameObject RateUsPanel;
	public GameObject loadingPanel;
	public GameObject levelCompletePanel;

	public Image playerHealthImage;
	public Image enemyHealthImage;

	public GameObject levelObj;
	public Slider slider;
	/// <summary>
	/// enemy and player are looked up by tag only in the story branch of Start; player also feeds
	/// the checkpoint setup in Update.
	/// </summary>
	private EnemyAI enemy;
	private AttakingScript player;

	private bool waveFull;
	public bool isLevelComplete;

	/// <summary>
	/// Update starts the victory sequence when noOfDiedEnemy reaches noOfEnemy in a story level.
	/// </summary>
	public int noOfEnemy;
	public int noOfDiedEnemy;

	public GameObject arrow;
	public bool isreached;
	private bool oneTimeCall;
	/// <summary>
	/// When noOfDiedEnemy first equals this positive count, Update shows the guide arrow toward the
	/// level's first checkpoint.
	/// </summary>
	public int firstTimeEnemies;


	public bool isGame;

	public Text txtCoin;
	public Text txtTime;
	/// <summary>
	/// Seconds on the clock: counts down to failure in a story level and up in endless mode, where
	/// it scales new enemies' health; in story levels the remaining seconds become the time bonus.
	/// </summary>
	public int time;
	private int minutes;
	private int seconds;

	/// <summary>
	/// Enemies of the current endless wave; a and usedCheckPoints hold the prefab indices and
	/// checkpoint indices that wave has taken.
	/// </summary>
	public List<GameObject> _enemy = new List<GameObject>();
	public List<int>a = new List<int> ();
	List<int>usedCheckPoints = new List<int> ();

	public Text levelScoreTxt;
	public Text timeBounesTxt;
	public Text totalScoreTxt;
	/// <summary>
	/// Filled on pause and read on resume at the same index as AttakingScript.instance.enemy, so
	/// that list has to stay unchanged while paused.
	/// </summary>
	private Vector3[] lastAgentVelocity;
	private NavMeshPath[] lastPath;

	public Texture2D[] txtures;

	public int playerPunchPower;
	public int playerKickPower;
	public int playerHealth;

	public bool endless;

	public GameObject playerPrefab;
	public GameObject[] enemyPrefab;
	public Texture[] enemyTextures;
	public GameObject _player;
	/// <summary>
	/// Target wave size, drawn again on every EnemyInstantiation pass.
	/// </summary>
	private int waveSize;
	public int noOfDies;
	public int currentNoOfenemyes;
	private bool farArrowShown;
	/// <summary>
	/// Set when a too-distant wave is removed and cleared after the next spawn pass.
	/// </summary>
	private bool waveDropped;
	/// <summary>
	/// True during the 3 s gap between waves; startNextWave clears it.
	/// </summary>
	private bool waitingForWave;
	/// <summary>
	/// Endless-mode earnings, added to Cash only when the run fails.
	/// </summary>
	private int coin;

	private bool victoryStarted;
	public GameObject healthObj;
	public AudioClip healthObjInstansiationSound;
	public AudioClip healthGainSound;

	public AudioSource audiosource;
	public AudioClip levelFailedSound;
	public AudioClip levelClearSound;

	public GameObject Explo1;
	public AudioClip explosionAudio1;
	public GameObject explo2;

	public GameObject gameOverTxt;
	public GameObject gameOverTxt2;

	int noOflevelPlayed;
	public AudioClip buttonClick;

	public bool isStarted;
	public bool isadshow;

    //Intro panel variable
    [Header("Introduction Panel")]
    bool textTyped;
    public GameObject flashTxt_Gameobject;
    public GameObject spidermanTxt_Gameobject;

	public Text mainTxt;
    public Text flashTxt;
    public Text spiderManTxt;
    public GameObject nextBtn;

    public string mainString;
    /// <summary>
    /// Length of the prefix MainText shows; starts at 1 so the first character appears on the first
    /// tick.
    /// </summary>
    int stringIndex = 1;
    /// <summary>
    /// Counts Next presses to pick which intro text step to show.
    /// </summary>
    int nextBtnCounter;

    public Image wiatImage;
    public GameObject particalEffect_Teleport;
    bool cameraMove;

    public AudioClip nextBtnSound;
    public AudioClip skipBtnSound;
    
    bool victoryView;



    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start ()
	{
			
		// Allows one interstitial from levelComplete or levelFailed per scene load.
		isadshow = true;
		
		// Story branch: shows saved cash, lets the level manager set up the level, finds the
		// scene's player and enemy by tag, starts the once-per-second countdown and hands the
		// player to the car spawner.
		if (PlayerPrefs.GetInt("endless") != 1) {
			txtCoin.text = PlayerPrefs.GetInt ("Cash").ToString ();
			Level_ManagerFightingGame.instance.levelManger_Function ();
			enemy = GameObject.FindGameObjectWithTag ("enemy").GetComponent<EnemyAI> ();
			player = GameObject.FindGameObjectWithTag ("Player").GetComponent<AttakingScript> ();
			levelObj = GameObject.FindGameObjectWithTag ("LevelName");
			InvokeRepeating ("time_Function", 0, 1);
			GameObject.Find ("Car_Instantiate_Script").GetComponent<Car_Instantiate> ().playerCar = player.gameObject;
			// The saved selection picks the player's texture and, below, its punch, kick and
			// health values; an index the switch does not list leaves the current values.
			player.gameObject.transform.Find ("FLASH").GetComponent<SkinnedMeshRenderer> ().material.mainTexture = txtures [PlayerPrefs.GetInt ("currentSelectedCar")];

			switch (PlayerPrefs.GetInt ("currentSelectedCar")) {
			case 0:
				playerPunchPower = 5;
				playerKickPower = 10;
				playerHealth = 200;
				break;
			case 1:
		
				playerPunchPower = 10;
				playerKickPower = 15;
				playerHealth = 250;
				break;
			case 2:
		
				playerPunchPower = 15;
				playerKickPower = 20;
				playerHealth = 300;
				break;
			case 3:
		
				playerPunchPower = 11;
				playerKickPower = 15;
				playerHealth = 250;
				break;
			case 4:
		
				playerPunchPower = 15;
				playerKickPower = 20;
				playerHealth = 300;
				break;
			default:
				break;
			}

            StartCoroutine(MainText());
		}


		if (PlayerPrefs.GetInt ("endless") == 1) {
			endless = true;
			InvokeRepeating ("EndlessTimeFunction", 0, 1);

			// Endless branch: retries random checkpoint indices until one lies below height 3,
			// then spawns the player prefab there.
			bool found=false;
			int spawnPoint=0;
			while (!found) {
				spawnPoint = Random.Range (0, Car_Instantiate.instance.checkPoints.Length);
				if (Car_Instantiate.instance.checkPoints [spawnPoint].position.y < 3) {
					found = true;
				}
			}
			_player = Instantiate (playerPrefab, Car_Instantiate.instance.checkPoints [spawnPoint].position, Car_Instantiate.instance.checkPoints [spawnPoint].rotation);
			Car_Instantiate.instance.playerCar = _player;
			_player.gameObject.transform.Find ("FLASH").GetComponent<SkinnedMeshRenderer> ().material.mainTexture = txtures [PlayerPrefs.GetInt ("currentSelectedCar")];
			// Endless stats differ from the story table for selections 1 and 2.
			switch (PlayerPrefs.GetInt ("currentSelectedCar")) {
			case 0:
				playerPunchPower = 5;
				playerKickPower = 10;
				playerHealth = 200;
				break;
			case 1:
		
				playerPunchPower = 7;
				playerKickPower = 12;
				playerHealth = 250;
				break;
			case 2:
		
				playerPunchPower = 9;
				playerKickPower = 14;
				playerHealth = 250;
				break;
			case 3:
		
				playerPunchPower = 11;
				playerKickPower = 15;
				playerHealth = 250;
				break;

			case 4:
		
				playerPunchPower = 15;
				playerKickPower = 20;
				playerHealth = 300;
				break;
			default:
				break;
			}
		
            
            // Hiding Next leaves skip as the only way out of the intro, and the endless text
            // replaces mainString before typing starts.
            nextBtn.SetActive(false);
            IntroductionPanel.SetActive(true);
            mainString = "Hello Supper Hero!\nThis is an endless Game you can play this game unless your health is not down. Play Endless Game to earn more coin.\nEnjoy playing Game ... ";
            StartCoroutine(MainText());
        }

		Sound_Fuction ();
		// The scene's fighter stays inactive until Teleport turns it back on after the intro.
		AttakingScript.instance.gameObject.SetActive(false);
    }

	public void beach_car_game(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.beachcargame");
	}

	// Update is called once per frame
	void Update ()
	{
		// Each frame moves the camera 7% of the remaining way toward the fighter's point1 child
		// until levelComplete clears victoryView.
		if (victoryView) {
			Camera.main.transform.position = Vector3.Lerp (Camera.main.transform.position, AttakingScript.instance.transform.Find ("point1").position, 0.07f);
			Camera.main.transform.rotation = Quaternion.Lerp (Camera.main.transform.rotation, AttakingScript.instance.transform.Find ("point1").rotation, 0.07f);
		}

		// victoryStarted makes this fire once; isGame is cleared at once so the countdown cannot
		// fail the level during the 3 s delay.
		if (noOfDiedEnemy == noOfEnemy && !victoryStarted && !endless && isGame) {
			AttakingScript.instance.GetComponent<Animator> ().CrossFade ("victory", 0.1f);
			vThirdPersonCamera.instance.enabled = false;
			victoryView = true;
			Invoke ("levelComplete",3);
			victoryStarted = true;
			isGame = false;
		}
		 
		// Once, when deaths reach firstTimeEnemies in a story level: shows the arrow and hands
		// CheckPointScript the level object's first child to activate, plus that child's own first
		// child as the target both CheckPointScript and the arrow aim at.
		if (!oneTimeCall && noOfDiedEnemy == firstTimeEnemies && !endless && firstTimeEnemies>0) {
			arrow.SetActive (true);
			oneTimeCall = true;
			GameObject checkPoint = levelObj.transform.GetChild (0).gameObject;
			CheckPointScript.instance.toActive= levelObj.transform.GetChild (0).gameObject;	
			CheckPointScript.instance.target = checkPoint.transform.GetChild (0).gameObject;	
			CheckPointScript.instance.player = player.gameObject;
			arrowScript.instance.target = checkPoint.transform.GetChild (0);
		}

		// Runs every frame until EnemyInstantiation sets waveFull, which happens once the wave
		// reaches its size during a checkpoint scan.
		if (endless && !waveFull && !waitingForWave) {
			StartCoroutine (EnemyInstantiation ());
		}
		// Wave cleared: clear the used-prefab and used-checkpoint lists and restart spawning after
		// 3 s via startNextWave.
		if (waveFull && _enemy.Count < 1) {
			waveFull = false;
			waitingForWave = true;
			a.Clear ();
			usedCheckPoints.Clear ();
			Invoke ("startNextWave", 3);

		}

		// Shows the arrow toward the first enemy found 50–100 units from the player; once shown,
		// any enemy within 20 units hides it again, and it is not retargeted while it is up.
		if (!farArrowShown) {
			foreach (GameObject item in _enemy) {
				if (Vector3.Distance (_player.transform.position, item.transform.position) > 50 
					&& Vector3.Distance (_player.transform.position, item.transform.position) < 100 && !farArrowShown) {
					arrow.SetActive (true);
					arrowScript.instance.playerTransform = _player;
					arrowScript.instance.target = item.transform;
					farArrowShown = true;

				}
				 
			}
		} else {
			foreach (GameObject item in _enemy) {
				if (Vector3.Distance (_player.transform.position, item.transform.position) < 20 && farArrowShown) {
					arrow.SetActive (false);
					farArrowShown = false;
				}
			}
		}
		// An enemy beyond 110 units removes the whole wave from this list and from
		// AttakingScript's enemy and animator lists, then respawns; waveDropped blocks a repeat
		// until the next spawn pass.
		for(int i=0;i< _enemy.Count;i++){
			if (Vector3.Distance (_player.transform.position, _enemy[i].transform.position) > 110 && !waveDropped) {
				arrow.SetActive (false);
				for (int j = 0; j < _enemy.Count; j++) {					
					int num = AttakingScript.instance.enemy.IndexOf (_enemy[j]);
					AttakingScript.instance.enemy.RemoveAt (num);
					AttakingScript.instance.enemyAnim.RemoveAt (num);
					Destroy(_enemy[j]);
				}
				_enemy.Clear ();
				a.Clear ();
				usedCheckPoints.Clear ();
				waveFull = false;
				waveDropped = true;
				break;
			}
		}
        // cameraMove is on only near the end of Teleport; each frame closes 20% of the gap to
        // distance 2.94.
        if (cameraMove)
        {
            vThirdPersonCamera.instance.defaultDistance = Mathf.Lerp(vThirdPersonCamera.instance.defaultDistance,2.94f,0.2f);
        }

        
    }

	/// <summary>
	/// Invoked 3 s after a wave is cleared; lets Update start spawning again.
	/// </summary>
	void startNextWave(){
		waitingForWave = false;
	}
	/// <summary>
	/// Each call adds 10 coins; when the total is a multiple of 30 (every third call: 30, 60, 90),
	/// a health pickup appears 5 units past the camera along world z, at the player's height plus
	/// 0.7.
	/// </summary>
	public void EndlessCoin(){
		coin += 10;
		txtCoin.text = coin.ToString ();
		if (coin % 30 == 0) {
			Vector3 pos = new Vector3 (Camera.main.transform.position.x, _player.transform.position.y + 0.7f, Camera.main.transform.position.z + 5);
			Instantiate (healthObj, pos, Quaternion.identity);
			Ui_Sound_Function (healthObjInstansiationSound);
		}
	}

	/// <summary>
	/// Started by Update every frame until waveFull; one pass scans all checkpoints and spawns at
	/// those 20–30 units from the player. waveFull is set only when a later checkpoint is visited
	/// with the wave already at size; otherwise the next frame runs another pass with a freshly
	/// drawn size.
	/// </summary>
	IEnumerator EnemyInstantiation(){
		// Random.Range with ints excludes the upper bound, so a pass aims for 1 to 4 enemies.
		waveSize = Random.Range (1, 5);

		for (int i = 0; i < Car_Instantiate.instance.checkPoints.Length; i++) {
			if (_enemy.Count < waveSize) {
				if (Vector3.Distance (_player.transform.position, Car_Instantiate.instance.checkPoints [i].transform.position) > 20
				    && Vector3.Distance (_player.transform.position, Car_Instantiate.instance.checkPoints [i].transform.position) < 30) {
					// A drawn prefab that is already in the wave makes this checkpoint be skipped
					// for this pass rather than redrawn.
					int prefabIndex = Random.Range (0, enemyPrefab.Length);
					// a and usedCheckPoints stop a wave from repeating a prefab or a checkpoint; a
					// wave can therefore hold no more enemies than there are prefabs.
					if (!a.Contains (prefabIndex) &&!usedCheckPoints.Contains (i)) {
						GameObject newEnemy = Instantiate (enemyPrefab [prefabIndex], Car_Instantiate.instance.checkPoints [i].position, Car_Instantiate.instance.checkPoints [i].rotation);

						_enemy.Add (newEnemy);
						a.Add (prefabIndex);
						usedCheckPoints.Add (i);
						// Variants are told apart by the first character of the instance name;
						// each group picks one of its two textures (0–1, 2–3 or 4–5) and puts it
						// on the first five children.
						if (newEnemy.name.StartsWith ("1")) {
							int textureIndex = Random.Range (0, 2);
							for (int j = 0; j < 5; j++) {
								newEnemy.transform.GetChild (j).GetComponent<SkinnedMeshRenderer> ().material.mainTexture = enemyTextures [textureIndex];
							}
						} else if (newEnemy.name.StartsWith ("2")) {
							int textureIndex = Random.Range (2, 4);
							for (int j = 0; j < 5; j++) {
								newEnemy.transform.GetChild (j).GetComponent<SkinnedMeshRenderer> ().material.mainTexture = enemyTextures [textureIndex];
							}
						} else if (newEnemy.name.StartsWith ("3")) {
							int textureIndex = Random.Range (4, 6);
							for (int j = 0; j < 5; j++) {
								newEnemy.transform.GetChild (j).GetComponent<SkinnedMeshRenderer> ().material.mainTexture = enemyTextures [textureIndex];
							}
						}
						// Health bonus grows with elapsed endless time: under 120 s +50, under 360
						// s +100, under 480 s +200, then +300; for example, time 200 gives +100.
						if (time >= 0 && time < 120) {
							newEnemy.GetComponent<EnemyAI> ().enemyHealth += 50;
						} else if (time >= 120 && time < 360) {
							newEnemy.GetComponent<EnemyAI> ().enemyHealth += 100;
						} else if (time >= 360 && time < 480) {
							newEnemy.GetComponent<EnemyAI> ().enemyHealth += 200;
						} else {
							newEnemy.GetComponent<EnemyAI> ().enemyHealth += 300;
						}
					}

				} 
			} else {
				waveFull = true; 		 
			}
		}
		// Re-arms the far-wave drop in Update once a spawn pass has run.
		waveDropped = false;
		yield return null;
	}

	/// <summary>
	/// Button 1 loads scene 0, 2 loads scene 1, and 3 stores the car-selection panel request and
	/// loads scene 0; each shows an interstitial first, and other values do nothing.
	/// </summary>
	public void LevelCompletePanel_Function(int button){
		switch (button) {
		case 1:
			Advertisements.Instance.ShowInterstitial ();
			Ui_Sound_Function (buttonClick);
			StartCoroutine (LoadScene (levelCompletePanel, 0));
			break;
		case 2:
			Advertisements.Instance.ShowInterstitial ();
			Ui_Sound_Function (buttonClick);
			StartCoroutine (LoadScene (levelCompletePanel, 1));
			break;		
		case 3:
			Advertisements.Instance.ShowInterstitial ();
			Ui_Sound_Function (buttonClick);
			PlayerPrefs.SetString ("Panel","carSelection");
			StartCoroutine (LoadScene (levelCompletePanel, 0));
			break;		
		
		}
	}
	/// <summary>
	/// Hides the given panel, shows the loading bar and updates it each frame until the async load
	/// finishes.
	/// </summary>
	IEnumerator LoadScene(GameObject PanelToHide,int SceneIndex){
		PanelToHide.SetActive (false);
		loadingPanel.SetActive (true);
		AsyncOperation operation = SceneManager.LoadSceneAsync (SceneIndex);
		while (!operation.isDone) {
			// Unity reports async progress only up to 0.9 while loading, so dividing by 0.9 maps
			// it to a full bar; for example, 0.45 shows 0.5.
			float progress = Mathf.Clamp01 (operation.progress / 0.9f); 
			slider.value = progress;			
			yield return null;
		}
		if (SceneIndex == 1 && operation.isDone) {
			IntroductionPanel.SetActive (false);
		}
	}
	/// <summary>
	/// Button 0 loads scene 0 and 1 loads scene 1 after an interstitial; 2 and other values do
	/// nothing.
	/// </summary>
	public void GameOverPanel_Fucntion(int Button){
		switch (Button) {
		case 0:
			Advertisements.Instance.ShowInterstitial ();
			Ui_Sound_Function (buttonClick);
			StartCoroutine( LoadScene (gameOverPanel, 0) );
			break;
		case 1:
			Advertisements.Instance.ShowInterstitial ();
			Ui_Sound_Function (buttonClick);
			StartCoroutine( LoadScene (gameOverPanel, 1) );
			break;

		case 2:
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Every button first undoes the pause from GameplayPanel_Function: normal time, sound and
	/// camera, plus each active enemy's saved velocity and path. Then 0 returns to play, 1 reloads
	/// scene 1 and 2 loads scene 0.
	/// </summary>
	public void PauseMenuPanel_Function(int Button){
		isGame = true;
		Time.timeScale = 1; 
		AudioListener.volume = 1;
		for (int i = 0; i < AttakingScript.instance.enemy.Count; i++) {
			if (AttakingScript.instance.enemy [i].activeSelf) {
				NavMeshAgent agent = AttakingScript.instance.enemy [i].GetComponent<NavMeshAgent> ();
				agent.velocity = lastAgentVelocity [i];
				agent.path = lastPath [i];
			}
		}	
		vThirdPersonCamera.instance.enabled = true;
		switch (Button) {
		case 0:
			gamePlayPanel.SetActive (true);
			PauseMenuPanel.SetActive (false);
			break;
		case 1:
			Advertisements.Instance.ShowInterstitial ();
			AudioListener.volume = 1;
			Time.timeScale = 1;
			StartCoroutine (LoadScene (PauseMenuPanel, 1));
			break;
		case 2:
			Advertisements.Instance.ShowInterstitial ();
			Time.timeScale = 1; 
			AudioListener.volume = 1;
			StartCoroutine (LoadScene (PauseMenuPanel, 0));
			break;
		}
	}
	/// <summary>
	/// Button 0 pauses: hides gameplay UI, mutes, clears isGame so the timers and victory check
	/// stop, and parks every active enemy after storing its velocity and path for
	/// PauseMenuPanel_Function.
	/// </summary>
	public void GameplayPanel_Function(int btn){
		switch (btn) {

		case 0:
			Advertisements.Instance.ShowInterstitial ();
			vThirdPersonCamera.instance.enabled = false;
			gamePlayPanel.SetActive (false);
			PauseMenuPanel.SetActive (true);
			Time.timeScale = 0.00001f;
			AudioListener.volume = 0; 
			isGame = false;
			// Arrays are sized to the enemy list so each entry lines up with its enemy by index;
			// inactive enemies keep default entries.
			lastAgentVelocity = new Vector3[AttakingScript.instance.enemy.Count];
			lastPath = new NavMeshPath[AttakingScript.instance.enemy.Count];
			for (int i = 0; i < AttakingScript.instance.enemy.Count; i++) {
				if (AttakingScript.instance.enemy [i].activeSelf) {
					NavMeshAgent agent = AttakingScript.instance.enemy [i].GetComponent<NavMeshAgent> ();
					lastAgentVelocity [i] = agent.velocity;
					lastPath [i] = agent.path;
					agent.velocity = Vector3.zero;
					agent.ResetPath ();
					AttakingScript.instance.enemyAnim [i].SetBool ("walk",false);
				}
			}	
			break;
		
		default:
			break;
		}
	}
			
	/// <summary>
	/// Called each second from Start; shows the clock as mm:ss (125 becomes 02:05) and, while
	/// isGame, counts down, failing the level when it reaches 0.
	/// </summary>
	void time_Function(){		
		minutes = time / 60;
		seconds = time % 60;
		txtTime.text = string.Format ("{0:00}:{1:00}", minutes, seconds);
		if (isGame) {
			time--;
			if (time <= 0) {
				levelFailed ();
			}
		}

	}
	/// <summary>
	/// Endless counterpart: same display, but it counts up while isGame.
	/// </summary>
	void EndlessTimeFunction(){		
		minutes = time / 60;
		seconds = time % 60;
		txtTime.text = string.Format ("{0:00}:{1:00}", minutes, seconds);
		if (isGame) {
			time ++;
		}

	}
	/// <summary>
	/// Invoked 3 s after the victory animation starts.
	/// </summary>
	public void levelComplete(){
		// showRatePanel counts completions; on every even count the rate panel replaces the
		// level-complete panel unless rate is already yes, and the count resets to 0.
		PlayerPrefs.SetInt ("showRatePanel", PlayerPrefs.GetInt ("showRatePanel") + 1);
		noOflevelPlayed++;

		isGame = false;
		Ui_Sound_Function (levelClearSound);
		// Sets the cleared flag for the stored Level value minus one.
		PlayerPrefs.SetInt ("level" + (PlayerPrefs.GetInt ("Level") - 1), 1);
		levelScoreTxt.text = Level_ManagerFightingGame.instance.levelScore.ToString ();
		// Remaining seconds earn 3 points each; for example, 40 s left and a level score of 500
		// give 620, which is added to Cash.
		timeBounesTxt.text = (time * 3).ToString ();
		int totalScore = Level_ManagerFightingGame.instance.levelScore + (time * 3);
		totalScoreTxt.text = totalScore.ToString ();
		PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") + totalScore);
		if (PlayerPrefs.GetInt ("showRatePanel")%2==0 && PlayerPrefs.GetString("rate")!="yes") {
			gamePlayPanel.SetActive (false);
			RateUsPanel.SetActive (true);
			PlayerPrefs.SetInt ("showRatePanel", 0);
		} else {
			gamePlayPanel.SetActive (false);
			levelCompletePanel.SetActive (true);
		}
		if (isadshow) {
			Advertisements.Instance.ShowInterstitial ();
			isadshow = false;
		}
		vThirdPersonCamera.instance.enabled = false;
		victoryView = false;
	}
	/// <summary>
	/// The isGame guard lets only the first call made while playing take effect.
	/// </summary>
	public void levelFailed(){
		if (isGame) {
			isGame = false;
			Ui_Sound_Function (levelFailedSound);
			gameOverPanel.SetActive (true);
			gamePlayPanel.SetActive (false);
			vThirdPersonCamera.instance.enabled = false;
			if (isadshow) {
				Advertisements.Instance.ShowInterstitial ();
				isadshow = false;
			}
			// Stops active enemies and their walk animation so they stand still behind the
			// game-over panel.
			for (int i = 0; i < AttakingScript.instance.enemy.Count; i++) {
				if (AttakingScript.instance.enemy [i].activeSelf) {
					NavMeshAgent agent = AttakingScript.instance.enemy [i].GetComponent<NavMeshAgent> ();

					agent.velocity = Vector3.zero;
					agent.ResetPath ();
					AttakingScript.instance.enemyAnim [i].SetBool ("walk",false);
				}
			}
			// Only endless runs bank their coins, and only here.
			if (endless) {
				PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") + coin);
			}

		}
	}
		
	/// <summary>
	/// Uses the single audiosource, so a new clip cuts off whatever was playing.
	/// </summary>
	public void Ui_Sound_Function(AudioClip audioclip){
		audiosource.clip = audioclip;

		audiosource.Play ();
	}
	/// <summary>
	/// A stored 1 turns sound off (listener muted) or music off (camera AudioSource disabled), 0
	/// turns it on; any other value leaves it unchanged.
	/// </summary>
	public void Sound_Fuction(){
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			AudioListener.volume = 0;
		} else if (PlayerPrefs.GetInt ("Sound") == 0) {
			AudioListener.volume = 1;
		}

		if (PlayerPrefs.GetInt ("Music") ==1) {
			Camera.main.GetComponent<AudioSource> ().enabled = false;
		} else if (PlayerPrefs.GetInt ("Music") == 0) {
			Camera.main.GetComponent<AudioSource> ().enabled = true;
		}
	}
	/// <summary>
	/// 1 closes to the level-complete panel; 2 does the same, records rate as yes so levelComplete
	/// stops offering the panel, and opens the store page.
	/// </summary>
	public void rateUsPanel_Function(int btn){
		switch (btn) {
		case 1:
			Ui_Sound_Function (buttonClick);
			RateUsPanel.SetActive (false);
			levelCompletePanel.SetActive (true);
			break;
		case 2:
			Ui_Sound_Function (buttonClick);
			RateUsPanel.SetActive (false);
			levelCompletePanel.SetActive (true);
			PlayerPrefs.SetString ("rate", "yes");
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.fightinghero");
			break;
		}
	}

    
    /// <summary>
    /// 1 skips the intro into FadeEffect. 2 steps the text: the first press swaps mainTxt for the
    /// second text object; the second starts that object's next animation, shows the third and
    /// hides Next.
    /// </summary>
    public void IntroductionPanel_function(int btn)
    {
        switch (btn)
        {
            case 1:
                Ui_Sound_Function(skipBtnSound);
                IntroductionPanel.SetActive(false);
                StartCoroutine(FadeEffect());
                break;
            case 2:
                nextBtnCounter++;
                Ui_Sound_Function(nextBtnSound);
                switch (nextBtnCounter)
                {
                    case 1:
                    mainTxt.gameObject.SetActive(false);
                        flashTxt_Gameobject.SetActive(true);
                     
                        break;

                    case 2:
                    flashTxt_Gameobject.GetComponent<Animator>().SetBool("next", true);
                        spidermanTxt_Gameobject.SetActive(true);
                        nextBtn.SetActive(false);   
                        
                        break;
                }
                break;
        }
    }
    

    /// <summary>
    /// Fades to black over about one second by adding deltaTime to alpha each frame, swaps the
    /// intro rig for the gameplay camera, then fades back and starts Teleport.
    /// </summary>
    IEnumerator FadeEffect()
    {
        padeImage.gameObject.SetActive(true);
        for (float a = 0; a <= 1; a += Time.deltaTime)
        {
            padeImage.color = new Color(0,0,0, a);
            yield return null;
        }
        // Detaching CamPos2's children first keeps them alive when the playerr object is
        // destroyed.
        Camera.main.GetComponent<rotationScript>().enabled = false;
        FindObjectOfType<playerr>().transform.Find("CamPos2").DetachChildren();
        Destroy(FindObjectOfType<playerr>().gameObject);

        yield return new WaitForSeconds(1f);
        vThirdPersonCamera.instance.target = AttakingScript.instance.transform;
        vThirdPersonCamera.instance.enabled = true;
        vThirdPersonCamera.instance.defaultDistance = 10;

        for (float a = 1; a >= 0; a -= Time.deltaTime)
        {
            padeImage.color = new Color(0, 0, 0, a);
            yield return null;
        }
        StartCoroutine(Teleport());
        padeImage.gameObject.SetActive(false);
        yield return null;
    }
    /// <summary>
    /// Types mainString one character every 0.1 s; for a 3-character string it shows 1, 2 and then
    /// 3 characters, after which stringIndex 4 exceeds the length and ends the loop.
    /// </summary>
    IEnumerator MainText()
    {
    while (!textTyped) {
        yield return new WaitForSeconds(0.1f);
        mainTxt.text = mainString.Substring(0,stringIndex);
        stringIndex++;
            if (stringIndex > mainString.Length) {
                textTyped = true;
            }
        }   
    }
    /// <summary>
    /// Plays the arrival: controls and camera off, effect at the fighter's position, its first
    /// child turned on after 2 s, the fighter raised 1 unit and activated after 2 more, then the
    /// camera eases in and controls return about 1.3 s later.
    /// </summary>
    IEnumerator Teleport()
    {
        vThirdPersonCamera.instance.enabled = false;
        AttakingScript.instance.GetComponent<Invector.CharacterController.vThirdPersonController>().enabled = false;
        AttakingScript.instance.GetComponent<Invector.CharacterController.vThirdPersonInput>().enabled = false;

        Vector3 pos = new Vector3(AttakingScript.instance.transform.position.x, AttakingScript.instance.transform.position.y ,AttakingScript.instance.transform.position.z);
        Vector3 playerNewPos = new Vector3(AttakingScript.instance.transform.position.x, AttakingScript.instance.transform.position.y+1 ,AttakingScript.instance.transform.position.z);
        GameObject particle = Instantiate(particalEffect_Teleport, pos, Quaternion.identity);

        yield return new WaitForSeconds(2f);
        particle.transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        AttakingScript.instance.gameObject.transform.position = playerNewPos;
        AttakingScript.instance.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.3f);
        vThirdPersonCamera.instance.enabled = true;
        cameraMove = true;
        yield return new WaitForSeconds(1f);
        gamePlayPanel.SetActive(true);
        AttakingScript.instance.GetComponent<Invector.CharacterController.vThirdPersonController>().enabled = true;
        AttakingScript.instance.GetComponent<Invector.CharacterController.vThirdPersonInput>().enabled = true;
       
        Destroy(particle, 0.5f);
        cameraMove = false;

        // Releases every enemy: clears walk2 and gives its agent a speed of 3.5.
        foreach (var item in AttakingScript.instance.enemyAnim)
        {
            item.SetBool("walk2", false);
            item.GetComponent<NavMeshAgent>().speed = 3.5f;
        }   
        
        // From here the countdown, victory check and failure path are live.
        isGame = true;
        isStarted = true;
        vThirdPersonCamera.instance.defaultDistance = 2.94f;
    }
}
