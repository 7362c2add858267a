// Scene 0, the main menu: what UI_Script has wired in the inspector, each button wired to the
// handler and argument its name says.
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Builds scene 0, the one Host's sceneBuilder uses for index 0. Each UI_Script field is filled
    /// with the object the scene makes for it.
    /// </summary>
    static class MenuScene
    {
        public static void Build()
        {
            GameObject cam = Obj("Main Camera", null, 0, 1, -10, "MainCamera");
            cam.AddComponent<Camera>();
            Audio(cam, "menu music");

            GameObject showRoom = Obj("ShowRoom", null, 0, 0, 0);
            GameObject manager = Obj("UI_Manager");
            UI_Script ui = manager.AddComponent<UI_Script>();
            ui.audioSource = Audio(manager);
            ui.buttonClick = Clip("button click");
            ui.slectionClip = Clip("selection");
            ui.nextClip = Clip("next");
            ui.bundleID = "com.example.fightingflash.heros.superheros";
            ui.showRoomObj = showRoom;
            // Holds the five heroes in ui.cars under ShowRoom, with carPrice matched to them by
            // index: Hero1 costs 0, Hero2 500 and so on up to Hero5 at 2000.
            ui.cars = Many(5, i => Obj("Hero" + (i + 1), showRoom.transform));
            foreach (GameObject hero in ui.cars) hero.AddComponent<SkinnedMeshRenderer>();
            ui.carPrice = new[] { 0, 500, 1000, 1500, 2000 };

            Transform canvas = Obj("Canvas").transform;
            ui.coinTxt = Text("Cash", canvas);

            // Makes MainMenu the only panel active at start.
            ui.mainMenuPanel = Panel("MainMenu", canvas, true);
            Transform main = ui.mainMenuPanel.transform;
            Button("Play", main, () => ui.Main_Menu(0));
            Button("MoreApps", main, () => ui.Main_Menu(1));
            Button("Settings", main, () => ui.Main_Menu(2));
            Button("Share", main, () => ui.Main_Menu(3));
            Button("Exit", main, () => ui.Main_Menu(4));
            Button("Rate", main, ui.rateus);

            ui.carSelectionPanel = Panel("CharacterSelection", canvas);
            Transform cars = ui.carSelectionPanel.transform;
            Button("Back", cars, () => ui.Main_Menu(5));
            // Calls Main_Menu(6) and then Main_Menu(16), in that order, on a single click.
            ui.playbtn = Button("Proceed", cars, () => { ui.Main_Menu(6); ui.Main_Menu(16); }).gameObject;
            Button("Next", cars, () => ui.Main_Menu(13));
            Button("Previous", cars, () => ui.Main_Menu(14));
            ui.Buycarbtn = Button("Buy", cars, () => ui.Main_Menu(15)).gameObject;
            // Copies i into pick so each button keeps its own value, 1, 2 or 3. A for loop shares
            // one i, so capturing it directly would hand 4 to every button.
            for (int i = 1; i <= 3; i++) { int pick = i; Button("Pick" + i, cars, () => ui.CharactorSlelection(pick)); }
            ui.messageTxt = Text("Message", cars, "Not enough cash!").gameObject;
            // Builds the cash warning hidden.
            ui.messageTxt.SetActive(false);
            ui.carSpeed = Image("Speed", cars);
            ui.CarAccelaration = Image("Acceleration", cars);
            ui.CarHandling = Image("Handling", cars);
            ui.carPriceTxt = Text("Price", cars);
            ui.txt1 = Text("Owned", cars, "Owned");
            ui.CarLockImage = Image("Lock", cars).gameObject;

            ui.levelSelectionPanel = Panel("LevelSelection", canvas);
            Transform levels = ui.levelSelectionPanel.transform;
            Button("LevelBack", levels, () => ui.Main_Menu(10));
            // Keeps Level1 always interactable and leaves it out of levelButtons.
            Button("Level1", levels, () => ui.LevelSelectionFunction(1));
            ui.levelButtons = Many(9, i =>
            {
                // Builds levelButtons[i] as "Level" + (i + 2), locked, calling
                // LevelSelectionFunction(i + 2). Each call of the maker gets its own i, so no copy
                // is needed. Level2 is levelButtons[0].
                Button b = Button("Level" + (i + 2), levels, () => ui.LevelSelectionFunction(i + 2), false);
                b.GetComponent<Image>().sprite = Sprite("locked");
                return b;
            });
            // Matches unlockImage to levelButtons by index: unlockImage[0] is the "level 2"
            // sprite.
            ui.unlockImage = Many(9, i => Sprite("level " + (i + 2)));
            ui.uiSprit = Sprite("ui");
            Button("Endless", levels, ui.Endless);
            ui.scrollBar = Obj("LevelScrollbar", levels).AddComponent<Scrollbar>();
            // Stands for the scrollbar's drag event: only the example's drag command raises it.
            ui.scrollBar.onValueChanged.AddListener(v => ui.ScrollBarFunction());
            Button("ScrollNext", levels, () => ui.ScrollBar(1));
            Button("ScrollBack", levels, () => ui.ScrollBar(2));

            ui.settingsPanel = Panel("SettingsPanel", canvas);
            Transform settings = ui.settingsPanel.transform;
            ui.soundONBtn = Button("SoundOn", settings, () => ui.SoundFunction(1));
            ui.soundOFFBtn = Button("SoundOff", settings, () => ui.SoundFunction(2));
            ui.musicONBtn = Button("MusicOn", settings, () => ui.SoundFunction(3));
            ui.musicOffBtn = Button("MusicOff", settings, () => ui.SoundFunction(4));
            // Reads back the Image that Build.Button added to each sound and music button.
            ui.soundOnBtnImg = ui.soundONBtn.GetComponent<Image>();
            ui.soundOffBtnImg = ui.soundOFFBtn.GetComponent<Image>();
            ui.musicOnBtnImg = ui.musicONBtn.GetComponent<Image>();
            ui.musicOffBtnImg = ui.musicOffBtn.GetComponent<Image>();
            ui.soundONActiveIcon = Sprite("sound on active");
            ui.soundONInActiveIcon = Sprite("sound on inactive");
            ui.soundOffActiveIcon = Sprite("sound off active");
            ui.soundffInActiveIcon = Sprite("sound off inactive");
            Button("SettingsBack", settings, () => ui.SoundFunction(5));
            // Wires SettingsClose to Main_Menu(9), while SettingsBack goes through
            // SoundFunction(5).
            Button("SettingsClose", settings, () => ui.Main_Menu(9));

            ui.sharePanel = Panel("SharePanel", canvas);
            Button("ShareBack", ui.sharePanel.transform, () => ui.Main_Menu(11));
            ui.moreAppsPanel = Panel("MoreAppsPanel", canvas);
            Button("MoreAppsBack", ui.moreAppsPanel.transform, () => ui.Main_Menu(12));
            ui.exitPanel = Panel("ExitPanel", canvas);
            Button("ExitNo", ui.exitPanel.transform, () => ui.Main_Menu(7));
            // Sends ExitNo to 7 and ExitYes to 8. Each back button on the side panels has its own
            // Main_Menu number.
            Button("ExitYes", ui.exitPanel.transform, () => ui.Main_Menu(8));

            ui.loadingPanel = Panel("Loading", canvas);
            // Gives the menu its own Loading panel and bar, separate from the game scene's.
            ui.slider = Slider("LoadingBar", ui.loadingPanel.transform);
        }
    }
}
