// MainMenuScene: the title (C_PressStartMenu: any key) and the main menu (C_MainMenu with its
// MainMenuNavigator and the cheat code) with its screens: level select (LevelSelectManager, its tile
// prefab, LevelSummary), hat shop (HatSelector, SwapHatRobotAgent, the pug's EquipableHat), profile
// (C_ProfileMenu with StatRow, WorldStatRow and Achievement rows), settings (C_SettingsMenu) and
// achievements (C_AchievementsMenu); the controller prompts ("Control Panel "), the coin balance
// (CoinUI_Script) and the scene loader. Each holds the objects, names and fields that its scripts find
// or bind. Icons are pictures in the game; here an icon carries a short label so that `show` tells it.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

public static partial class Scenes
{
    /// <summary>
    /// Number of worlds the level select pages through, and the count of its World backgrounds. The
    /// profile's world rows and their four number words are counted separately, so changing this
    /// alone leaves those at four.
    /// </summary>
    const int MenuWorlds = 4;

    /// <summary>
    /// Builds the title and the main menu. Scripts get their fields by name as strings, so a
    /// renamed field has to be renamed here too.
    /// </summary>
    static void MainMenuScene()
    {
        Kit.MainCamera();
        var events = Kit.Go("EventSystem");
        events.AddComponent<EventSystem>();
        events.AddComponent<ExtendedStandaloneInputModule>();
        Kit.Go("LocalisationManager").AddComponent<LocalisationManager>();
        var loader = Kit.Go("SceneLoader");
        loader.AddComponent<bl_SceneLoader>();
        // Created inactive under the loader and handed to C_MainMenu as loaderRoot.
        var loaderRoot = Kit.Go("LoaderRoot", loader, false);
        var worlds = Kit.Go("WORLDS");
        var introVideo = Kit.Go("IntroVideo").AddComponent<VideoPlayer>();
        var canvas = Kit.Go("Canvas");

        // the title
        var title = Kit.Go("C_PressStartScreen", canvas);
        var logo = Kit.Go("Logo", title).AddComponent<Animator>();
        var background = Kit.Go("Background", title).AddComponent<Animator>();
        var pressStart = Kit.Go("PressStart", title);
        // 7 is a language id; Text gives the label a Localisation with it.
        Text(pressStart, "Text", 7);

        // the main menu: the start screen's buttons in navigator order
        var mainScreen = Kit.Go("C_MainMenuScreen", canvas, false);
        var startScreen = Kit.Go("StartScreen", mainScreen);
        var buttons = Kit.Go("Buttons", startScreen);
        var play = Kit.Button(buttons, "PlayButton");
        // The Play label takes FontLocalisation instead of a language id, unlike the other button
        // labels.
        Kit.Label(play.gameObject, "Text").gameObject.AddComponent<FontLocalisation>();
        var levelSelectButton = MenuButton(buttons, "LevelSelectButton", 2);
        var shop = MenuButton(buttons, "ShopButton", 3);
        var profile = MenuButton(buttons, "ProfileButton", 4);
        var settings = MenuButton(buttons, "SettingsButton", 5);
        var exit = MenuButton(buttons, "ExitButton", 6);
        var profileName = Kit.Label(startScreen, "ProfileName");
        var version = Kit.Label(startScreen, "Version");
        var coins = Kit.Label(startScreen, "Coins");
        // One CoinUI_Script drives both balances. It sits on the gold label and gets the purple
        // label as PurpleCoinText.
        coins.gameObject.Add<CoinUI_Script>(("PurpleCoinText", Kit.Label(startScreen, "PurpleCoins")));
        var pug = Kit.Go("Pug", mainScreen);
        pug.AddComponent<CreatureCanvasRenderer>();
        var pugAgent = pug.AddComponent<SwapPugMenuAgentCanvas>();
        // The back button starts hidden; it is wired to OnReturnToMainMenuClicked below.
        var back = MenuButton(mainScreen, "BackButton", 8);
        back.gameObject.SetActive(false);

        // The five screens start inactive, so only the start screen shows when the menu opens.
        var levelSelect = Kit.Go("LevelSelect", mainScreen, false);
        var hatShop = Kit.Go("HatShop", mainScreen, false);
        var profileScreen = Kit.Go("Profile", mainScreen, false);
        var settingsScreen = Kit.Go("Settings", mainScreen, false);
        var achievements = Kit.Go("Achievements", mainScreen, false);
        var controlPanel = ControlPanel(canvas);

        // the menu's scripts live outside the canvas, which the intro hides while they go on
        var menuScript = Kit.Go("C_MenuScript", null, false);
        // This list order is the navigator's order and matches the creation order of the buttons
        // above.
        var navigator = menuScript.Add<MainMenuNavigator>(("startScreenButtons", new List<Button> { play, levelSelectButton, shop, profile, settings, exit }));
        // levelSelectScreenBase and levelSelectScreen get the same object, and returnScreen is the
        // title.
        var menu = menuScript.Add<C_MainMenu>(
            ("self", mainScreen), ("startScreenBase", startScreen), ("levelSelectScreenBase", levelSelect),
            ("levelSelectScreen", levelSelect), ("hatShopScreen", hatShop), ("profileScreen", profileScreen),
            ("achievementsScreen", achievements), ("returnScreen", title), ("settingsScreen", settingsScreen),
            ("playButton", play.gameObject), ("ControlPannel", controlPanel), ("shopButton", shop.gameObject),
            ("optionsButton", settings.gameObject), ("ProfileButton", profile.gameObject), ("exitButton", exit.gameObject),
            ("pug", pug), ("backButton", back.gameObject), ("profileNameText", profileName), ("versionNumberText", version),
            ("introVideo", introVideo), ("canvas", canvas), ("pugAgent", pugAgent), ("loaderRoot", loaderRoot), ("navigator", navigator));
        menuScript.AddComponent<CheatCodeController>();

        // The screens are built after C_MainMenu and the control panel exist, because their
        // scripts take both.
        LevelSelectScreen(levelSelect, startScreen, menu, controlPanel);
        HatShopScreen(hatShop, startScreen, menu);
        ProfileScreen(profileScreen, startScreen, menu);
        var (musicSlider, sfxSlider, settingsButtons) = SettingsScreen(settingsScreen, startScreen, menu);
        // The navigator was made before the settings screen, so its settings fields are filled in
        // afterwards from what SettingsScreen returns.
        Kit.Set(navigator, "settingsMenuBase", settingsScreen);
        Kit.Set(navigator, "settingsMusicSlider", musicSlider);
        Kit.Set(navigator, "settingsSfxSlider", sfxSlider);
        Kit.Set(navigator, "settingsButtons", settingsButtons);
        // Its previousMenuBase is the profile screen rather than the start screen, so leaving
        // achievements returns to the profile.
        var achievementsMenu = achievements.Add<C_AchievementsMenu>(("self", achievements), ("previousMenuBase", profileScreen));
        MenuButton(achievements, "ReturnButton", 8).onClick.AddListener(achievementsMenu.OnReturnClicked);

        // The Play button calls OnStartGameButtonClicked; OnPlayButtonClicked is bound to the
        // level select button.
        play.onClick.AddListener(menu.OnStartGameButtonClicked);
        levelSelectButton.onClick.AddListener(menu.OnPlayButtonClicked);
        shop.onClick.AddListener(menu.OnShopButtonClicked);
        profile.onClick.AddListener(menu.OnProfileButtonClicked);
        settings.onClick.AddListener(menu.OnSettingsClicked);
        exit.onClick.AddListener(menu.OnExitButtonClicked);
        back.onClick.AddListener(menu.OnReturnToMainMenuClicked);

        // Any key on the title enables the main menu and the inactive script object.
        // objectsToDisable gets an empty array, not null.
        title.Add<C_PressStartMenu>(("logoAnimator", logo), ("bgAnimator", background), ("playButton", pressStart),
            ("objectsToEnable", new[] { mainScreen, menuScript }), ("objectsToDisable", new GameObject[0]));
    }

