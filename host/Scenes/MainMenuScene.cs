// MainMenuScene: the title (C_PressStartMenu: any key) and the main menu (C_MainMenu with its
// MainMenuNavigator), with the objects and fields that their scripts find or bind.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static partial class Scenes
{
    static void MainMenuScene()
    {
        Kit.MainCamera();
        Kit.Go("LocalisationManager").AddComponent<LocalisationManager>();
        var canvas = Kit.Go("Canvas");

        // the title
        var title = Kit.Go("C_PressStartScreen", canvas);
        var logo = Kit.Go("Logo", title).AddComponent<Animator>();
        var background = Kit.Go("Background", title).AddComponent<Animator>();
        var pressStart = Kit.Go("PressStart", title);
        Kit.Label(pressStart, "Text", "PRESS ANY KEY");

        // the main menu
        var mainScreen = Kit.Go("C_MainMenuScreen", canvas, false);
        var startScreenBase = Kit.Go("StartScreen", mainScreen);
        var buttons = Kit.Go("Buttons", startScreenBase);
        var play = Kit.Button(buttons, "PlayButton");
        Kit.Label(play.gameObject, "Text", "");
        var shop = Kit.Button(buttons, "ShopButton");
        Kit.Label(shop.gameObject, "Text").gameObject.AddComponent<Localisation>().id = 13;
        var profile = Kit.Button(buttons, "ProfileButton");
        Kit.Label(profile.gameObject, "Text").gameObject.AddComponent<Localisation>().id = 14;
        var settings = Kit.Button(buttons, "SettingsButton");
        Kit.Label(settings.gameObject, "Text").gameObject.AddComponent<Localisation>().id = 15;
        var exit = Kit.Button(buttons, "ExitButton");
        Kit.Label(exit.gameObject, "Text").gameObject.AddComponent<Localisation>().id = 16;
        var profileName = Kit.Label(startScreenBase, "ProfileName");
        var version = Kit.Label(startScreenBase, "Version");
        var back = Kit.Button(mainScreen, "BackButton", null, false);

        var levelSelect = Kit.Go("LevelSelect", mainScreen, false);
        var hatShop = Kit.Go("HatShop", mainScreen, false);
        var profileScreen = Kit.Go("Profile", mainScreen, false);
        var settingsScreen = Kit.Go("Settings", mainScreen, false);
        var achievements = Kit.Go("Achievements", mainScreen, false);
        var loader = Kit.Go("Loader", canvas, false);
        var worlds = Kit.Go("WORLDS");
        var introVideo = Kit.Go("IntroVideo").AddComponent<VideoPlayer>();
        var pug = Kit.Go("Pug", startScreenBase);
        pug.AddComponent<CreatureCanvasRenderer>();
        var pugAgent = pug.AddComponent<SwapPugMenuAgentCanvas>();

        var controlPanel = ControlPanel(canvas);

        var navigator = mainScreen.Add<MainMenuNavigator>(("startScreenButtons", new List<Button> { play, shop, profile, settings, exit }));
        var menu = mainScreen.Add<C_MainMenu>(
            ("self", mainScreen), ("startScreenBase", startScreenBase), ("levelSelectScreenBase", levelSelect),
            ("levelSelectScreen", levelSelect), ("hatShopScreen", hatShop), ("profileScreen", profileScreen),
            ("achievementsScreen", achievements), ("returnScreen", title), ("settingsScreen", settingsScreen),
            ("playButton", play.gameObject), ("ControlPannel", controlPanel), ("shopButton", shop.gameObject),
            ("optionsButton", settings.gameObject), ("ProfileButton", profile.gameObject), ("exitButton", exit.gameObject),
            ("pug", pug), ("backButton", back.gameObject), ("profileNameText", profileName), ("versionNumberText", version),
            ("introVideo", introVideo), ("canvas", canvas), ("pugAgent", pugAgent), ("loaderRoot", loader), ("navigator", navigator));
        play.onClick.AddListener(menu.OnStartGameButtonClicked);
        shop.onClick.AddListener(menu.OnShopButtonClicked);
        profile.onClick.AddListener(menu.OnProfileButtonClicked);
        settings.onClick.AddListener(menu.OnSettingsClicked);
        exit.onClick.AddListener(menu.OnExitButtonClicked);
        back.onClick.AddListener(menu.OnReturnToMainMenuClicked);

        title.Add<C_PressStartMenu>(("logoAnimator", logo), ("bgAnimator", background), ("playButton", pressStart),
            ("objectsToEnable", new[] { mainScreen }), ("objectsToDisable", new GameObject[0]));
    }

    /// <summary>"Control Panel ": one prompt set per controller kind, child 0 accept, child 1 back.</summary>
    static ControllerIconSwapper ControlPanel(GameObject canvas)
    {
        var panel = Kit.Go("Control Panel ", canvas);
        GameObject Set(string name)
        {
            var set = Kit.Go(name, panel, false);
            Kit.Label(Kit.Go("Accept", set), "Text", name + " accept");
            Kit.Label(Kit.Go("Back", set), "Text", name + " back");
            Kit.Label(Kit.Go("Tutorial", set), "Text", name + " tutorial");
            return set;
        }
        return panel.Add<ControllerIconSwapper>(("XboxController", Set("Xbox")), ("PlaystationController", Set("Playstation")),
            ("SwitchController", Set("Switch")), ("DefaultController", Set("Default")), ("KeyboardAndMouse", Set("KeyboardAndMouse")));
    }
}
