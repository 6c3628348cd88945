/*
 * Moves an end-of-level portal to the level's end point when a level loads, and resets its
 * animation and size when the level restarts. When the level is completed, it unlocks
 * achievements, runs the deathless check and starts a coroutine that pulls the player into the
 * portal and then shrinks the portal away. It listens to level events only while enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndPortal : MonoBehaviour {

	private Animator anim;
	private GameObject player;

    private void Awake() {
		anim = GetComponent<Animator>();
    }
    private void OnEnable() {
        LevelDataEventManager.OnRuntimeLevelLoaded += OnRuntimeLevelLoaded;
        LevelDataEventManager.OnRuntimeLevelCompleted += OnRuntimeLevelCompleted;
        LevelDataEventManager.OnRuntimeLevelRestarted += OnRuntimeLevelRestarted;
    }
    private void OnDisable() {
        LevelDataEventManager.OnRuntimeLevelLoaded -= OnRuntimeLevelLoaded;
        LevelDataEventManager.OnRuntimeLevelCompleted -= OnRuntimeLevelCompleted;
        LevelDataEventManager.OnRuntimeLevelRestarted -= OnRuntimeLevelRestarted;
    }

    private void OnRuntimeLevelCompleted()
    {
        // The first check unlocks BeatSker on level 8 of any world; the second also requires world
        // 4.
        if (LevelManager.levelData.level == 8)
        {
            AchievementManager.Instance.UnlockAchievementAsync(AchievementDefinition.BeatSker, true);
        }

        if (LevelManager.levelData.level == 8 && LevelManager.levelData.world == 4)
        {
            AchievementManager.Instance.UnlockAchievementAsync(AchievementDefinition.TurnSker, true);
        }

        player = GameObject.Find("Player");

        // The hat achievement unlocks only when the player's equipped hat has a non-empty name.
        if (!string.IsNullOrEmpty(player.GetComponent<PlayerAliveState>().hat.GetComponent<EquipableHat>().hat_name))
        {
            AchievementManager.Instance.UnlockAchievementAsync(AchievementDefinition.WearHatInGame, true);
        }

        GameManager.instance.CheckIfCompletedDeathless();

        StartCoroutine(ClosePortal());
    }

    private void OnRuntimeLevelLoaded(int world, int level, LevelSceneData sceneData)
    {
        // Offset one unit up and half a unit right: a LevelEnd at (10,0,0) puts the portal at
        // (10.5,1,0).
        transform.position = GameObject.Find("LevelEnd").transform.position + Vector3.up + (Vector3.right / 2);
    }
    public void OnRuntimeLevelRestarted(int world, int level, LevelSceneData sceneData)
    {
        anim.SetTrigger("IdlePortal");
        // Restores the size of 2, because ClosePortal shrinks the scale to zero.
        transform.localScale = new Vector3(2, 2, 2);
    }
    IEnumerator ClosePortal()
    {
        yield return new WaitForSeconds(0.1f);

        anim.SetTrigger("ClosePortal");

        player = GameObject.FindGameObjectWithTag("Player");

        SoundManager.PlaySound("SFX_Jump");

        // The player moves at 8 units per second, so a gap of 4 units takes about 0.5 s.
        // MoveTowards lands exactly on the target, which ends the loop.
        while (player.transform.position != transform.position)
        {
            player.transform.position = Vector3.MoveTowards(player.transform.position, transform.position, 8 * Time.deltaTime);
			yield return null;
        }

		player.SetActive(false);

        SoundManager.PlaySound("SFX_Portal_Out");

        // Each axis shrinks at 7.5 per second, so going from 2 to 0 takes about 0.27 s.
        while (transform.localScale != Vector3.zero) {
            transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.zero, 7.5f * Time.deltaTime);
			yield return null;
        }
    }
}
