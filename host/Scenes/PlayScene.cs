// Play: the level scene. RuntimeLevelLoader fills it from the current level's file; the scene holds the
// level manager, the pug, the camera, the end portal, the coin manager and the in-game menus with the
// objects, names, tags, layers and fields that their scripts find or bind.
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the level scene; RuntimeLevelLoader fills in the level itself.
    /// </summary>
    static void Play()
    {
        var camera = Kit.MainCamera();
        // An orthographic size of 5 is half the view height, so 10 units of level show top to
        // bottom.
        camera.orthographicSize = 5;
        camera.gameObject.AddComponent<ProCamera2D>();
        camera.gameObject.AddComponent<ProCamera2DForwardFocus>();
        var blur = camera.gameObject.AddComponent<MobileBlur>();
        // The blur starts off; the pause and game over menus get it as mobileBlur.
        blur.enabled = false;
        var events = Kit.Go("EventSystem");
        events.AddComponent<EventSystem>();
        events.AddComponent<ExtendedStandaloneInputModule>();
        Kit.Go("SceneLoader").AddComponent<bl_SceneLoader>();
        Kit.Go("LocalisationManager").AddComponent<LocalisationManager>();

        var levelManager = Kit.Go("LEVEL_MANAGER");
        levelManager.AddComponent<GameManager>();
        // The tutorial finds the switch by the name DimensionSwitcher.
        Kit.Go("DimensionSwitcher", levelManager).AddComponent<DimensionSwitch>();
        levelManager.AddComponent<LevelManager>();
        levelManager.AddComponent<RuntimeLevelLoader>();
        levelManager.AddComponent<InputStates>();
        Kit.Go("Obstacles");
        // The spawn portal starts at zero scale, so it does not show.
        Kit.Go("SpawnPortal").transform.localScale = Vector3.zero;
        var portal = Kit.Go("EndPortal");
        portal.AddComponent<Animator>();
        portal.AddComponent<EndPortal>();
        portal.transform.localScale = new Vector3(2, 2, 2);
        var coinManager = Kit.Go("CoinManager").AddComponent<CoinManager>();

        // The menus are built before the pug, which is passed them.
        var menus = InGameMenus(blur, coinManager);
        PlayPug(menus);
        PlayStory();
    }

    /// <summary>The pug: tagged and named Player on the Player layer, with its body, collider and scripts.</summary>
    static GameObject PlayPug(GameObject menus)
    {
        var pug = Kit.Go("Player");
        pug.tag = "Player";
        // The project needs a layer named Player. NameToLayer returns -1 otherwise, and Unity
        // rejects a layer outside 0 to 31.
        pug.layer = LayerMask.NameToLayer("Player");
        var body = pug.AddComponent<Rigidbody2D>();
        body.gravityScale = 2.5f;
        // Frozen rotation keeps collisions from tipping the box over.
        body.freezeRotation = true;
        pug.AddComponent<BoxCollider2D>().size = new Vector2(1.1f, 1.08f);

        var ground = Kit.Go("GroundCheck", pug);
        // -0.54 is half the collider's height of 1.08, which puts the ground check on the
        // collider's bottom edge.
        ground.transform.localPosition = new Vector3(0, -0.54f, 0);
        var cameraTrack = Kit.Go("CameraTrack", pug);
        var creature = Kit.Go("Pug", pug);
        creature.AddComponent<CreatureRenderer>();
        var hat = Kit.Go("Hat", creature);
        var hatRenderer = hat.AddComponent<SpriteRenderer>();
        hat.AddComponent<EquipableHat>();
        // The dust starts inactive.
        var dust = Kit.Go("Dust", pug, false);
        dust.AddComponent<ParticleSystem>();

        // Resources.Load returns null for a missing path, and GetComponent on that throws. These
        // prefabs must therefore sit under a Resources folder at these paths.
        var powerUps = pug.Add<PowerUpManager>(
            ("defaultBubbleShield", Resources.Load<GameObject>("prefabs/player/BubbleShield").GetComponent<BubbleShield>()),
            ("defaultBalloons", Resources.Load<GameObject>("prefabs/player/Balloons").GetComponent<Balloons>()));
        // The animation and dust scripts take the movement script, and it takes them back. So it
        // is added bare, and its fields are set once they exist.
        var movement = pug.AddComponent<MovementController>();
        var anim = creature.Add<PugAnimationController>(("moveComponent", movement), ("hat", hatRenderer));
        var dustController = pug.Add<DustParticleController>(("movementController", movement), ("dustParticle", dust),
            ("jumpDustParticle", Resources.Load<GameObject>("prefabs/player/JumpDust")), ("powerUpManager", powerUps));
        Kit.Set(movement, "groundPosition", ground.transform);
        Kit.Set(movement, "cameraTrack", cameraTrack.transform);
        Kit.Set(movement, "groundBoxExtents", new Vector2(1.0f, 0.1f));
        // GetMask returns an int; the cast matches the LayerMask field.
        Kit.Set(movement, "groundLayers", (LayerMask)LayerMask.GetMask("Floor"));
        Kit.Set(movement, "jumpForce", 11f);
        Kit.Set(movement, "anim", anim);
        Kit.Set(movement, "powerUps", powerUps);
        Kit.Set(movement, "particleController", dustController);
        pug.Add<PlayerAliveState>(("hat", hat), ("creatureObject", creature), ("killYValue", -10f));
        pug.Add<PlayerDimensionSwitch>(("switch_animation", Resources.Load<GameObject>("prefabs/player/SwitchAnimation")), ("powerUpMngr", powerUps));
        return pug;
    }

    /// <summary>
    /// C_InGameMenus: MenuScript (InGameMenu and its navigator), the HUD under C_InGameMenuUI, and the
    /// pause, complete, game over and settings screens, each a base whose first child holds the menu
    /// script (they find MenuScript two levels up) next to its Buttons.
    /// </summary>
    static GameObject InGameMenus(MobileBlur blur, CoinManager coinManager)
    {
        var menus = Kit.Go("C_InGameMenus");
        // InGameMenu and its navigator go on this object once all four bases exist.
        var menuScript = Kit.Go("MenuScript", menus);

        var ui = Kit.Go("C_InGameMenuUI", menus);
        // The HUD has its own object named MenuScript, which holds InGameMenuUI.
        Kit.Go("MenuScript", ui).AddComponent<InGameMenuUI>();
        var progressBar = HudProgressBar(ui);
        CoinHud(ui, coinManager);

        // pause
        var pauseBase = Kit.Go("C_PauseMenu", menus, false);
        var pauseTitle = Kit.Label(pauseBase, "LevelTitle");
        var pauseButtons = Kit.Go("Buttons", pauseBase);
        var resume = MenuButton(pauseButtons, "ResumeButton", "RESUME");
        var retry = MenuButton(pauseButtons, "RetryButton", "RETRY");
        var retryCheckpoint = MenuButton(pauseButtons, "RetryCheckpointButton", "RETRY FROM CHECKPOINT");
        var settings = MenuButton(pauseButtons, "SettingsButton", "SETTINGS");
        var exit = MenuButton(pauseButtons, "ExitButton", "EXIT");
        // C_PauseMenu is given the HUD bar as progressBar, not this snapshot.
        SnapshotBar(pauseBase, "ProgressSnapshot");

        // settings
        var settingsBase = Kit.Go("Settings", menus, false);
        var music = SettingsSlider(settingsBase, "MusicSlider");
        var sfx = SettingsSlider(settingsBase, "SoundEffectsSlider");
        var settingsExit = MenuButton(settingsBase, "BackButton", "BACK");
        // previousMenuBase is the pause screen, so leaving settings returns to pause.
        var settingsMenu = settingsBase.Add<C_SettingsMenu>(("self", settingsBase), ("MusicLevelSlider", music), ("SoundEffectsSlider", sfx),
            ("previousMenuBase", pauseBase), ("Settings", settingsBase));
        settingsExit.onClick.AddListener(settingsMenu.OnReturnClicked);

        // level complete
        var completeBase = Kit.Go("C_GameCompleteMenu", menus, false);
        var completeTitle = Kit.Label(completeBase, "LevelTitle");
        // Starts hidden; C_GameCompleteMenu gets it as perfectedTitle.
        var perfect = Kit.Label(completeBase, "PerfectRun", "PERFECT RUN!", false);
        var completeButtons = Kit.Go("Buttons", completeBase);
        var next = MenuButton(completeButtons, "NextLevelButton", "NEXT LEVEL");
        var completeRetry = MenuButton(completeButtons, "RetryButton", "RETRY");
        var completeExit = MenuButton(completeButtons, "ExitButton", "EXIT");

        // game over
        var failedBase = Kit.Go("C_GameOverMenu", menus, false);
        var failedTitle = Kit.Label(failedBase, "LevelTitle");
        var distance = Kit.Label(failedBase, "DistanceText");
        var failedButtons = Kit.Go("Buttons", failedBase);
        var failedRetry = MenuButton(failedButtons, "RetryButton", "RETRY");
        var failedCheckpoint = MenuButton(failedButtons, "RetryCheckpointButton", "RETRY FROM CHECKPOINT");
        var failedExit = MenuButton(failedButtons, "ExitButton", "EXIT");
        var failedBar = SnapshotBar(failedBase, "ProgressSnapshot");

        // Made after the four bases, which it takes.
        var inGameMenu = menuScript.Add<InGameMenu>(("pauseMenuBase", pauseBase), ("completeMenuBase", completeBase),
            ("failedMenuBase", failedBase), ("settingsMenuBase", settingsBase), ("settingsMusicSlider", music),
            ("settingsSfxSlider", sfx), ("settingsExitButton", settingsExit), ("settingsButton", settings));
        menuScript.AddComponent<InGameMenuNavigator>();

        // Each screen's script lives on its own child of the base, with self pointing back at the
        // base.
        var pause = Kit.Go("PauseMenu", pauseBase).Add<C_PauseMenu>(("self", pauseBase), ("settingsMenu", settingsBase),
            ("previousMenu", ui), ("levelNameTitle", pauseTitle.gameObject), ("progressBar", progressBar), ("mobileBlur", blur));
        resume.onClick.AddListener(pause.OnClickClose);
        retry.onClick.AddListener(pause.OnClickRety);
        retryCheckpoint.onClick.AddListener(pause.OnClickRetryFromCheckpoint);
        // The settings button goes through InGameMenu, not the pause menu.
        settings.onClick.AddListener(inGameMenu.OnClickSettings);
        exit.onClick.AddListener(pause.OnExitButtonClicked);

        // For the complete and game over screens, previousMenuBase is the HUD.
        var complete = Kit.Go("CompleteMenu", completeBase).Add<C_GameCompleteMenu>(("self", completeBase), ("previousMenuBase", ui),
            ("nextLevelButton", next.gameObject), ("levelNameTitle", completeTitle.gameObject), ("perfectedTitle", perfect.gameObject));
        next.onClick.AddListener(complete.OnNextLevel);
        completeRetry.onClick.AddListener(complete.OnRetryClicked);
        completeExit.onClick.AddListener(complete.OnExitButtonClicked);

        var failed = Kit.Go("GameOverMenu", failedBase).Add<C_GameOverMenu>(("self", failedBase), ("previousMenuBase", ui),
            ("retryButton", failedRetry.gameObject), ("levelNameTitle", failedTitle.gameObject), ("progressBar", failedBar),
            ("DistanceText", distance), ("mobileBlur", blur));
        failedRetry.onClick.AddListener(failed.OnRetryClicked);
        failedCheckpoint.onClick.AddListener(failed.OnRetryCheckpointClicked);
        failedExit.onClick.AddListener(failed.OnExitButtonClicked);
        return menus;
    }

    /// <summary>A menu button with the "Text" and "TextSelected" labels that the navigator swaps.</summary>
    static Button MenuButton(GameObject parent, string name, string label)
    {
        var button = Kit.Button(parent, name);
        Kit.Label(button.gameObject, "Text", label);
        // The selected label frames the text; for example, "RESUME" becomes "> RESUME <".
        Kit.Label(button.gameObject, "TextSelected", "> " + label + " <", false);
        return button;
    }

    /// <summary>
    /// A 0 to 10 volume slider with SliderSelectState.
    /// </summary>
    static Slider SettingsSlider(GameObject parent, string name)
    {
        var slider = Kit.Go(name, parent).AddComponent<Slider>();
        slider.maxValue = 10;
        slider.gameObject.AddComponent<SliderSelectState>();
        return slider;
    }

    /// <summary>
    /// The HUD progress bar: the scripts find "Slider", "BarFill" and "FPBarFill" by name; child 0
    /// holds the checkpoint markers.
    /// </summary>
    static ProgressBar HudProgressBar(GameObject ui)
    {
        var bar = Kit.Go("ProgressBar", ui);
        // Created first so that it is child 0, where the checkpoint markers are looked for.
        Kit.Go("Markers", bar);
        var slider = Kit.Go("Slider", bar).AddComponent<Slider>();
        Kit.Go("BarFill", slider.gameObject).AddComponent<Image>();
        var furthest = Kit.Go("FurthestMarker", bar).AddComponent<Slider>();
        Kit.Go("FPBarFill", furthest.gameObject).AddComponent<Image>();
        return bar.Add<ProgressBar>(("slider", slider), ("FurthestMarker", furthest), ("lightColor", Color.white),
            ("darkColor", Color.black), ("FarthestDistanceColor", Color.red),
            ("CheckpointBase", Resources.Load<GameObject>("prefabs/ui/CheckpointMarker")));
    }

    /// <summary>The progress snapshot of the pause and game over screens.</summary>
    static GameObject SnapshotBar(GameObject parent, string name)
    {
        var bar = Kit.Go(name, parent);
        // Created first so that the markers are child 0, as in the HUD bar.
        Kit.Go("Markers", bar);
        var slider = Kit.Go("SnapshotSlider", bar).AddComponent<Slider>();
        var fill = Kit.Go("SnapshotFill", slider.gameObject).AddComponent<Image>();
        var furthest = Kit.Go("SnapshotFurthest", bar).AddComponent<Slider>();
        var fpFill = Kit.Go("SnapshotFurthestFill", furthest.gameObject).AddComponent<Image>();
        bar.Add<PauseProgressBar>(("mainSlider", slider), ("furthestMarkerSlider", furthest), ("barFillImage", fill),
            ("fpFillImage", fpFill), ("lightColour", Color.white), ("darkColour", Color.black), ("furthestDistanceColour", Color.red),
            ("checkpointPrefab", Resources.Load<GameObject>("prefabs/ui/CheckpointMarker")));
        return bar;
    }

    /// <summary>The coin HUD: gold and purple "n / total" counters and a purple icon per coin (hidden or collected).</summary>
    static void CoinHud(GameObject ui, CoinManager coinManager)
    {
        var coinUI = Kit.Go("CoinUI", ui);
        Kit.Go("GoldIcon", coinUI).AddComponent<Image>();
        var gold = Kit.Label(coinUI, "GoldCoins", "0");
        var purple = Kit.Label(coinUI, "PurpleCoins", "0 / 0");
        var icons = new List<GameObject>();
        var hidden = new List<GameObject>();
        var collected = new List<GameObject>();
        // Three purple coin icons. hidden[i] and collected[i] belong to icons[i]: "o" starts shown
        // and "*" starts hidden.
        for (int i = 0; i < 3; i++)
        {
            var icon = Kit.Go("PurpleIcon" + i, coinUI);
            icons.Add(icon);
            hidden.Add(Kit.Label(icon, "Hidden", "o").gameObject);
            collected.Add(Kit.Label(icon, "Collected", "*", false).gameObject);
        }
        // coinTexts order is gold, then purple.
        coinUI.Add<InGameCoinUI>(("coinManager", coinManager), ("coinUI", coinUI), ("coinTexts", new TextMeshProUGUI[] { gold, purple }),
            ("purpleCoinIcons", icons.ToArray()), ("hiddenPurpleCoinIcons", hidden.ToArray()), ("collectedPurpleCoinIcons", collected.ToArray()));
    }
}
