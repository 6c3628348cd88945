// The prefabs that Resources.Load finds for the Play scene: the level start and end, the props that level
// files name under prefabs/props/ (coins, the checkpoint flag, power-ups, a falling rock), and the pug's
// effects (switch animation, shield bubble, balloons, jump dust), the progress bar's checkpoint marker
// and the story's prefabs (PlayStory.cs).
using UnityEngine;
using UnityEngine.Playables;

public static partial class Scenes
{
    static partial void RegisterPrefabs()
    {
        Engine.RegisterPrefab("prefabs/game/LevelStart", () => LevelMarker("LevelStart", OBJECT_TYPE.START));
        Engine.RegisterPrefab("prefabs/game/LevelEnd", () => LevelMarker("LevelEnd", OBJECT_TYPE.END));

        Engine.RegisterPrefab("prefabs/props/common/Coin", GoldCoin);
        Engine.RegisterPrefab("prefabs/props/common/Coin_Purple", PurpleCoin);
        Engine.RegisterPrefab("prefabs/props/common/Checkpoint", Checkpoint);
        Engine.RegisterPrefab("prefabs/props/common/Falling_Rock", FallingRock);
        foreach (PowerUpType type in System.Enum.GetValues(typeof(PowerUpType)))
        {
            PowerUpType t = type;
            Engine.RegisterPrefab("prefabs/props/common/PowerUp_" + t, () => PowerUpPickup(t));
        }

        Engine.RegisterPrefab("prefabs/player/SwitchAnimation", () =>
        {
            var go = Kit.Go("SwitchAnimation");
            go.tag = "player_switch_anim";
            go.AddComponent<PlayableDirector>();
            return go;
        });
        Engine.RegisterPrefab("prefabs/player/BubbleShield", () =>
        {
            var go = Kit.Go("BubbleShield");
            go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("sprites/player/bubble_shield");
            return go.AddComponent<BubbleShield>().gameObject;
        });
        Engine.RegisterPrefab("prefabs/player/Balloons", () => Kit.Go("Balloons").AddComponent<Balloons>().gameObject);
        Engine.RegisterPrefab("prefabs/player/JumpDust", () => Kit.Go("JumpDust").AddComponent<ParticleSystem>().gameObject);
        // the marker's flag is a text, so `show` lists the markers on a bar
        Engine.RegisterPrefab("prefabs/ui/CheckpointMarker", () => Kit.Label(Kit.Go("CheckpointMarker"), "Flag", "|").transform.parent.gameObject);
        RegisterStoryPrefabs();
    }

    static GameObject LevelMarker(string name, OBJECT_TYPE type)
    {
        var go = Kit.Go(name);
        go.Add<LevelProp>(("objectType", type));
        return go;
    }

    /// <summary>A coin prop: tagged Coin, a trigger, and a spinning sprite.</summary>
    static GameObject CoinProp(string name)
    {
        var coin = Kit.Go(name);
        coin.tag = "Coin";
        coin.AddComponent<LevelProp>();
        coin.AddComponent<CircleCollider2D>().isTrigger = true;
        var sprite = Kit.Go("Sprite", coin);
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<SpinningCoin>();
        return coin;
    }

    static GameObject GoldCoin()
    {
        var coin = CoinProp("Coin");
        coin.AddComponent<Coin>();
        return coin;
    }

    static GameObject PurpleCoin()
    {
        var coin = CoinProp("Coin_Purple");
        var attract = Kit.Go("AttractParticle", coin);
        attract.AddComponent<ParticleSystem>();
        var collect = Kit.Go("CollectParticle", coin, false);
        collect.AddComponent<ParticleSystem>();
        coin.Add<SpecialCoin>(("attractParticle", attract), ("collectParticle", collect));
        return coin;
    }

    /// <summary>The checkpoint flag: a tall trigger, the flag's creature and its burst of particles.</summary>
    static GameObject Checkpoint()
    {
        var flag = Kit.Go("Checkpoint");
        flag.AddComponent<LevelProp>();
        var trigger = flag.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        trigger.size = new Vector2(1, 4);
        var creature = Kit.Go("Flag", flag).AddComponent<CreatureRenderer>();
        var particle = Kit.Go("Particle", flag, false);
        particle.AddComponent<ParticleSystem>();
        flag.Add<LevelCheckpoint>(("cr", creature), ("particle", particle));
        return flag;
    }

    /// <summary>A rock that drops onto the floor ahead; its spiked shell kills. GameManager respawns it on a retry.</summary>
    static GameObject FallingRock()
    {
        var rock = Kit.Go("Falling_Rock");
        rock.tag = "Falling";
        rock.layer = LayerMask.NameToLayer("Obstacle");
        rock.AddComponent<LevelProp>();
        rock.AddComponent<Rigidbody2D>();
        rock.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        var shell = Kit.Go("Spikes", rock);
        shell.tag = "Spike";
        var trigger = shell.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        trigger.size = new Vector2(1f, 1f);
        shell.AddComponent<Obstacle>();
        return rock;
    }

    static GameObject PowerUpPickup(PowerUpType type)
    {
        var pickup = Kit.Go("PowerUp_" + type);
        pickup.tag = "PowerUp";
        pickup.AddComponent<LevelProp>();
        pickup.AddComponent<CircleCollider2D>().radius = 0.4f;
        pickup.GetComponent<CircleCollider2D>().isTrigger = true;
        pickup.AddComponent<SpriteRenderer>();
        pickup.Add<PowerUp>(("powerUpType", type));
        return pickup;
    }
}
