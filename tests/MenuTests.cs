// Tests of jobs 1-4: the main menu (scene 0), played through the example as a player would.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        const string App = "https://play.google.com/store/apps/details?id=com.example.fightingflash.heros.superheros";
        /// <summary>
        /// Matches a screen line, at the start or after a newline, where the Main Camera's
        /// AudioSource is shown off.
        /// </summary>
        const string MusicOff = @"(^|\n)Main Camera \([^)]*\) AudioSource off";
        /// <summary>
        /// Settings panel lines after SoundOn and MusicOn were clicked, which the tests save as 1
        /// for off.
        /// </summary>
        const string OffChosen = "SoundOn [button, locked]\n    SoundOff [button]\n    MusicOn [button, locked]\n    MusicOff [button]\n";

        static bool Shown(string name) { return Play.Find(name) != null; }
        static float Value(string name) { return Play.Find(name).GetComponent<Scrollbar>().value; }

        [Fact]
        public void MainMenuPanelsOpenAndReturn()
        {
            using Play play = new Play();
            // Each step hides the panel it leaves: Play shows character selection, Back then
            // Settings the settings panel, SettingsClose then Exit the exit panel in place of the
            // menu, and ExitNo the menu again.
            play.Do("click Play");
            Assert.True(Shown("CharacterSelection") && !Shown("MainMenu"));
            play.Do("click Back\nclick Settings");
            Assert.True(Shown("SettingsPanel") && !Shown("CharacterSelection"));
            play.Do("click SettingsClose\nclick Exit");
            Assert.True(Shown("ExitPanel") && !Shown("MainMenu"));
            play.Do("click ExitNo");
            Assert.True(Shown("MainMenu") && !Shown("ExitPanel"));
        }

        [Fact]
        public void MoreAppsShareAndRateOpenTheirUrls()
        {
            using Play play = new Play();
            // The three clicks log, in order, the developer page, one button click sound, the
            // share link and the store page; the menu stays shown.
            Assert.Equal("[open url] https://play.google.com/store/apps/developer?id=Example+Publisher\n[sound] button click\n"
                + "[open url] https://www.facebook.com/sharer/sharer.php?u=https%3A//" + App.Substring(8) + "\n[open url] " + App + "\n",
                play.Do("click MoreApps\nclick Share\nclick Rate"));
            Assert.True(Shown("MainMenu"));
        }

        [Fact]
        public void EscapeOpensTheExitPanelFromTheMainMenuAndYesQuits()
        {
            using Play play = new Play();
            // Escape does nothing while Settings is open; from the main menu it opens the exit
            // panel, and ExitYes logs [quit] and sets Host.Quit.
            play.Do("click Settings\npress Escape");
            Assert.False(Shown("ExitPanel"));
            play.Do("click SettingsClose\npress Escape");
            Assert.True(Shown("ExitPanel") && !Shown("MainMenu"));
            Assert.Contains("[quit]", play.Do("click ExitYes"));
            Assert.True(play.Host.Quit);
        }

        [Fact]
        public void CharacterSelectionBrowsesSpecsPricesAndProceedsWithTheSavedPick()
        {
            using Play play = new Play("Hero3", 1);
            // Hero3 is saved as owned. The list starts at Hero1, owned with no price; Previous
            // wraps to Hero5, locked at 2000$ with Buy but no Proceed; Pick3 shows Proceed, and
            // proceeding saves 2 as currentSelectedCar.
            string first = play.Do("click Play\nscreen");
            Assert.True(Shown("Hero1"));
            Assert.Contains("Speed fill 0.20\n    Acceleration fill 0.30\n    Handling fill 0.10\n    Price \"\"\n    Owned", first);
            string last = play.Do("click Previous\nscreen");
            Assert.True(Shown("Hero5") && !Shown("Hero1"));
            Assert.Contains("Speed fill 0.70\n    Acceleration fill 0.80\n    Handling fill 0.90\n    Price \"2000$\"\n    Lock", last);
            Assert.True(Shown("Buy") && !Shown("Proceed"));
            string picked = play.Do("click Pick2\nscreen");
            Assert.Contains("Speed fill 0.30\n    Acceleration fill 0.30\n    Handling fill 0.40\n    Price \"500$\"", picked);
            Assert.True(Shown("Hero2") && !Shown("Hero5"));
            play.Do("click Pick3");
            Assert.True(Shown("Proceed") && Shown("Owned") && !Shown("Buy") && !Shown("Lock"));
            play.Do("click Proceed");
            Assert.True(Shown("LevelSelection") && !Shown("CharacterSelection"));
            Assert.Equal(2, PlayerPrefs.GetInt("currentSelectedCar"));
        }

        [Fact]
        public void BuyingDebitsSavedCashOrShowsTheMessageForThreeSeconds()
        {
            using Play play = new Play("Cash", 600);
            // With 600 cash, Next goes to Hero2 and Buy spends its 500, saves Hero2 as 1 and shows
            // Proceed; at 100 cash Hero3 stays unbought and the message is still up at 2.9 s, gone
            // at 3.0.
            string bought = play.Do("click Play\nclick Next\nclick Buy\nscreen");
            Assert.Contains("Cash \"100\"", bought);
            Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
            Assert.Equal(1, PlayerPrefs.GetInt("Hero2"));
            Assert.True(Shown("Proceed") && Shown("Owned") && !Shown("Buy") && !Shown("Lock"));
            play.Do("click Next\nclick Buy\nwait 2.9");
            Assert.True(Shown("Message") && Shown("Buy"));
            Assert.Equal(0, PlayerPrefs.GetInt("Hero3"));
            play.Do("wait 0.1");
            Assert.False(Shown("Message"));
        }

        [Fact]
        public void LevelListScrollsWithItsButtonsAndByDragging()
        {
            using Play play = new Play();
            // ScrollNext takes the bar to 0.12 to 0.125 in 3.5 s and ScrollBack returns it to 0 in
            // 3; a drag to 0.6 made 0.1 s after ScrollNext still holds a second later.
            play.Do("click Play\nclick Proceed\nclick ScrollNext\nwait 3.5");
            Assert.InRange(Value("LevelScrollbar"), 0.12f, 0.125f);
            play.Do("click ScrollBack\nwait 3");
            Assert.InRange(Value("LevelScrollbar"), 0f, 0.001f);
            play.Do("click ScrollNext\nwait 0.1\ndrag LevelScrollbar 0.6\nwait 1");
            Assert.Equal(0.6f, Value("LevelScrollbar"));
            play.Do("click LevelBack");
            Assert.True(Shown("CharacterSelection") && !Shown("LevelSelection"));
        }

        [Fact]
        public void SavedProgressOpensLevelButtonsAndTheFirstOpeningScrollsToTheHighest()
        {
            using Play play = new Play("level0", 1, "level3", 1, "level8", 1);
            // Saved level0, level3 and level8 open Level2, Level5 and Level10 besides Level1, two
            // above each saved number; the first opening scrolls to the end, but after a drag to
            // 0.2 a second opening keeps 0.2.
            string shown = play.Do("click Play\nclick Proceed\nscreen");
            for (int i = 1; i <= 10; i++)
                Assert.Contains("Level" + i + (i == 1 || i == 2 || i == 5 || i == 10 ? " [button]\n" : " [button, locked]\n"), shown);
            Assert.Equal("level 5", Play.Find("Level5").GetComponent<Image>().sprite.name);
            play.Do("wait 3");
            Assert.InRange(Value("LevelScrollbar"), 0.999f, 1f);
            play.Do("drag LevelScrollbar 0.2\nclick LevelBack\nclick Proceed\nwait 1");
            Assert.Equal(0.2f, Value("LevelScrollbar"));
        }

        [Fact]
        public void LevelButtonShowsTheLoadingBarAndLoadsTheGameScene()
        {
            using Play play = new Play("level0", 1);
            // The click logs an interstitial ad and shows the loading bar; the game scene's
            // Introduction appears 0.1 s later, with Level and endless both saved as 2.
            string loading = play.Do("click Play\nclick Proceed\nclick Level2\nscreen");
            Assert.Contains("[ads] interstitial", loading);
            Assert.Contains("  Loading\n    LoadingBar value", loading);
            Assert.False(Shown("Introduction"));
            play.Do("wait 0.1");
            Assert.True(Shown("Introduction") && !Shown("MainMenu"));
            Assert.Equal(2, PlayerPrefs.GetInt("Level"));
            Assert.Equal(2, PlayerPrefs.GetInt("endless"));
        }

        [Fact]
        public void EndlessSavesEndlessModeAndLoadsTheGameScene()
        {
            using Play play = new Play("Level", 4);
            // Endless saves endless as 1, unlike the 2 a level button saves, and leaves the saved
            // Level at 4.
            play.Do("click Play\nclick Proceed\nclick Endless");
            Assert.True(Shown("Loading") && !Shown("LevelSelection"));
            play.Do("wait 0.1");
            Assert.True(Shown("Introduction"));
            Assert.Equal(1, PlayerPrefs.GetInt("endless"));
            Assert.Equal(4, PlayerPrefs.GetInt("Level"));
        }

        [Fact]
        public void SettingsButtonsToggleAndCloseKeepsTheSound()
        {
            using Play play = new Play();
            // Off is locked at first for both; clicking SoundOn and MusicOn then SettingsClose
            // leaves the click sound and menu music playing, though the panel still shows off
            // chosen.
            string shown = play.Do("click Settings\nscreen");
            Assert.Contains("SoundOn [button]\n    SoundOff [button, locked]\n    MusicOn [button]\n    MusicOff [button, locked]\n", shown);
            play.Do("click SoundOn\nclick MusicOn\nclick SettingsClose");
            Assert.Contains("[sound] button click", play.Do("click Settings"));
            Assert.Contains(OffChosen, play.Screen);
            Assert.Contains("playing menu music", play.Screen);
        }

        [Fact]
        public void SettingsAreSavedAsOneForOffAndAppliedInTheNextRunAndTheGame()
        {
            using (Play play = new Play())
            {
                // SettingsBack saves 1 for off, which silences clicks and the camera's music, and
                // 0 once on is chosen again.
                play.Do("click Settings\nclick SoundOn\nclick MusicOn\nclick SettingsBack");
                Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
                Assert.Equal(1, PlayerPrefs.GetInt("Music"));
                Assert.DoesNotContain("[sound]", play.Do("click Play"));
                Assert.Matches(MusicOff, play.Screen);
                play.Do("click Back\nclick Settings\nclick SoundOff\nclick MusicOff\nclick SettingsBack");
                Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
                Assert.Equal(0, PlayerPrefs.GetInt("Music"));
                Assert.Contains("[sound] button click", play.Do("click Play"));
                Assert.Contains("playing menu music", play.Screen);
            }
            using (Play play = new Play("Sound", 1, "Music", 1))
            {
                // A new run with both saved as 1 starts with off chosen and music off, and Level1
                // stays silent with its music off.
                Assert.Contains(OffChosen, play.Do("click Settings\nscreen"));
                Assert.Matches(MusicOff, play.Screen);
                string game = play.Do("click SettingsClose\nclick Play\nclick Proceed\nclick Level1\nwait 0.1\nscreen");
                Assert.DoesNotContain("[sound]", game);
                Assert.Matches(MusicOff, game);
            }
        }
    }
}