    /// <summary>"Control Panel ": one prompt set per controller kind, child 0 accept, child 1 back.</summary>
    static ControllerIconSwapper ControlPanel(GameObject canvas)
    {
        // The trailing space is part of the name the scripts look for.
        var panel = Kit.Go("Control Panel ", canvas);
        // One inactive prompt set. Its children must stay in the order Accept, Back, Tutorial,
        // because accept is read as child 0 and back as child 1.
        GameObject Set(string name)
        {
            var set = Kit.Go(name, panel, false);
            Kit.Label(Kit.Go("Accept", set), "Text", name + " accept");
            Kit.Label(Kit.Go("Back", set), "Text", name + " back");
            Kit.Label(Kit.Go("Tutorial", set), "Text", name + " tutorial");
            return set;
        }
        // Five sets: four controller kinds plus keyboard and mouse. Each label carries its set's
        // name, e.g. "Xbox accept".
        return panel.Add<ControllerIconSwapper>(("XboxController", Set("Xbox")), ("PlaystationController", Set("Playstation")),
            ("SwitchController", Set("Switch")), ("DefaultController", Set("Default")), ("KeyboardAndMouse", Set("KeyboardAndMouse")));
    }

    /// <summary>Eight tiles a world (built by LevelSelectManager from the tile prefab), the world arrows,
    /// the world's name and its summary.</summary>
    static void LevelSelectScreen(GameObject screen, GameObject startScreen, C_MainMenu menu, ControllerIconSwapper controlPanel)
    {
        var worldName = Kit.Label(screen, "WorldName");
        var fade = Kit.Go("FadePlane", screen).AddComponent<SpriteRenderer>();
        var backgrounds = Kit.Go("Backgrounds", screen);
        // Range(1, 4) gives World1 to World4; only World1 starts active.
        var worldBackgrounds = Enumerable.Range(1, MenuWorlds).Select(w => Kit.Go("World" + w, backgrounds, w == 1)).ToArray();
        var exit = MenuButton(screen, "ExitButton", 8);
        var left = Kit.Button(screen, "WorldLeftButton", "<");
        var right = Kit.Button(screen, "WorldRightButton", ">");
        var summaryRoot = Kit.Go("LevelSummary", screen);
        var summary = summaryRoot.Add<LevelSummary>(("Levels", Kit.Label(summaryRoot, "Levels")),
            ("Coins", Kit.Label(summaryRoot, "Coins")), ("Percentage", Kit.Label(summaryRoot, "Percentage")));

        // Registered before GetPrefab fetches it on the next line.
        Engine.RegisterPrefab("MainMenu/LevelTile", LevelTile);
        var manager = screen.Add<LevelSelectManager>(("mainMenu", startScreen), ("c_mainMenu", menu),
            ("levelTile", Engine.GetPrefab("MainMenu/LevelTile")), ("worldText", worldName), ("fadePlane", fade),
            ("skerFace", new Sprite { name = "SkerFace" }), ("worldBackgrounds", worldBackgrounds),
            ("menuButtons", new[] { exit, left, right }), ("CIS", controlPanel), ("MAX_WORLDS", MenuWorlds), ("LevelSummary", summary));
        exit.onClick.AddListener(manager.OnPressExitButton);
        left.onClick.AddListener(manager.OnPressLeftWorldButton);
        right.onClick.AddListener(manager.OnPressRightWorldButton);
    }

