// The scenes of the build, in build order, and the prefabs that Resources.Load finds. Each scene holds
// only the objects, names, tags and fields that its scripts find or bind (Unity's scene files are not
// written).
using UnityEngine;
using UnityEngine.Video;

public static partial class Scenes
{
    public const string First = "Splash";

    public static void RegisterAll()
    {
        Engine.RegisterScene("Splash", Splash);
        Engine.RegisterScene("AutoSavePrompt", AutoSavePrompt);
        Engine.RegisterScene("MainMenuScene", MainMenuScene);
        Engine.RegisterScene("Play", Play);
        Engine.RegisterScene("Credits", Credits);
        RegisterPrefabs();
    }

    static partial void RegisterPrefabs();

    /// <summary>The splash video; the next scene loads behind it and starts when it ends.</summary>
    static void Splash()
    {
        Kit.MainCamera();
        Object.DontDestroyOnLoad(Kit.Go("MasterAudio").AddComponent<DarkTonic.MasterAudio.MasterAudio>());
        var video = Kit.Go("SplashVideo").AddComponent<VideoPlayer>();
        Kit.Go("SplashScreen").Add<SplashScreen>(("nextLevelToLoad", 1), ("theelvoTiaIntroVideo", video));
    }

    /// <summary>The autosave notice: makes sure a profile exists, spins the logo, then the main menu.</summary>
    static void AutoSavePrompt()
    {
        Kit.MainCamera();
        var canvas = Kit.Go("Canvas");
        var logo = Kit.Go("Logo", canvas);
        Kit.Label(canvas, "AutoSaveText", "");
        Kit.Go("AutoSavePromptScreen").Add<C_AutoSavePromptScreen>(("Logo", logo), ("objectsToEnable", new GameObject[0]), ("objectsToDisable", new GameObject[0]));
    }
}
