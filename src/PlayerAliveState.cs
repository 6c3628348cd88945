/*
 * Tracks whether the player is alive and handles death. Obstacle collisions, falling to
 * killYValue, and PlayerNotProgressing all reach killPlayer, which acts only after a spawn has
 * enabled death and while no death is in progress. A death hides the creature, stops the camera,
 * disables the collider, records distance from LevelStart in the level data and the active
 * profile, saves, and starts ShowGameOver. After 1.2 seconds, ShowGameOver resets the player and
 * shows the level-failed menu. Start adds listeners to the static events and OnDestroy removes
 * them; the spawn handler is tied to enable and disable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Com.LuisPedroFonseca.ProCamera2D;

public class PlayerAliveState : MonoBehaviour {

    /// <summary>
    /// Invoked when ShowGameOver finishes and when playerSpawned moves the state from UNSET to
    /// SPAWNED.
    /// </summary>
    public static UnityEvent player_alive_state_event = new UnityEvent();

    private Vector3 deathPosition;
    public Vector3 DeathPosition { get { return deathPosition; } }

    public static ALIVE_STATE player_alive_state;

    public GameObject hat;

    public GameObject creatureObject;

    /// <summary>
    /// alreadyDead blocks a second kill until ShowGameOver clears it; enableDeath stays false until
    /// the spawn event arrives.
    /// </summary>
    private bool alreadyDead = false;
    private bool enableDeath = false;
    public bool is_immune = false;
    /// <summary>
    /// True between the switch-begin and switch-end events; together with is_immune it spares the
    /// player in PlayerNotProgressing.
    /// </summary>
    private bool switchProtectIdle = false;

    public float killYValue = -10f;

    private ProgressBar PB;
    private InGameMenu IGM;



    void Start() {
        // DeathPosition reads (-999, 0, 0) until a death sets it.
        deathPosition = new Vector3(-999f, 0f, 0f);
        player_alive_state = ALIVE_STATE.ALIVE;
        Cursor.visible = false;

        Obstacle.player_collide_with_obstacle_event.AddListener(playerCollideWithSpike);

        // Each lookup is skipped when its object is absent, leaving PB or IGM null; later code
        // checks them before use.
        if (!PB && GameObject.Find("ProgressBar")) {
            PB = GameObject.Find("ProgressBar").GetComponent<ProgressBar>();
        }
        if (!IGM && GameObject.Find("C_InGameMenus")) {
            IGM = GameObject.Find("C_InGameMenus").GetComponentInChildren<InGameMenu>();
        }

        DimensionSwitch.dimension_switch_event.AddListener(OnSwitchBegin);
        DimensionSwitch.dimension_stopped_switch_event.AddListener(OnSwitchEnd);
    }

    /// <summary>
    /// Subscribes on each enable; OnDisable unsubscribes.
    /// </summary>
    void OnEnable() {
        LevelDataEventManager.OnPlayerSpawned += OnPlayerSpawned;
        // Re-enabling also shows the creature that killPlayer hid.
        creatureObject.SetActive(true);
    }

    void OnDisable() {
        LevelDataEventManager.OnPlayerSpawned -= OnPlayerSpawned;
    }

    void OnDestroy() {
        Obstacle.player_collide_with_obstacle_event.RemoveListener(playerCollideWithSpike);
        DimensionSwitch.dimension_switch_event.RemoveListener(OnSwitchBegin);
        DimensionSwitch.dimension_stopped_switch_event.RemoveListener(OnSwitchEnd);
    }

    private void OnPlayerSpawned() {
        enableDeath = true;
    }

    void killPlayer() {
        if (alreadyDead || !enableDeath) {
            return;
        }

        creatureObject.SetActive(false);

        alreadyDead = true;
        ProCamera2D.Instance.enabled = false;
        player_alive_state = ALIVE_STATE.DEAD;
        deathPosition = transform.position;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;

        GameObject start = GameObject.Find("LevelStart");
        // Straight-line distance: a player at (30, 4) with the start at (0, 0) gives about 30.27,
        // while the furthest-distance record below uses only the x gap of 30.
        float dist = Vector3.Distance(LevelSessionData.player.transform.position, start.transform.position);
        LevelManager.levelData.distanceTravelled = dist;

        // Level data numbers start at 1; subtracting 1 gives list indices, and a result below 0
        // skips the stats.
        int world = LevelManager.levelData.world - 1;
        int level = LevelManager.levelData.level - 1;
        LevelDataEventManager.PlayerFailed();
        // Stats are recorded only when a profile is active, its list has entries, the indices are
        // valid and the player died to the right of the start.
        if (PlayerProfile.activeProfile != null && PlayerProfile.activeProfile.FurthestDistancePerLevel.Count > 0 && world >= 0 && level >= 0 && LevelSessionData.player.transform.position.x > start.transform.position.x) {
            // A new furthest x distance sets LastDeathPoint to zero; otherwise LastDeathPoint
            // marks where this death happened.
            if (LevelSessionData.player.transform.position.x - start.transform.position.x > PlayerProfile.activeProfile.FurthestDistancePerLevel[world][level]) {
                PlayerProfile.activeProfile.FurthestDistancePerLevel[world][level] = LevelSessionData.player.transform.position.x - start.transform.position.x;
                if (PB) {
                    PB.LastDeathPoint = Vector3.zero;
                    PB.dist = dist;
                }
            } else if (PB) {
                PB.LastDeathPoint = LevelSessionData.player.transform.position;
                PB.dist = dist;
            }

            if (IGM) {
                IGM.distanceTraveled = dist;
            }

            if (PlayerProfile.activeProfile != null) {
                PlayerProfile.activeProfile.TotalDistance += (int)dist;
                PlayerProfile.activeProfile.TotalDeaths += 1;

                SaveLoad.SaveActivePlayerProfile();
            }

        }

        SaveLoad.SaveActivePlayerProfile();

        StartCoroutine(ShowGameOver());

    }

    IEnumerator ShowGameOver() {
        LevelManager.instance.PlayerDie();
        // alreadyDead stays true during this wait, so no new kill can start before the reset.
        yield return new WaitForSeconds(1.2f);
        alreadyDead = false;
        GameManager.instance.ResetPlayerPosition();

        InGameMenu menu = FindObjectOfType<InGameMenu>();
        if (null != menu) {
            menu.OnLevelFailed();
        }
        player_alive_state_event.Invoke();
    }

    void checkPlayerCollidesWithBlock() {
        if (is_immune) { return; };
        if (GameManager.instance.completedTriggered) { return; }

        killPlayer();
    }

    void playerCollideWithSpike() {
        if (is_immune) { return; }
        if (GameManager.instance.completedTriggered) { return; }

        killPlayer();
    }

    void playerCollideWithHazard() {
        if (is_immune) { return; }
        if (GameManager.instance.completedTriggered) { return; }

        killPlayer();
    }

    void playerSpawned() {
        if (player_alive_state.Equals(ALIVE_STATE.UNSET)) {
            alreadyDead = false;
            player_alive_state = ALIVE_STATE.SPAWNED;
            player_alive_state_event.Invoke();
        }
    }

    void checkPlayerFallDeath() {

        if (transform.position.y <= killYValue && !alreadyDead) {
            killPlayer();
        }
    }

    void checkPlayerObstacleCollide() {

    }

    void LateUpdate() {
        // The fall check is skipped once level completion has triggered and whenever the player is
        // not ALIVE.
        if (GameManager.instance != null && GameManager.instance.completedTriggered) { return; }
        if (player_alive_state.Equals(ALIVE_STATE.ALIVE)) {
            checkPlayerFallDeath();
        }
    }

    private void OnSwitchBegin() {
        switchProtectIdle = true;
    }

    private void OnSwitchEnd() {
        switchProtectIdle = false;
    }

    public void PlayerNotProgressing() {
        // Returns only when the player is both immune and mid-switch; immunity alone still kills
        // here, unlike the collision handlers.
        if (is_immune) {
            if (switchProtectIdle) {
                return;
            }
        }

        killPlayer();
    }
}