    /// <summary>A level tile: its title, screenshot, and the lock, complete, boss and deathless crown icons.</summary>
    static GameObject LevelTile()
    {
        var tile = Kit.Go("LevelTile");
        tile.AddComponent<Image>();
        tile.AddComponent<Button>();
        var screenShot = Kit.Go("ScreenShot", tile);
        screenShot.AddComponent<SpriteRenderer>();
        // Every icon but the padlock starts hidden, so a fresh tile shows as locked. otis gets the
        // Complete icon and sito the Boss icon; paw and the title banner have no label. crown
        // takes the GameObject, the rest take the Image.
        tile.Add<LevelSelectButton>(("buttonText", Kit.Label(tile, "Title")),
            ("otis", Icon(tile, "Complete", "complete", false)), ("sito", Icon(tile, "Boss", "boss", false)),
            ("paw", Icon(tile, "Paw", null, false)), ("padlock", Icon(tile, "Padlock", "locked", true)),
            ("invalid", Icon(tile, "Invalid", "invalid", false)), ("titleBanner", Icon(tile, "TitleBanner", null, false)),
            ("screenShot", screenShot), ("crown", Icon(tile, "Crown", "deathless", false).gameObject));
        return tile;
    }

    /// <summary>World tabs, the strip of hat buttons made from a template, buy/equip, balances and the
    /// shop's pug, whose EquipableHat shows the hat.</summary>
    static void HatShopScreen(GameObject screen, GameObject startScreen, C_MainMenu menu)
    {
        var shopPug = Kit.Go("ShopPug", screen);
        var hat = Kit.Go("Hat", shopPug);
        hat.AddComponent<SpriteRenderer>();
        // isMenu is set only on this shop hat; the pug's hat in Play leaves it unset.
        hat.Add<EquipableHat>(("isMenu", true));
        var robot = Kit.Go("HatRobot", screen);
        // The robot's renderer is made in the same call and passed as r.
        var robotAgent = robot.Add<SwapHatRobotAgent>(("r", robot.AddComponent<CreatureCanvasRenderer>()));

        var tabs = Kit.Go("Worlds", screen);
        var worldButtons = new List<Button>();
        // Language ids of the five tab labels, in tab order; tab i calls SetCurrentWorld(i) for i
        // 0 to 4.
        int[] tabNames = { 10, 13, 14, 15, 16 };
        for (int i = 0; i < tabNames.Length; i++)
        {
            var tab = Kit.Button(tabs, "World" + i);
            Text(tab.gameObject, "Text", tabNames[i]);
            // Each tab has a plain label and a hidden selected label.
            Text(tab.gameObject, "TextSelected", tabNames[i]).gameObject.SetActive(false);
            worldButtons.Add(tab);
        }
        // The hat button template starts inactive and carries an image and a shown padlock.
        // hat_buttons starts as an empty list.
        var template = Kit.Button(screen, "HatButton", null, false);
        template.gameObject.AddComponent<MenuSelectButton>();
        Kit.Go("HatImage", template.gameObject).AddComponent<Image>();
        Icon(template.gameObject, "Padlock", "locked", true);
        var hats = Kit.Go("Hats", screen);
        var buy = Kit.Button(screen, "BuyButton", "");
        var border = Kit.Go("Border", screen);
        border.AddComponent<Image>();

        var selector = Kit.Go("HatSelector", screen).Add<HatSelector>(("robotAgent", robotAgent),
            ("coinBalance", Kit.Label(screen, "GoldBalance")), ("PurpleCoinBalanceText", Kit.Label(screen, "PurpleBalance")),
            ("hatName", Kit.Label(screen, "HatName")), ("hatCost", Kit.Label(screen, "HatCost")),
            ("CoinType", Kit.Go("CoinType", screen).AddComponent<Image>()), ("hatAbility", Kit.Label(screen, "HatAbility")),
            ("hatDesc", Kit.Label(screen, "HatDescription")), ("hat_buttons", new List<Button>()),
            ("warningMessage", Kit.Label(screen, "Warning")), ("hatsSummary", Kit.Label(screen, "HatsSummary")),
            ("world_buttons", worldButtons), ("buttonBase", template), ("HatButtonParent", hats), ("BuyButton", buy),
            ("mainMenu", startScreen), ("c_mainMenu", menu), ("hatShop", screen), ("Boarder", border),
            ("selectedGraphic", new Sprite { name = "TabSelected" }), ("unselectedGraphic", new Sprite { name = "Tab" }));
        buy.onClick.AddListener(selector.OnBuyButtonPressed);
        for (int i = 0; i < worldButtons.Count; i++)
        {
            // Each pass takes its own copy. Without it, every lambda would share i and call
            // SetCurrentWorld(5) once the loop ends.
            int world = i;
            worldButtons[i].onClick.AddListener(() => selector.SetCurrentWorld(world));
        }
    }

