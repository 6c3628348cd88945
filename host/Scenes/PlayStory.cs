// Play, the story's parts: the characters, the tutorial's prompts (hidden) and the camera rig, and the
// outro video of 4-8; and the story's prefabs: the cutscene runner with its hint panels, the tutorial's
// steps (1-0), the boss of level 8 with its pooled missiles and laser. A level places its cutscene (a
// DialogueInstancer named after its Sequence), its tutorial and its boss as props in its file, so only a
// level that names them has them.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static partial class Scenes
{
    /// <summary>Adds the story's objects to the Play scene (its last step).</summary>
    static void PlayStory()
    {
        var pool = Kit.Go("CharacterPool");
        pool.Add<CharacterPool>(("charInfos", new[]
        {
            Character(pool, "Professor", new[] { "Prof_Talk" }, new string[0]),
            Character(pool, "Otis", new[] { "Otis_Idle", "Otis_Bark" }, new string[0]),
            Character(pool, "Sker", new[] { "Sker_Smug", "Sker_Laugh" }, new string[0]),
        }));

        var menus = GameObject.Find("C_InGameMenus");
        Kit.Set(menus.transform.Find("MenuScript").GetComponent<InGameMenu>(), "OutroVideo", Kit.Go("OutroVideo").AddComponent<VideoPlayer>());

        // TutorialManager shows each prompt by its path and hides it again.
        var prompts = Kit.Go("C_Tutorial", menus);
        Kit.Label(Kit.Go("C_Switch_1", prompts, false), "Text", "PRESS SWITCH TO CHANGE DIMENSION.");
        Kit.Label(Kit.Go("C_Switch_2", prompts, false), "Text", "WHITE BORDERED BLOCKS ARE SOLID IN THIS DIMENSION.");
        Kit.Label(Kit.Go("C_Switch_3", prompts, false), "Text", "DARK BORDERED BLOCKS ARE SOLID IN THE OTHER ONE.");
        Kit.Label(Kit.Go("C_Switch_4", prompts, false), "Text", "PRESS SWITCH NOW!");
        Kit.Label(Kit.Go("C_Spike_1", prompts, false), "Text", "SPIKES HURT. DON'T TOUCH THEM.");
        Kit.Label(Kit.Go("C_Spike_2", prompts, false), "Text", "PRESS JUMP TO LEAP OVER THEM!");
        Kit.Label(Kit.Go("C_PurpleCoin", prompts, false), "Text", "PURPLE COINS ARE RARE. FIND THEM ALL!");
        Kit.Label(Kit.Go("C_GoldCoin", prompts, false), "Text", "GOLD COINS BUY HATS IN THE SHOP.");
        // The camera sits on a rig that follows the pug; the tutorial pans the rig between its steps.
        var rig = Kit.Go("CameraRig");
        rig.AddComponent<CameraFollowPlayer>();
        Camera.main.transform.SetParent(rig.transform, false);
        Camera.main.transform.localPosition = Vector3.zero;
    }

    static CharacterInfo Character(GameObject pool, string name, string[] animations, string[] skins)
    {
        var body = Kit.Go(name, pool);
        return new CharacterInfo
        {
            transform = body.transform, renderer = body.AddComponent<CreatureRenderer>(), animations = animations,
            animationSkins = skins, localOffset = Vector3.zero, localScale = Vector3.one,
        };
    }

    /// <summary>The prefabs of the story: the dialogue runner, the cutscenes, the tutorial's steps,
    /// step triggers and pan targets, the boss and what it fires.</summary>
    static void RegisterStoryPrefabs()
    {
        Engine.RegisterPrefab("dialogue/DialogueRunner", DialogueRunnerPrefab);
        foreach (DialogueInstancer.Sequence sequence in Enum.GetValues(typeof(DialogueInstancer.Sequence)))
        {
            if (sequence == DialogueInstancer.Sequence.OTHER) continue;
            Engine.RegisterPrefab("prefabs/props/common/" + sequence, () =>
            {
                var cutscene = Kit.Go(sequence.ToString());
                cutscene.AddComponent<LevelProp>();
                cutscene.Add<DialogueInstancer>(("dialogueRunner", Resources.Load<GameObject>("dialogue/DialogueRunner")), ("dialogueSequence", sequence));
                return cutscene;
            });
        }
        // Level 1-0's own: the tutorial's steps and the state that its Skip reads.
        Engine.RegisterPrefab("prefabs/props/common/TutorialManager", () =>
        {
            var tutorial = Kit.Go("TutorialManager");
            tutorial.AddComponent<LevelProp>();
            tutorial.AddComponent<TutorialManager>();
            return tutorial;
        });
        Engine.RegisterPrefab("prefabs/props/common/TutorialStateManager", () =>
        {
            var state = Kit.Go("TutorialStateManager");
            state.AddComponent<LevelProp>();
            state.Add<TutorialStateManager>(("resetState", true), ("targetScene", "MainMenuScene"));
            return state;
        });
        foreach (var (name, step) in new[] { ("T_Switch_1", "OnSwitch"), ("T_Spike", "OnSpike"), ("T_Jump", "JustJump"), ("T_Purple_Coin", "OnPurpleCoin"), ("T_Gold_Coin", "OnGoldCoin") })
        {
            Engine.RegisterPrefab("prefabs/props/common/" + name, () =>
            {
                var trigger = Kit.Go(name);
                trigger.AddComponent<LevelProp>();
                var box = trigger.AddComponent<BoxCollider2D>();
                box.isTrigger = true;
                box.size = new Vector2(0.5f, 20);
                trigger.Add<TutorialStepTrigger>(("step", step));
                return trigger;
            });
        }
        foreach (var name in new[] { "SwitchTarget", "SwitchTarget_2", "SwitchTarget_3", "Spike" })
            Engine.RegisterPrefab("prefabs/props/common/" + name, () => Kit.Go(name).AddComponent<LevelProp>().gameObject);
        Engine.RegisterPrefab("prefabs/props/common/LevelCollectables", () =>
        {
            // The tutorial's coins, which its coin steps pan to: gold here, purple 14 further on.
            var coins = Kit.Go("LevelCollectables");
            coins.AddComponent<LevelProp>();
            GoldCoin().transform.SetParent(coins.transform, false);
            coins.transform.Find("Coin").name = "Coin_Gold";
            var purple = PurpleCoin().transform;
            purple.SetParent(coins.transform, false);
            purple.localPosition = new Vector3(14, 0, 0);
            coins.AddComponent<LevelCollectables>();
            return coins;
        });
        Engine.RegisterPrefab("prefabs/props/common/Boss", BossPrefab);
        Engine.RegisterPrefab("prefabs/boss/Missile", () =>
        {
            var missile = Kit.Go("Missile");
            missile.AddComponent<Missile>();
            Kit.Go("Body", missile).AddComponent<Animator>();
            Kit.Go("Smoke", missile).AddComponent<ParticleSystem>();
            return missile;
        });
        foreach (var name in new[] { "Lazor_Charge", "Lazor", "Lazor_End" })
            Engine.RegisterPrefab("prefabs/boss/" + name, () =>
            {
                var lazor = Kit.Go(name);
                var beam = Kit.Go("Beam", lazor);
                beam.AddComponent<Animator>();
                beam.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
                return lazor;
            });
    }

    /// <summary>Sker's ship over level 8: its path of waypoints (from the prop's x onwards), the
    /// missile slots, the laser, and the level's triggers, which the level loader hands over.</summary>
    static GameObject BossPrefab()
    {
        var boss = Kit.Go("Boss");
        boss.AddComponent<LevelProp>();
        var path = Kit.Go("Path", boss);
        var points = new Transform[4];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = Kit.Go("Waypoint_" + i, path).transform;
            points[i].localPosition = new Vector3(i * 20, i == 1 ? 3 : 2, 0);
        }
        var level = boss.Add<BossLevelController>(("wayPoints", points), ("triggers", new LevelTriggerObject[0]));
        var sker = Kit.Go("Sker", boss);
        var missiles = Kit.Go("Missiles", sker);
        var slots = new Transform[3];
        for (int i = 0; i < slots.Length; i++) slots[i] = Kit.Go("Missile_" + i, missiles).transform;
        var laser = Kit.Go("Laser", sker);
        sker.Add<BossCharacterController>(
            ("creature_renderer", Kit.Go("SkerShip", sker).AddComponent<CreatureRenderer>()),
            ("bossLevel", level), ("missileTransforms", slots), ("missileTransformParent", missiles.transform),
            ("laserTransform", laser.transform), ("laserCoverSprite", Kit.Go("LaserCover", laser).AddComponent<SpriteRenderer>()),
            ("shipMain", Kit.Go("ShipMain", sker)), ("scaleOut", true), ("laserController", sker.AddComponent<LaserController2D>()));
        return boss;
    }

    static GameObject DialogueRunnerPrefab()
    {
        var root = Kit.Go("DialogueRunner");
        var speakers = Kit.Go("SpeakerCanvas", root).AddComponent<Canvas>();
        var speakerA = Kit.Go("SpeakerA", speakers.gameObject).AddComponent<Image>();
        var speakerB = Kit.Go("SpeakerB", speakers.gameObject).AddComponent<Image>();
        var dialogue = Kit.Go("DialogueCanvas", root).AddComponent<Canvas>();
        var nameBackground = Kit.Go("SpeakerNameBackground", dialogue.gameObject).AddComponent<Image>();
        var speaker = Kit.Label(nameBackground.gameObject, "Speaker");
        var content = Kit.Label(dialogue.gameObject, "Content");
        var prompt = Kit.Go("ContinuePrompt", dialogue.gameObject, false);
        Kit.Label(prompt, "Text", "PRESS JUMP");
        var info = Kit.Go("ExtraInfoCanvas", root).AddComponent<Canvas>();
        var infoText = Kit.Label(info.gameObject, "Information");
        var infoImage = Kit.Go("InformationImage", info.gameObject).AddComponent<Image>();
        var overlay = Kit.Go("OverlayCanvas", root).AddComponent<Canvas>();
        var curtain = Kit.Go("Curtain", overlay.gameObject).AddComponent<Image>();
        var slots = Kit.Go("SpeakerSlots", root);

        var english = new DialogueLanguage { language = LocalisationManager.LANGUAGE.ENGLISH, inkJSONAsset = Resources.Load<TextAsset>("ink/story") };
        root.Add<DialogueRunner>(
            ("fallBackJSON", english.inkJSONAsset), ("dialogueLanguages", new[] { english }),
            ("speakerCanvas", speakers), ("dialogueCanvas", dialogue), ("extraInfoCanvas", info), ("overlayCanvas", overlay),
            ("dialogueSpeakerPrefab", speaker), ("dialogueContentPrefab", content), ("continuePrompt", prompt),
            ("speakerAContainer", speakerA), ("speakerBContainer", speakerB), ("SpeakerNameBackground", nameBackground),
            ("speakerColor", new System.Collections.Generic.List<Color> { Color.white, new Color(0.9f, 0.7f, 0.3f), new Color(0.6f, 0.3f, 0.8f), Color.red, Color.green }),
            ("speakerTransforms", new[] { Kit.Go("SlotA", slots).transform, Kit.Go("SlotB", slots).transform }),
            ("informationTextSpace", infoText), ("informationImageSpace", infoImage), ("curtain", curtain),
            ("tutorialData", new[]
            {
                Hint("bark", "BARK AT SKER!"),
            }),
            ("pugSprites", new Sprite[0]), ("professorSprites", new Sprite[0]), ("skerSprites", new Sprite[0]),
            ("hornburgSprites", new Sprite[0]), ("devSprites", new Sprite[0]));
        return root;
    }

    static TutorialData Hint(string code, string text) => new TutorialData
    {
        tagCode = code, informationText = text,
        XboxImage = new Sprite { name = code + "_Xbox" }, PlaystationImage = new Sprite { name = code + "_PlayStation" },
        SwitchImage = new Sprite { name = code + "_Switch" }, KeyboardImage = new Sprite { name = code + "_Keyboard" },
    };
}

/// <summary>The tutorial level's trigger boxes: the pug running in starts the step of the level's
/// TutorialManager, as the tutorial scene's trigger events did.</summary>
public class TutorialStepTrigger : MonoBehaviour
{
    public string step;

    void OnTriggerEnter2D(Collider2D other)
    {
        var tutorial = FindObjectOfType<TutorialManager>();
        if (other.CompareTag("Player") && tutorial != null) tutorial.SendMessage(step);
    }
}
