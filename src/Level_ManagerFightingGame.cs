/*
 * Configures the current fight level from the saved "Level" preference. It turns on the matching
 * level object and pushes enemy counts, the time limit and dialogue text into the shared GMScript
 * singleton. Awake stores this component in the static instance so other scripts can reach it.
 * levelManger_Function writes through GMScript.instance in every case, so it can only run once
 * that instance exists. Level numbers are 1-based, so level 1 uses levels[0].
 */
using UnityEngine;

public class Level_ManagerFightingGame : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if more than one of these wakes in a scene, the last one assigned is the one
    /// kept.
    /// </summary>
    public static Level_ManagerFightingGame instance;

    public GameObject[] levels;

    /// <summary>
    /// Score value for the loaded level. Every case in levelManger_Function sets it to 100, and
    /// level numbers outside 1 to 10 leave it as it was.
    /// </summary>
    public int levelScore;

    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void levelManger_Function()
    {
        // Reads the level number that LevelSelectionFunction in the menu stores under the same key
        // before loading the scene.
        int level_no = PlayerPrefs.GetInt("Level");
        // From level 3 on, the next button is hidden; levels 1 and 2 leave it in whatever state it
        // already had.
        if (level_no > 2)
        {
            GMScript.instance.nextBtn.SetActive(false);
        }
        // The stored number is 1-based, so level 3 turns on levels[2]; the array needs at least as
        // many entries as the highest level number used.
        levels[level_no - 1].SetActive(true);

        // Each case sets the enemy total, how many enemies appear at first, the time limit and the
        // briefing text. Values outside 1 to 10 match no case, so GMScript keeps whatever settings
        // it already had.
        switch (level_no)
        {
            case 1: //level1
                // Level 1 is the smallest fight: 3 enemies in total with 1 at the start, and time
                // set to 120.
                GMScript.instance.noOfEnemy = 3;
                GMScript.instance.firstTimeEnemies = 1;
                GMScript.instance.time = 120;
                levelScore = 100;
                GMScript.instance.mainString = "Hello Supper Hero!\nSpiderMan is Building his Gang in this City, So you are hired here for a special task to fight with the Spider Man and his Gange, till he leave this city.";
                GMScript.instance.flashTxt.text = "Ok, and i challenge him that he will leave this city. Coz i am supper power flash with certain charactristics which differ me from others hahhahaha.";
                GMScript.instance.spiderManTxt.text = "Flash! I accept your challenge, You will realise your first mistake when fight with me. i have a strong gange in this city, which make me feel thatthis city belong to me.";
                break;

            case 2: //level2
                GMScript.instance.noOfEnemy = 4;
                GMScript.instance.firstTimeEnemies = 2;
                GMScript.instance.time = 120;
                levelScore = 100;
                GMScript.instance.mainString = "Hello Supper Hero!\nYour first fight was great now he is going to increase his Gange, So make yourself ready for the next fight.";
                GMScript.instance.flashTxt.text = "Ok, i am ready any time, And feel happy when recive a call for fight.\nCoz No one here to defeat the supper power.";
                GMScript.instance.spiderManTxt.text = "ooooohh! Your drival make me feel pround on you,\nBe aware that this will be your last fight.'(";
                break;

            // From level 3 on, only the briefing text is set; flashTxt and spiderManTxt keep
            // whatever text they already hold. The time limit also rises to 150 from here.
            case 3: //level3
                GMScript.instance.noOfEnemy = 5;
                GMScript.instance.firstTimeEnemies = 3;
                GMScript.instance.time = 150;
                levelScore = 100;
                GMScript.instance.mainString = "Hello Supper Hero!\nAwesome work you done well in the last level., Now you will fight the Spider Man in the Airport, they occupy the airport area since two days.";
                break;

            case 4: //level4
                GMScript.instance.noOfEnemy = 5;
                GMScript.instance.firstTimeEnemies = 3;
                GMScript.instance.time = 150;
                levelScore = 100;
                GMScript.instance.mainString = "Supper Hero!\nSome of the GangeSters are still in airport area, Clear the airport area as soon as possible.";
                break;

            case 5: //level5
                GMScript.instance.noOfEnemy = 5;
                GMScript.instance.firstTimeEnemies = 2;
                GMScript.instance.time = 150;
                levelScore = 100;
                GMScript.instance.mainString = "Hello Supper Hero!\nMay some of them are still in here, Search out and as you find kill them.";
                break;

            case 6: //level6
                GMScript.instance.noOfEnemy = 5;
                GMScript.instance.firstTimeEnemies = 2;
                GMScript.instance.time = 150;
                levelScore = 100;
                GMScript.instance.mainString = "Good job!\nThat's what i want now you have to fight at different places in the city. If you feel they are strong in this level just upgarde your power.";
                break;

            // Levels 6 to 10 share one briefing string and differ only in counts. There are 6
            // enemies in total from level 7 on, and 3 at the start from level 8 on.
            case 7: //level7
                GMScript.instance.noOfEnemy = 6;
                GMScript.instance.firstTimeEnemies = 2;
                GMScript.instance.time = 150;
                levelScore = 100;
                GMScript.instance.mainString = "Good job!\nThat's what i want now you have to fight at different places in the city. If you feel they are strong in this level just upgarde your power.";
                break;

            case 8: //level8
                GMScript.instance.noOfEnemy = 6;
                GMScript.instance.firstTimeEnemies = 3;
                GMScript.instance.time = 150;
                levelScore = 100;
                GMScript.instance.mainString = "Good job!\nThat's what i want now you have to fight at different places in the city. If you feel they are strong in this level just upgarde your power.";
                break;

            case 9: //level9
                GMScript.instance.noOfEnemy = 6;
                GMScript.instance.firstTimeEnemies = 3;
                GMScript.instance.time = 150;
                levelScore = 100;
                GMScript.instance.mainString = "Good job!\nThat's what i want now you have to fight at different places in the city. If you feel they are strong in this level just upgarde your power.";
                break;

            case 10: //level10
                GMScript.instance.noOfEnemy = 6;
                GMScript.instance.firstTimeEnemies = 3;
                GMScript.instance.time = 150;
                levelScore = 100;
                GMScript.instance.mainString = "Good job!\nThat's what i want now you have to fight at different places in the city. If you feel they are strong in this level just upgarde your power.";
                break;
        }
    }
}
