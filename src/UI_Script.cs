/*
 * Runs the main menu scene: it switches panels, shows one car model at a time in a showroom, buys
 * cars with saved cash, unlocks level buttons, eases the level scrollbar and loads the game scene
 * asynchronously. Persistent state lives in PlayerPrefs: "Cash", one flag per car keyed by the car
 * object's name, "level" plus index flags, and "Sound" and "Music", where 0 means on and 1 means
 * off. UI buttons call Main_Menu, SoundFunction, ScrollBar and the other public methods with an
 * index that picks the action. Before loading, "Level" and "endless" are written for the next
 * scene to read.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using ControlFreak2;

public class UI_Script : MonoBehaviour
{
    [Header("Panels")]
    public GameObject mainMenuPanel;

    public GameObject carSelectionPanel;
    public GameObject levelSelectionPanel;
    public GameObject moreAppsPanel;
    public GameObject settingsPanel;
    public GameObject sharePanel;
    public GameObject exitPanel;

    [Header("CarSelection Panel Buy & Play Buttons")]
    public GameObject Buycarbtn;

    public GameObject playbtn;
    public GameObject messageTxt;

    [Header("Cars")]
    public GameObject[] cars;

    /// <summary>
    /// Index into cars of the model on show; Update rotates that model every frame, so the index
    /// has to stay within the array.
    /// </summary>
    private int currentSelectedCar;
    /// <summary>
    /// Car hidden when next or previous moves the selection on.
    /// </summary>
    private int previousCar;

    [Header("Car Specification Bars")]
    public Image carSpeed;

    public Image CarAccelaration;
    public Image CarHandling;

    [Header("Price & Coin Text")]
    public Text carPriceTxt;

    public Text coinTxt;

    [Header("Cars Price")]
    public int[] carPrice;

    public GameObject loadingPanel;
    public Slider slider;

    [Header("Level Buttons")]
    public Button[] levelButtons;

    /// <summary>
    /// Indexed like levelButtons: button i gets unlockImage[i] once level i is unlocked.
    /// </summary>
    public Sprite[] unlockImage;
    public Sprite uiSprit;

    [Header("Setting panel Sound and Music Buttons")]
    public Button soundONBtn;

    public Button soundOFFBtn;
    public Button musicONBtn;
    public Button musicOffBtn;
    public Image soundOnBtnImg;
    public Image soundOffBtnImg;
    public Image musicOnBtnImg;
    public Image musicOffBtnImg;

    public Sprite soundONActiveIcon;
    public Sprite soundONInActiveIcon;
    public Sprite soundOffActiveIcon;
    public Sprite soundffInActiveIcon;
    /// <summary>
    /// Staged choice from the settings buttons; it is applied and saved only when the settings
    /// panel is closed through SoundFunction(5).
    /// </summary>
    private bool isSoundOff;
    private bool isMusicOff;
    public GameObject showRoomObj;
    public GameObject CarLockImage;

    [Header("Audio Clips")]
    public AudioClip buttonClick;

    public AudioClip slectionClip;
    public AudioClip nextClip;
    public AudioSource audioSource;
    public string bundleID;
    public Scrollbar scrollBar;
    /// <summary>
    /// Scroll increment per arrow press and per unlocked level; at 0.125, eight steps span the bar
    /// from 0 to 1.
    /// </summary>
    private float step = 0.125f;
    private bool isScrolling;
    /// <summary>
    /// Target scrollbar value that Update eases toward while isScrolling is set.
    /// </summary>
    private float scrollTarget;
    /// <summary>
    /// Seconds spent easing. It accumulates over scrolling frames and is cleared only when it
    /// reaches 3, which also ends the easing.
    /// </summary>
    private float scrollTime;
    /// <summary>
    /// Makes the automatic scroll to the highest unlocked level run only the first time case 16
    /// opens the level panel in this scene.
    /// </summary>
    private bool oneTime = false;

    // Use this for initialization
    void Start()
    {
        // Applies the saved sound and music settings before any button sound can play.
        Sound_Fuction();
        Advertisements.Instance.Initialize();
        coinTxt.text = PlayerPrefs.GetInt("Cash").ToString();
        // All car models start hidden; one is shown only when the car selection panel opens.
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i].SetActive(false);
        }
        // Another scene can set "Panel" to reopen the menu straight on car selection. The key is
        // cleared at once, so the next start shows the main menu again.
        if (PlayerPrefs.GetString("Panel") == "carSelection")
        {
            mainMenuPanel.SetActive(false);
            carSelectionPanel.SetActive(true);
            cars[0].SetActive(true);
            currentSelectedCar = 0;
            Buycarbtn.SetActive(false);
            playbtn.SetActive(true);
            PlayerPrefs.SetString("Panel", string.Empty);
            CarPrice();
            CarSpecification();
        }
        // Checks levels 0 to 8 in order. Unlocked ones get their unlock sprite and become
        // clickable, and currentLevel ends as the highest unlocked index; for example, levels 0, 1
        // and 3 unlocked give 3.
        for (int i = 0; i < 9; i++)
        {
            if (PlayerPrefs.GetInt("level" + i) == 1)
            {
                levelButtons[i].GetComponent<Image>().sprite = unlockImage[i];
                levelButtons[i].interactable = true;
                currentLevel = i;

            }
        }
        Advertisements.Instance.HideBanner();
    }
    /// <summary>
    /// Highest unlocked level index found in Start; stays 0 if none is unlocked.
    /// </summary>
    int currentLevel;

    // Update is called once per frame
    void Update()
    {
        // The back key opens the exit dialog only from the main menu panel; on other panels it
        // does nothing here.
        if (CF2Input.GetKeyDown(KeyCode.Escape) && mainMenuPanel.activeSelf)
        {
            mainMenuPanel.SetActive(false);
            exitPanel.SetActive(true);
        }
        // Turns the model on show 5 degrees per second around the vertical axis.
        cars[currentSelectedCar].transform.Rotate(Vector3.up * Time.deltaTime * 5);
        if (scrollTime >= 3)
        {
            isScrolling = false;
            scrollTime = 0;
        }
        if (isScrolling)
        {
            // Lerp by 0.1 each frame closes 10% of the remaining gap, so the bar approaches
            // scrollTarget without landing exactly on it, which is why a time limit ends the motion.
            scrollBar.value = Mathf.Lerp(scrollBar.value, scrollTarget, 0.1f);
            scrollTime += Time.deltaTime;
        }
    }

    public void ScrollBarFunction()
    {
        // Clears the easing flag so Update stops moving the bar and leaves it at its current
        // value; scrollTime is not reset here.
        isScrolling = false;
    }

    public void Main_Menu(int btn)
    {
        // btn is the index set on the UI button; indices with no case do nothing.
        switch (btn)
        {
            case 0: //Play Button
                UI_Sound_Function(buttonClick);
                mainMenuPanel.SetActive(false);
                carSelectionPanel.SetActive(true);
                // Opening car selection always starts on the first car, which counts as owned, so
                // Play shows instead of Buy.
                cars[0].SetActive(true);
                currentSelectedCar = 0;
                Buycarbtn.SetActive(false);
                playbtn.SetActive(true);
                CarSpecification();
                CarPrice();
                break;

            case 1: //More App Button
                Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Publisher");
                break;

            case 2: //Settings Button
                UI_Sound_Function(buttonClick);
                mainMenuPanel.SetActive(false);
                settingsPanel.SetActive(true);
                break;

            case 3: //Share Button
                UI_Sound_Function(buttonClick);
                // The Inspector's bundleID is appended to the shared store link, so the link is
                // incomplete if that field is empty.
                Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=https%3A//play.google.com/store/apps/details?id=" + bundleID);
                break;

            case 4: //Exit Button
                UI_Sound_Function(buttonClick);
                mainMenuPanel.SetActive(false);
                exitPanel.SetActive(true);
                break;

            // Car selection panel Buttons
            case 5: //Back Button
                UI_Sound_Function(buttonClick);
                carSelectionPanel.SetActive(false);
                mainMenuPanel.SetActive(true);
                cars[currentSelectedCar].SetActive(false);
                break;

            case 6: //Proceed button

                UI_Sound_Function(slectionClip);
                carSelectionPanel.SetActive(false);
                levelSelectionPanel.SetActive(true);
                cars[currentSelectedCar].SetActive(false);
                // Saved in PlayerPrefs for later scenes; the level is then picked on the level
                // panel.
                PlayerPrefs.SetInt("currentSelectedCar", currentSelectedCar);


                break;

            case 7: //Exit Panel No Button
                UI_Sound_Function(slectionClip);
                exitPanel.SetActive(false);
                mainMenuPanel.SetActive(true);
                break;

            case 8: //Exit Panel Yes Button

                UI_Sound_Function(slectionClip);
                Application.Quit();

                break;

            case 9: //Setting panel back btn
                UI_Sound_Function(slectionClip);
                settingsPanel.SetActive(false);
                mainMenuPanel.SetActive(true);
                break;

            case 10: //Level selection panel back btn
                UI_Sound_Function(buttonClick);
                levelSelectionPanel.SetActive(false);
                carSelectionPanel.SetActive(true);
                cars[currentSelectedCar].SetActive(true);
                break;

            case 11: //Share Panel back button

                UI_Sound_Function(slectionClip);
                sharePanel.SetActive(false);
                mainMenuPanel.SetActive(true);
                break;

            case 12: //More Apps Panel back btn
                UI_Sound_Function(slectionClip);
                moreAppsPanel.SetActive(false);
                mainMenuPanel.SetActive(true);
                break;

            case 13: //Next btn Car Selection Panel
                UI_Sound_Function(nextClip);
                messageTxt.SetActive(false);
                // Records the car to hide before moving on. After the last car, the index wraps to
                // 0, so with 5 cars index 4 goes to 0.
                previousCar = currentSelectedCar;
                if (currentSelectedCar < cars.Length - 1)
                {
                    currentSelectedCar++;

                }
                else
                {
                    previousCar = currentSelectedCar;
                    currentSelectedCar = 0;
                }
                cars[previousCar].SetActive(false);
                cars[currentSelectedCar].SetActive(true);

                //for above selection
                if (currentSelectedCar == 0)
                {
                    Buycarbtn.SetActive(false);
                    playbtn.SetActive(true);
                }
                else if (PlayerPrefs.GetInt(cars[currentSelectedCar].name) == 1)
                {
                    Buycarbtn.SetActive(false);
                    playbtn.SetActive(true);
                }
                else
                {
                    Buycarbtn.SetActive(true);
                    playbtn.SetActive(false);
                }
                CarSpecification();
                CarPrice();
                break;

            case 14: //Pre Btn Car Selected
                UI_Sound_Function(nextClip);
                messageTxt.SetActive(false);
                // Stepping back from the first car wraps to the last, so index 0 becomes 4 when
                // there are 5 cars.
                if (currentSelectedCar == 0)
                {
                    previousCar = currentSelectedCar;
                    currentSelectedCar = cars.Length - 1;
                }
                else
                {
                    previousCar = currentSelectedCar;
                    if (currentSelectedCar > 0)
                    {
                        currentSelectedCar = currentSelectedCar - 1;
                    }
                }
                cars[previousCar].SetActive(false);
                cars[currentSelectedCar].SetActive(true);
                //for after selection 
                if (currentSelectedCar == 0)
                {
                    playbtn.SetActive(true);
                    Buycarbtn.SetActive(false);
                }
                else if (PlayerPrefs.GetInt(cars[currentSelectedCar].name) == 1)
                {
                    Buycarbtn.SetActive(false);
                    playbtn.SetActive(true);
                }
                else
                {
                    Buycarbtn.SetActive(true);
                    playbtn.SetActive(false);
                }
                CarSpecification();
                CarPrice();
                break;

            case 15: UI_Sound_Function(slectionClip);
                // Buying is tried for the car on show; when cash is short, only a message appears.
                BuyCar();
                break;
            case 16:
                UI_Sound_Function(buttonClick);
                levelSelectionPanel.SetActive(true);
                // The first opening scrolls toward the highest unlocked level. Starting from 0, a
                // currentLevel of 4 gives a target of 4 × 0.125 = 0.5. Later openings keep the bar
                // where it is.
                if (!oneTime)
                {
                    scrollBar.value = 0;
                    scrollTarget = Mathf.Clamp(scrollBar.value + step * currentLevel, 0f, 1f);
                    isScrolling = true;
                    oneTime = true;
                }

                break;
            case 17: //level select back
                UI_Sound_Function(slectionClip);
                levelSelectionPanel.SetActive(false);
                break;
        }
    }

    public void rateus()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.fightingflash.heros.superheros");
    }

    private void CarSpecification()
    {
        // Fixed bar fills for the first five cars; for any other index the bars keep the previous
        // car's values.
        if (currentSelectedCar == 0)
        {
            carSpeed.fillAmount = 0.2f;
            CarAccelaration.fillAmount = 0.3f;
            CarHandling.fillAmount = 0.1f;
        }
        else if (currentSelectedCar == 1)
        {
            carSpeed.fillAmount = 0.3f;
            CarAccelaration.fillAmount = 0.3f;
            CarHandling.fillAmount = 0.4f;
        }
        else if (currentSelectedCar == 2)
        {
            carSpeed.fillAmount = 0.6f;
            CarAccelaration.fillAmount = 0.6f;
            CarHandling.fillAmount = 0.6f;
        }
        else if (currentSelectedCar == 3)
        {
            carSpeed.fillAmount = 0.5f;
            CarAccelaration.fillAmount = 0.5f;
            CarHandling.fillAmount = 0.6f;
        }
        else if (currentSelectedCar == 4)
        {
            carSpeed.fillAmount = 0.7f;
            CarAccelaration.fillAmount = 0.8f;
            CarHandling.fillAmount = 0.9f;
        }
    }
    public Text txt1;

    private void CarPrice()
    {
        // Uses the same ownership rule as the selection buttons: car 0, or a saved flag of 1,
        // counts as owned. Owned cars show txt1 and Play; others show the price with a dollar
        // sign, the lock image and Buy.
        if (currentSelectedCar == 0 || PlayerPrefs.GetInt(cars[currentSelectedCar].name) == 1)
        {
            CarLockImage.SetActive(false);
            carPriceTxt.text = string.Empty;

            txt1.gameObject.SetActive(true);
            playbtn.SetActive(true);
            Buycarbtn.SetActive(false);
        }
        else
        {
            carPriceTxt.text = carPrice[currentSelectedCar].ToString() + "$";
            txt1.gameObject.SetActive(false);
            CarLockImage.SetActive(true);
            playbtn.SetActive(false);
            Buycarbtn.SetActive(true);
        }
    }

    private void BuyCar()
    {
        // Cash is compared and deducted in PlayerPrefs directly: with 500 saved and a price of
        // 300, the car's flag is set to 1 and 200 remains. carPrice is indexed by car, so it needs
        // an entry for every car index.
        if (PlayerPrefs.GetInt("Cash") >= carPrice[currentSelectedCar])
        {
            PlayerPrefs.SetInt(cars[currentSelectedCar].name, 1);
            PlayerPrefs.SetInt("Cash", (PlayerPrefs.GetInt("Cash") - carPrice[currentSelectedCar]));
            coinTxt.text = PlayerPrefs.GetInt("Cash").ToString();
            Buycarbtn.SetActive(false);
            playbtn.SetActive(true);
            CarPrice();
        }
        else
        {
            // With too little cash, the warning shows for 3 seconds and nothing is saved.
            StartCoroutine(Message());
        }
    }

    public void QuitPanelFunction(int btn)
    {
        switch (btn)
        {
            case 1:
                break;

            case 2:
                break;
        }
    }

    /// <summary>
    /// Shows messageTxt for 3 seconds. Next or previous can hide it earlier, since those cases
    /// clear it too.
    /// </summary>
    private IEnumerator Message()
    {
        messageTxt.SetActive(true);
        yield return new WaitForSeconds(3);
        messageTxt.SetActive(false);
    }

    public void LevelSelectionFunction(int level)
    {
        // Requests an interstitial ad, then starts the load right away without waiting on the ad.
        Advertisements.Instance.ShowInterstitial();

        UI_Sound_Function(buttonClick);
        // Value 2 marks a level game, whereas Endless stores 1; the level number goes under
        // "Level" for the next scene.
        PlayerPrefs.SetInt("endless", 2);
        PlayerPrefs.SetInt("Level", level);
        StartCoroutine(LoadScene());
    }

    private IEnumerator LoadScene()
    {
        loadingPanel.SetActive(true);
        // Loads build index 1 while the loading panel is shown.
        AsyncOperation operation = SceneManager.LoadSceneAsync(1);
        while (!operation.isDone)
        {
            // Unity's async load reports progress only up to 0.9 before activation, so dividing by
            // 0.9 maps that to a full bar; 0.45 shows as 0.5.
            float progress = Mathf.Clamp01(operation.progress / .9f);
            slider.value = progress;
            yield return null;
        }
    }

    private void resetGame()
    {
        // Restores defaults: sound and music set to 1, which Sound_Fuction reads as off; cash goes
        // to 0, only the first car is owned and only level 0 is unlocked.
        PlayerPrefs.SetInt("Sound", 1);
        PlayerPrefs.SetInt("Music", 1);
        PlayerPrefs.SetInt("Cash", 0);
        for (int i = 1; i < cars.Length; i++)
        {
            PlayerPrefs.SetInt(cars[i].name, 0);
        }
        PlayerPrefs.SetInt(cars[0].name, 1);
        // Clears levels 1 to 9, one more than the 0 to 8 range that Start reads.
        for (int i = 1; i < 10; i++)
        {
            PlayerPrefs.SetInt("level" + i, 0);
        }
        PlayerPrefs.SetInt("level" + 0, 1);
    }

    public void Sound_Fuction()
    {
        //Sound
        switch (PlayerPrefs.GetInt("Sound"))
        {
            case 0://sound On
                soundOFFBtn.interactable = false;
                soundONBtn.interactable = true;
                isSoundOff = false;
                AudioListener.volume = 1;

                break;

            case 1://Sound OFF
                soundONBtn.interactable = false;
                soundOFFBtn.interactable = true;
                isSoundOff = true;
                AudioListener.volume = 0;

                break;
        }

        // Music
        switch (PlayerPrefs.GetInt("Music"))
        {
            case 0://Music On
                musicOffBtn.interactable = false;
                musicONBtn.interactable = true;
                isMusicOff = false;
                // Music is the AudioSource on the main camera, switched by enabling the component
                // rather than through the global volume used for sound.
                Camera.main.GetComponent<AudioSource>().enabled = true;

                break;

            case 1://Music off
                musicONBtn.interactable = false;
                musicOffBtn.interactable = true;
                isMusicOff = true;
                Camera.main.GetComponent<AudioSource>().enabled = false;
                break;
        }
    }

    private void UI_Sound_Function(AudioClip clip)
    {
        // All UI clicks share one AudioSource, so a new clip cuts off one still playing.
        audioSource.clip = clip;
        audioSource.Play();
    }

    //sound function
    public void SoundFunction(int btn)
    {
        // Cases 1 to 4 only swap which button can be pressed and stage the flags; nothing is heard
        // or saved until case 5.
        switch (btn)
        {
            case 1://Sound On btn
                soundONBtn.interactable = false;
                soundOFFBtn.interactable = true;
                isSoundOff = true;
                break;

            case 2://Sound Off btn
                soundOFFBtn.interactable = false;
                soundONBtn.interactable = true;
                isSoundOff = false;
                break;

            case 3://Music On btn
                musicONBtn.interactable = false;
                musicOffBtn.interactable = true;
                isMusicOff = true;
                break;

            case 4: //Music off btn
                musicOffBtn.interactable = false;
                musicONBtn.interactable = true;
                isMusicOff = false;
                break;

            // Closing settings applies the staged flags and saves them with 1 for off and 0 for
            // on, matching what Sound_Fuction reads at the next start.
            case 5: UI_Sound_Function(slectionClip);
                settingsPanel.SetActive(false);
                mainMenuPanel.SetActive(true);
                if (isSoundOff)
                {
                    AudioListener.volume = 0;
                    PlayerPrefs.SetInt("Sound", 1);
                }
                else
                {
                    AudioListener.volume = 1;
                    PlayerPrefs.SetInt("Sound", 0);
                }
                if (isMusicOff)
                {
                    Camera.main.GetComponent<AudioSource>().enabled = false;
                    PlayerPrefs.SetInt("Music", 1);
                }
                else
                {
                    Camera.main.GetComponent<AudioSource>().enabled = true;
                    PlayerPrefs.SetInt("Music", 0);
                }

                break;
        }
    }

    //ChaRacter Selection

    public void CharactorSlelection(int btn)
    {
        // The old model is hidden first and the new one shown last, so a btn other than 1 to 3
        // simply shows the same car again.
        cars[currentSelectedCar].SetActive(false);
        switch (btn)
        {
            case 1:
                currentSelectedCar = 0;
                CarSpecification();
                CarPrice();
                break;

            case 2:
                currentSelectedCar = 1;
                CarSpecification();
                CarPrice();
                break;

            case 3:
                currentSelectedCar = 2;
                CarSpecification();
                CarPrice();
                break;
        }
        cars[currentSelectedCar].SetActive(true);
    }

    //LevelSelction
    //LevelSelctionScrollbar funtction

    public void ScrollBar(int btn)
    {
        // 1 moves the target up one step and 2 moves it down, each from the bar's current value
        // and clamped to 0..1; for example, 0.9 plus 0.125 becomes 1.
        switch (btn)
        {
            case 1:
                scrollTarget = Mathf.Clamp(scrollBar.value + step, 0f, 1f);
                isScrolling = true;
                break;

            case 2:
                scrollTarget = Mathf.Clamp(scrollBar.value - step, 0f, 1f);
                isScrolling = true;
                break;
        }
    }

    public void Endless()
    {
        UI_Sound_Function(buttonClick);
        // Marks an endless game and loads the same scene; "Level" is not written here, so it keeps
        // its last saved value.
        PlayerPrefs.SetInt("endless", 1);
        levelSelectionPanel.SetActive(false);
        StartCoroutine(LoadScene());
    }
}