    /// <summary>The progress tab (total, per world, world locks), the stats tab and the achievement rows.</summary>
    static void ProfileScreen(GameObject screen, GameObject startScreen, C_MainMenu menu)
    {
        Button Tab(string name, int id)
        {
            var tab = Kit.Button(screen, name);
            Text(tab.gameObject, "Text", id);
            Text(tab.gameObject, "TextSelected", id).gameObject.SetActive(false);
            return tab;
        }
        // Tab label ids 22 to 24.
        var progressTab = Tab("ProgressButton", 22);
        var statsTab = Tab("StatsButton", 23);
        var achievementsTab = Tab("AchievementsButton", 24);

        var progress = Kit.Go("Progress", screen);
        // Progress starts shown; stats and achievements start hidden.
        var stats = Kit.Go("Stats", screen, false);
        var rowsBase = Kit.Go("Achievements", screen, false);
        StatRow Row(GameObject parent, string name)
        {
            var row = Kit.Go(name, parent);
            return row.Add<StatRow>(("labelText", Kit.Label(row, "Label")), ("valueText", Kit.Label(row, "Value")));
        }
        // Fields are gathered in a list because the world, stats and achievement rows add theirs
        // further down.
        var fields = new List<(string, object)>
        {
            ("self", screen), ("previousMenuBase", startScreen), ("progressRowsBase", progress.transform),
            ("statsRowsBase", stats.transform), ("AchievementsRowsBase", rowsBase.transform),
            ("progressButton", progressTab), ("statButton", statsTab), ("AchievementsButton", achievementsTab),
            ("mainMenu", startScreen), ("c_mainMenu", menu), ("profile", screen),
            ("totalProgress", Row(progress, "TotalProgress")), ("worldsComplete", Row(progress, "WorldsComplete")),
            ("totalUnlocks", Row(progress, "TotalUnlocks")),
        };
        // Yields the fields worldOneLocked to worldFourLocked, their Unlocked pairs, and w1Stats
        // to w4Stats.
        string[] worldNumbers = { "One", "Two", "Three", "Four" };
        for (int w = 1; w <= 4; w++)
        {
            var row = Kit.Go("World" + w, progress);
            // labels[k] binds to column k, so this order must match the field pairs below.
            string[] columns = { "Name", "Levels", "PurpleCoins", "Hats", "Percent", "Perfected" };
            var labels = columns.Select(c => Kit.Label(row, c)).ToArray();
            fields.Add(("w" + w + "Stats", row.Add<WorldStatRow>(("worldNameText", labels[0]), ("levelsCompleteText", labels[1]),
                ("purpleCoinsText", labels[2]), ("hatsText", labels[3]), ("percentCompleteText", labels[4]), ("perfectedText", labels[5]))));
            // The locked icon starts shown and the unlocked icon hidden.
            fields.Add(("world" + worldNumbers[w - 1] + "Locked", Icon(row, "Locked", "locked", true).gameObject));
            fields.Add(("world" + worldNumbers[w - 1] + "Unlocked", Icon(row, "Unlocked", "unlocked", false).gameObject));
        }
        fields.Add(("totalDistance", Row(stats, "Distance")));
        fields.Add(("totalJumps", Row(stats, "Jumps")));
        fields.Add(("totalSwitches", Row(stats, "Switches")));
        fields.Add(("totalDeaths", Row(stats, "Deaths")));
        fields.Add(("totalCoinsCollected", Row(stats, "CoinsCollected")));
        fields.Add(("totalCoinsSpent", Row(stats, "CoinsSpent")));
        fields.Add(("totalPurpleCoinsCollected", Row(stats, "PurpleCoinsCollected")));
        fields.Add(("totalLevelsCompletedWithoutDying", Row(stats, "Deathless")));

        // one row per achievement of AchievementDefinition, in its order; its name and goal are language ids
        var rows = new List<Achievement>();
        // Row i gets name id 40 + 2i and goal id one higher. Achievement1 uses 40 and 41,
        // Achievement15 uses 68 and 69, and the step of 2 keeps the pairs apart.
        for (int i = 0; i < 15; i++) rows.Add(AchievementRow(rowsBase, "Achievement" + (i + 1), 40 + 2 * i));
        fields.Add(("AchievementsRowList", rows));
        fields.Add(("AchievementsDummyButton", Kit.Go("AchievementsDummyButton", screen, false)));
        // The hidden detail row starts with the first achievement's ids.
        var explained = AchievementRow(screen, "AchievementExplained", 40);
        explained.gameObject.SetActive(false);
        // Field names are matched exactly as spelled, AchievementExlpained included.
        fields.Add(("AchievementExlpained", explained));
        fields.Add(("UpArrow", Kit.Go("UpArrow", screen)));
        fields.Add(("DownArrow", Kit.Go("DownArrow", screen)));

        var profileMenu = screen.Add<C_ProfileMenu>(fields.ToArray());
        progressTab.onClick.AddListener(profileMenu.OnProgressButton);
        statsTab.onClick.AddListener(profileMenu.OnStatsButton);
        achievementsTab.onClick.AddListener(profileMenu.OnAchievementsButton);
    }

