// Story level 1 through the example: its start (job 5), the player's fighting (6), the enemies (7),
// the story progress (8), the game panels (9), the intro camera (14, 15), and the rules they rest on.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Story level 1 is driven through the menu with scripted commands, and each test checks
    /// timings, health, scores and panels against what the run prints and the live scene objects.
    /// </summary>
    public class StoryTests
    {
        /// <summary>
        /// Animator state names counted as a strike. The player's punch and kick checks reuse some
        /// of these names, and the enemy attack-interval test uses all of them.
        /// </summary>
        static readonly string[] attacks = { "Punching", "DoublePunch", "Flip Kick", "rightLeg", "Roundhouse Kick" };
        /// <summary>
        /// Knocked-down states: reaching either one ends a run of hits in the knockdown tests.
        /// </summary>
        static readonly string[] down = { "Big Body Blow", "Kick To The Groin" };

        /// <summary>
        /// Read on each use rather than cached, because every Play builds a new Host and so a new
        /// instance behind GMScript.instance.
        /// </summary>
        static GMScript Gm { get { return GMScript.instance; } }
        /// <summary>
        /// The player's fighting component, reached the same way as Gm so that it follows the
        /// current run.
        /// </summary>
        static AttakingScript Hero { get { return AttakingScript.instance; } }

        /// <summary>Level 1 loaded from the menu, its intro on screen.</summary>
        static Play Level(params object[] saved)
        {
            Play play = new Play(saved);
            // The 0.1 s wait lets the level finish loading before the caller looks for Level1 or
            // the intro objects.
            play.Do("click Play\nclick Proceed\nclick Level1\nwait 0.1");
            return play;
        }

        /// <summary>Level 1 with its intro skipped and the game running.</summary>
        static Play Game(params object[] saved)
        {
            Play play = Level(saved);
            // The 9.5 s wait covers the skip-to-play handover traced in the first test: fade at
            // about 1.1 s, teleport effect by 3.6 s, player at 7.4 s with input off, and play
            // starting by 9 s.
            play.Do("click Skip\nwait 9.5");
            return play;
        }

        /// <summary>Runs step until done (at most max times); returns what it printed.</summary>
        static string Until(Play play, System.Func<bool> done, string step = "wait 0.034", int max = 600)
        {
            string heard = "";
            // done is checked before each step, so an already-true condition returns an empty
            // string. Reaching max stops silently, and callers either assert afterwards or rely on
            // the state being reached.
            for (int i = 0; i < max && !done(); i++) heard += play.Do(step);
            return heard;
        }

        /// <summary>Brings every enemy down to 10 health and punches until that many have died.</summary>
        static void KnockOut(Play play, int died)
        {
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy")) enemy.GetComponent<EnemyAI>().enemyHealth = 10;
            // Setting every enemy to 10 health lets a few punches finish each one. The loop gives
            // up after 100 presses, so enemies must already be within reach of the player.
            Until(play, () => Gm.noOfDiedEnemy >= died, "press I\nwait 0.1", 100);
        }

        static bool In(GameObject fighter, params string[] states)
        {
            // IsName is passed as the predicate, and only layer 0's current state is checked.
            // During a transition this is still the state being left.
            return System.Array.Exists(states, fighter.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName);
        }

        /// <summary>
        /// Dropping y lets angle checks compare only horizontal facing, ignoring the height
        /// difference between the two bodies.
        /// </summary>
        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        /// <summary>
        /// sound is inserted into the pattern unescaped, so a caller may pass an alternation such
        /// as "(punch|kick)". Because the name must follow "[sound] " directly, a line like
        /// "[sound] enemy punch" does not count as "punch".
        /// </summary>
        static int Count(string heard, string sound) { return Regex.Matches(heard, "^\\[sound\\] " + sound + "$", RegexOptions.Multiline).Count; }

        [Fact]
        public void LevelStartTypesTheIntroThenSkipTeleportsThePlayerIn()
        {
            using Play play = Level();
            Assert.NotNull(Play.Find("Level1"));
            // Starting values: 3 enemies in all, 1 in the first group, a 120 s countdown and a
            // level score of 100.
            Assert.Equal((3, 1, 120, 100), (Gm.noOfEnemy, Gm.firstTimeEnemies, Gm.time, Level_ManagerFightingGame.instance.levelScore));
            play.Do("wait 1");
            // xUnit's StartsWith takes the expected prefix first, so this checks that the text on
            // screen is a prefix of the full intro string.
            Assert.StartsWith(Gm.mainTxt.text, Gm.mainString);
            // About one second of typing shows 9 to 11 characters.
            Assert.InRange(Gm.mainTxt.text.Length, 9, 11);
            Assert.Contains("FlashCaption \"Ok, and i challenge him", play.Do("click Next\nscreen"));
            string shown = play.Do("click Next\nscreen");
            Assert.Contains("SpiderManCaption \"Flash! I accept your challenge", shown);
            // After the last caption the Next button is gone, so only Skip can leave the intro.
            Assert.DoesNotContain("Next [button]", shown);

            shown = play.Do("click Skip\nwait 1.1\nscreen");
            Assert.Contains("[sound] skip", shown);
            Assert.DoesNotContain("Introduction", shown);
            Assert.DoesNotContain("IntroRunner", shown);
            // The fade image is fully opaque, compared to one decimal place, 1.1 s after Skip.
            Assert.Equal(1, Gm.padeImage.color.a, 1);
            play.Do("wait 2.5");
            Assert.NotNull(Play.Find("TeleportEffect(Clone)"));
            Assert.Null(Play.Find("Player"));
            shown = play.Do("wait 3.8\nscreen");
            Assert.Contains("Player (0.00, 1.00, 0.00) state Free Movement vThirdPersonInput off", shown);
            Assert.False(Gm.isGame);
            shown = play.Do("wait 1.6\nscreen");
            Assert.Contains("GamePlay", shown);
            Assert.Contains("Player (0.00, 1.00, 0.00) state Free Movement\n", shown);
            Assert.True(Gm.isGame);
            // Chasing speed during play; the patrol test sees 1.5 during the intro.
            Assert.Equal(3.5f, Play.Find("Enemy").GetComponent<NavMeshAgent>().speed);
            int time = Gm.time;
            Assert.Contains("Time \"01:5", play.Do("wait 2\nscreen"));
            // The countdown drops one unit per second of play: from 120, two seconds later it
            // reads 118 and shows "01:58".
            Assert.Equal(time - 2, Gm.time);
        }

        [Fact]
        public void PlayerBlastsMovesFacesPunchesAndKicks()
        {
            using Play play = Game();
            GameObject enemy = Play.Find("Enemy");
            Transform hero = Hero.transform;
            play.Do("press H");
            Assert.True(In(hero.gameObject, "Expo1"));
            // Pressing H turns the player to face the enemy on the ground plane, within 1 degree.
            Assert.InRange(Vector3.Angle(hero.forward, Flat(enemy.transform.position - hero.position)), 0, 1);
            play.Do("wait 0.4");
            Assert.Null(Play.Find("Blast(Clone)"));
            play.Do("wait 0.2");
            // The blast object appears between 0.4 and 0.6 s after the press, and the cooldown
            // fill starts just under full.
            Assert.NotNull(Play.Find("Blast(Clone)"));
            Assert.InRange(Gm.wiatImage.fillAmount, 0.9f, 0.99f);
            Assert.Contains("[sound] blast", play.Do("wait 0.4"));
            Assert.True(In(enemy, "Big Body Blow"));
            // One blast takes 10 of the enemy's 100 health and drops it into Big Body Blow.
            Assert.Equal(90, enemy.GetComponent<EnemyAI>().enemyHealth);
            Assert.InRange(Gm.wiatImage.fillAmount, 0.8f, 0.9f);

            play.Do("axis Horizontal 1\nwait 0.4\naxis Horizontal 0");
            // Holding the horizontal axis for 0.4 s moves the player 2 units along x, that is 5
            // units per second.
            Assert.Equal(2, hero.position.x, 2);
            play.Do("wait 1.5\npress F");
            Assert.InRange(Vector3.Angle(hero.forward, Flat(enemy.transform.position - hero.position)), 0, 10);
            Assert.Contains("[sound] swoosh", play.Do("press I"));
            Assert.True(In(hero.gameObject, "Punching", "DoublePunch"));
            play.Do("wait 1\npress Mouse1");
            Assert.True(In(hero.gameObject, "rightLeg", "Roundhouse Kick", "Flip Kick"));
            Assert.True(enemy.GetComponent<EnemyAI>().enemyHealth < 90);
        }

        [Fact]
        public void EnemiesPatrolThenChaseAttackEveryThreeSecondsAndDie()
        {
            using Play play = Level();
            GameObject enemy = Play.Find("Enemy");
            EnemyAI ai = enemy.GetComponent<EnemyAI>();
            NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();
            play.Do("wait 2");
            Assert.Equal(1.5f, agent.speed);
            // While patrolling, the enemy heads for one of the objects tagged PetrollingPoints.
            Assert.Contains(GameObject.FindGameObjectsWithTag("PetrollingPoints"), p => p.transform.position == agent.destination);
            Assert.True(agent.velocity.magnitude > 0);

            // 11.5 s is the 9 s handover plus time for the enemy, now at 3.5 speed, to close
            // within 1.5 units of the player.
            play.Do("click Skip\nwait 11.5");
            Assert.InRange(Vector3.Distance(enemy.transform.position, Hero.transform.position), 0, 1.5f);
            List<float> attacksAt = new List<float>();
            // 210 frames of 0.034 s is about 7.1 s, long enough for at least two attack starts 3 s
            // apart.
            for (int frame = 0; frame < 210; frame++)
            {
                bool attacking = In(enemy, attacks);
                play.Do("wait 0.034");
                // Records the time only on the frame the enemy enters an attack state, so a long
                // attack animation counts once.
                if (!attacking && In(enemy, attacks)) attacksAt.Add(Time.time);
            }
            Assert.True(attacksAt.Count >= 2);
            // With one decimal place, gaps must round to 3.0.
            for (int i = 1; i < attacksAt.Count; i++) Assert.Equal(3, attacksAt[i] - attacksAt[i - 1], 1);
            Assert.True(Hero.playerHealth < 200);
            Assert.Equal(Hero.playerHealth / 200, Gm.playerHealthImage.fillAmount, 3);

            play.Do("press I\nwait 0.1");
            Assert.True(ai.enemyHealth < 100);
            Assert.Equal(ai.enemyHealth / 100f, Gm.enemyHealthImage.fillAmount, 3);
            // GMScript's bar and EnemyHealthScript's combined bar agree while only one enemy is
            // alive.
            Assert.Equal(ai.enemyHealth / 100f, EnemyHealthScript.instance.enemyHealthImage.fillAmount, 3);
            play.Do("wait 1");
            // At 10 health the next punch kills.
            ai.enemyHealth = 10;
            Assert.Contains("[sound] enemy dies", play.Do("press I\nwait 1.8"));
            Assert.Equal(1, Gm.noOfDiedEnemy);
            Assert.True(In(enemy, "Death"));
            Assert.False(ai.enabled);
            play.Do("wait 0.3");
            // Unity's overloaded == reports a destroyed object as null. The body is removed about
            // 2.1 s after the killing punch.
            Assert.True(enemy == null);
            Assert.Empty(Hero.enemy);
        }

        [Fact]
        public void TheCombinedBarSumsMoreThanTenEnemies()
        {
            using Play play = Game();
            // Ten more enemies at z = 30, x from -5 to 4, raise the count to eleven.
            for (int i = 0; i < 10; i++) Object.Instantiate(Gm.enemyPrefab[4], new Vector3(i - 5, 0, 30), Quaternion.identity);
            Assert.DoesNotContain("Exception", play.Do("wait 0.1"));
            Assert.Equal(1, EnemyHealthScript.instance.enemyHealthImage.fillAmount, 3);
            Play.Find("Enemy").GetComponent<EnemyAI>().enemyHealth = 45;
            Assert.DoesNotContain("Exception", play.Do("wait 0.034"));
            // With eleven enemies at 100 each and one lowered to 45, the combined bar is (10 × 100
            // + 45) / 1100.
            Assert.Equal(1045 / 1100f, EnemyHealthScript.instance.enemyHealthImage.fillAmount, 3);
        }

        [Fact]
        public void ClearingBothGroupsCompletesTheLevelAndUnlocksTheNext()
        {
            using Play play = Game("Cash", 50);
            // The first child of Level1 is the area that holds the second group. Its own first
            // child is the spot the arrow points at.
            Transform area = Play.Find("Level1").transform.GetChild(0);
            play.Do("wait 2");
            KnockOut(play, 1);
            Assert.NotNull(Play.Find("Arrow"));
            Assert.Equal(area.GetChild(0), arrowScript.instance.target);
            // Walking forward for 5.5 s reaches the arrow's target, which activates the area and
            // sends two new enemies after the player.
            play.Do("axis Vertical 1\nwait 5.5\naxis Vertical 0");
            Assert.True(area.gameObject.activeSelf);
            Assert.Null(Play.Find("Arrow"));
            Assert.Equal(2, Hero.enemy.Count);
            Assert.Equal(1, EnemyHealthScript.instance.enemyHealthImage.fillAmount, 3);

            // 11 s lets the second group arrive before KnockOut raises the death count to 3.
            play.Do("wait 11");
            KnockOut(play, 3);
            Assert.True(In(Hero.gameObject, "victory"));
            // The LevelComplete panel appears between 2.8 and 3.1 s after the last death.
            Assert.DoesNotContain("LevelComplete", play.Do("wait 2.8\nscreen"));
            string shown = play.Do("wait 0.3\nscreen");
            int bonus = Gm.time * 3;
            Assert.Contains("[sound] level clear", shown);
            Assert.Contains("LevelComplete\n    LevelScore \"100\"\n    TimeBonus \"" + bonus + "\"\n    TotalScore \"" + (100 + bonus) + "\"", shown);
            // Cash is the saved 50 plus the total score: 50 + 100 + bonus.
            Assert.Equal(150 + bonus, PlayerPrefs.GetInt("Cash"));
            Assert.Equal(1, PlayerPrefs.GetInt("level0"));

            play.Do("click CompleteReplay\nwait 0.1\nclick Skip\nwait 9.5");
            // Setting the death count equal to the total wins the replay without fighting, and
            // that is enough for the end panels.
            Gm.noOfDiedEnemy = Gm.noOfEnemy;
            Assert.Contains("RateUs", play.Do("wait 3.1\nscreen"));
        }

        [Fact]
        public void PauseFreezesTheGameAndThePanelButtonsDoWhatTheySay()
        {
            // This run is disposed before the loop below starts its own runs, one per case.
            using (Play play = Game())
            {
                GameObject enemy = Play.Find("Enemy");
                Vector3 at = enemy.transform.position;
                Assert.Contains("[ads] interstitial", play.Do("click Pause\nwait 1"));
                // Pause sets the time scale to a tiny value rather than zero, and the enemy stays
                // in place.
                Assert.Equal(0.00001f, Time.timeScale);
                Assert.Equal(at, enemy.transform.position);
                play.Do("click Resume\nwait 0.5");
                Assert.Equal(1, Time.timeScale);
                Assert.NotEqual(at, enemy.transform.position);
                Assert.Contains("Introduction", play.Do("click Pause\nclick Restart\nwait 0.1\nscreen"));
                play.Do("click Skip\nwait 9.5");
                Assert.Contains("MainMenu", play.Do("click Pause\nclick Menu\nwait 0.1\nscreen"));
            }
            // Each case gives the saved showRatePanel value, whether the run is won or lost, the
            // button to click and text expected afterwards.
            foreach ((int rate, bool won, string button, string shows) in new[] {
                (0, true, "CompleteMenu", "MainMenu"),
                (0, true, "CompleteReplay", "Introduction"),
                (0, true, "CompleteCharacters", "CharacterSelection"),
                (1, true, "RateLater", "LevelComplete"),
                (1, true, "RateNow", "[open url] https://play.google.com/store/apps/details?id=com.example.fightinghero"),
                (0, false, "GameOverMenu", "MainMenu"),
                (0, false, "GameOverRestart", "Introduction") })
            {
                using Play play = Game("showRatePanel", rate);
                // A loss is forced by leaving 1 s on the countdown, so it reaches zero well inside
                // the 3.1 s wait.
                if (won) Gm.noOfDiedEnemy = Gm.noOfEnemy; else Gm.time = 1;
                Assert.Contains(shows, play.Do("wait 3.1\nclick " + button + "\nwait 0.1\nscreen"));
            }
        }

        [Fact]
        public void MouseOrbitsAndZoomsTheIntroCameraForThreeSeconds()
        {
            using Play play = Level();
            Transform cam = Camera.main.transform, runner = Play.Find("IntroRunner").transform;
            // 1.4 s of Mouse Y -1 and scroll -1 leave the camera 14.5 to 15 units from the runner
            // and 78 to 80 degrees above its horizon.
            play.Do("axis Mouse Y -1\naxis Mouse ScrollWheel -1\nwait 1.4");
            Vector3 view = cam.position - runner.position;
            Assert.InRange(view.magnitude, 14.5f, 15);
            Assert.InRange(Vector3.Angle(view, Flat(view)), 78, 80);
            play.Do("axis Mouse X 1\nwait 0.5\naxis Mouse X 0\nwait 0.5");
            // 0.5 s of Mouse X 1 orbits the camera 40 to 50 degrees around the runner.
            Assert.InRange(Vector3.Angle(Flat(view), Flat(cam.position - runner.position)), 40, 50);
            Assert.True(cam.GetComponent<CameraMove>().enabled);
            play.Do("wait 0.8");
            Vector3 at = cam.position;
            play.Do("axis Mouse X 1\naxis Mouse ScrollWheel 1\nwait 1");
            // About 3.2 s into the level CameraMove is off, and mouse input no longer moves the
            // camera.
            Assert.False(cam.GetComponent<CameraMove>().enabled);
            Assert.Equal(at, cam.position);
        }

        [Fact]
        public void RotationScriptTurnsTheIntroCameraUntilFiveSeconds()
        {
            using Play play = Level();
            Transform cam = Camera.main.transform, runner = Play.Find("IntroRunner").transform;
            rotationScript rotation = cam.GetComponent<rotationScript>();
            play.Do("wait 3.5");
            Assert.False(cam.GetComponent<CameraMove>().enabled);
            // At 3.5 s CameraMove is off, yet the camera turns about 1 degree per 0.034 s frame.
            Assert.InRange(TurnInAFrame(play, cam, runner), 0.99f, 1.01f);
            rotation.enabled = false;
            // With rotationScript disabled the camera stays aimed at the runner.
            Assert.InRange(TurnInAFrame(play, cam, runner), 0, 0.05f);
            rotation.enabled = true;
            play.Do("wait 1.6");
            // By about 5.2 s rotationScript has turned itself off.
            Assert.False(rotation.enabled);
        }

        [Fact]
        public void AnIntroCutHoldsItsViewOnceTheCutBeforeItHasEnded()
        {
            using Play play = Level();
            Transform cam = Camera.main.transform;
            foreach (string spot in new[] { "CamSpot4", "CamSpot1" })
                Until(play, () => cam.position == Play.Find(spot).transform.position, max: 1000);
            play.Do("wait 2");
            Assert.Equal(Play.Find("CamSpot1").transform.position, cam.position);
        }

        /// <summary>The angle a frame leaves between the camera's forward and where playerr's Update
        /// looked at the runner.</summary>
        static float TurnInAFrame(Play play, Transform cam, Transform runner)
        {
            // The runner's position is taken before the frame, so the angle measures how far the
            // camera turned away from it.
            Vector3 looked = runner.position;
            play.Do("wait 0.034");
            return Vector3.Angle(cam.forward, looked - cam.position);
        }

        [Fact]
        public void PlayerIsKnockedDownByTheSixthHitOrAtLowHealthAndDiesAtZero()
        {
            using Play play = Game();
            GameObject hero = Hero.gameObject;
            // Exactly six player punch or kick sounds are heard before the player falls.
            Assert.Equal(6, Count(Until(play, () => In(hero, down)), "(punch|kick)"));

            play.Do("wait 1");
            Hero.playerHealth = 10;
            Until(play, () => Hero.playerHealth <= 0);
            Assert.True(In(hero, down));
            Assert.Contains("Player (0.00, 1.00, 0.00) state Death", play.Do("wait 1.8\nscreen"));
            // isGame stays true while the death animation plays. The GameOver panel, with enemy AI
            // off, appears 0.3 s later.
            Assert.True(Gm.isGame);
            string shown = play.Do("wait 0.3\nscreen");
            Assert.Contains("[sound] level failed", shown);
            Assert.Contains("GameOver\n    GameOverTitle \"Level Failed\"", shown);
            Assert.Contains("EnemyAI off", shown);
        }

        [Fact]
        public void EnemyTakesThreeLightHitsThenTheFourthKnocksItDown()
        {
            using Play play = Game();
            GameObject enemy = Play.Find("Enemy");
            play.Do("wait 2");
            string heard = Until(play, () => In(enemy, "Big Body Blow"), "press I\nwait 0.5", 60);
            Assert.Equal(4, Count(heard, "enemy punch"));
            Assert.Contains("[sound] enemy falls", heard);
            Assert.InRange(enemy.GetComponent<EnemyAI>().enemyHealth, 100 - 3 * 10 - 10, 100 - 3 * 5 - 10);
        }

        [Fact]
        public void CountdownReachingZeroFailsTheLevel()
        {
            using Play play = Game();
            Gm.time = 3;
            // With 3 left on the countdown, no GameOver appears after 1.9 s, but it does after 3.0
            // s, and the countdown stops at 0.
            Assert.DoesNotContain("GameOver", play.Do("wait 1.9\nscreen"));
            string shown = play.Do("wait 1.1\nscreen");
            Assert.Contains("[sound] level failed", shown);
            Assert.Contains("GameOver", shown);
            Assert.Equal(0, Gm.time);
            Assert.False(Gm.isGame);
        }

        [Fact]
        public void BlastWaitsUntilItsCooldownHasDrained()
        {
            using Play play = Game();
            GameObject hero = Hero.gameObject, cooldown = Gm.wiatImage.gameObject;
            play.Do("press H");
            Until(play, () => cooldown.activeSelf);
            float startedAt = Time.time;
            // The player is back in Free Movement before the second press, so only the cooldown
            // can block it.
            Until(play, () => In(hero, "Free Movement"));
            play.Do("press H");
            Assert.False(In(hero, "Expo1"));
            Until(play, () => !cooldown.activeSelf);
            // The cooldown image stays visible for about 5 s after it first appears.
            Assert.InRange(Time.time - startedAt, 4.9f, 5.1f);
            Until(play, () => In(hero, "Free Movement"));
            play.Do("press H");
            Assert.True(In(hero, "Expo1"));
        }
    }
}