    /// <summary>
    /// One achievement row: its name id as given, with description and progress both at id + 1. The
    /// completed, secret and selected backgrounds and the tick start hidden.
    /// </summary>
    static Achievement AchievementRow(GameObject parent, string name, int id)
    {
        var row = Kit.Go(name, parent);
        return row.Add<Achievement>(("Name", Kit.Label(row, "Name")),
            ("Progress", Kit.Label(row, "Progress")), ("Ach_name", id.ToString()), ("Ach_Desc", (id + 1).ToString()),
            ("Ach_progress", (id + 1).ToString()), ("Completedbackground", Kit.Go("CompletedBackground", row, false)),
            ("SecretBackground", Kit.Go("SecretBackground", row, false)), ("SelectedBackground", Kit.Go("SelectedBackground", row, false)),
            ("Tick", Icon(row, "Tick", "done", false).gameObject));
    }

    /// <summary>The music and effects sliders (0-10), the language button (its label names the current
    /// language through LocalisationRange) and the credits button.</summary>
    static (Slider, Slider, List<Button>) SettingsScreen(GameObject screen, GameObject startScreen, C_MainMenu menu)
    {
        Slider VolumeSlider(string name, int label)
        {
            Text(screen, name + "Label", label);
            var slider = Kit.Go(name, screen).AddComponent<Slider>();
            // With the slider's default minimum of 0, it runs 0 to 10.
            slider.maxValue = 10;
            return slider;
        }
        var music = VolumeSlider("MusicSlider", 17);
        var sfx = VolumeSlider("SoundEffectsSlider", 18);
        var language = MenuButton(screen, "LanguageButton", 19);
        var languageName = Kit.Label(language.gameObject, "Language");
        // Range(181, 15) gives the ids 181 to 195.
        languageName.gameObject.Add<LocalisationRange>(("ids", Enumerable.Range(181, 15).ToArray()));
        var credits = MenuButton(screen, "CreditsButton", 20);

        var settings = screen.Add<C_SettingsMenu>(("self", screen), ("MusicLevelSlider", music), ("SoundEffectsSlider", sfx),
            ("previousMenuBase", startScreen), ("mainMenu", startScreen), ("c_mainMenu", menu), ("Settings", screen));
        language.onClick.AddListener(settings.OnClickLanguageButton);
        credits.onClick.AddListener(settings.OnClickPlayCredits);
        // The navigator's settingsButtons order: language, then credits.
        return (music, sfx, new List<Button> { language, credits });
    }

    /// <summary>
    /// A label localised by the given language id.
    /// </summary>
    static TextMeshProUGUI Text(GameObject parent, string name, int id)
    {
        var text = Kit.Label(parent, name);
        text.gameObject.Add<Localisation>(("id", id));
        return text;
    }

    /// <summary>
    /// Overloads PlayScene's MenuButton; an int argument picks this one, which localises its label.
    /// </summary>
    static Button MenuButton(GameObject parent, string name, int id)
    {
        var button = Kit.Button(parent, name);
        Text(button.gameObject, "Text", id);
        return button;
    }

    /// <summary>
    /// An Image icon; a null label leaves it without a Label child.
    /// </summary>
    static Image Icon(GameObject parent, string name, string label, bool active)
    {
        var icon = Kit.Go(name, parent, active);
        if (label != null) Kit.Label(icon, "Label", label);
        return icon.AddComponent<Image>();
    }
}
