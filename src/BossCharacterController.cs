using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Places the boss minChaseDistance ahead of its target, clamped to the waypoint path with height
/// taken from it, and fires level triggers as it passes them.
/// </summary>
public class BossCharacterController : MonoBehaviour
{
    /// <summary>
    ///     When picking a spot to place our boss we make sure it's at least this far away from our target
    /// </summary>
    public float minChaseDistance = 3f;

    /// <summary>
    ///     The rate in which we scale out the boss when on dimension switch
    /// </summary>
    public float scaleSpeed = 5f;

    public static BossCharacterController currentBoss;

    /// <summary>
    ///     Manages animation state for our boss
    /// </summary>
    public CreatureRenderer creature_renderer;

    /// <summary>
    ///     Transform we are tracking
    /// </summary>
    public Transform trackTarget;

    /// <summary>
    ///     Manages waypoints and triggers for this level
    /// </summary>
    public BossLevelController bossLevel;

    /// <summary>
    ///     Set by the level triggers when the boss comes in and goes out
    /// </summary>
    public bool bossIn;

    /// <summary>
    ///     Transforms of our missiles we fire on other dimension switch
    /// </summary>
    public Transform[] missileTransforms;

    /// <summary>
    ///     Parent object so we can zero out and still spawn missile
    /// </summary>
    public Transform missileTransformParent;

    /// <summary>
    ///     Where we spawn the main lazor
    /// </summary>
    public Transform laserTransform;

    /// <summary>
    ///     For transparent materials we may need to overlay a sprite
    /// </summary>
    public SpriteRenderer laserCoverSprite;

    /// <summary>
    ///     For turning off and on our boss renderer
    /// </summary>
    public GameObject shipMain;

    /// <summary>
    ///     True if we should scale instead of disable the gameObject
    /// </summary>
    public bool scaleOut;

    /// <summary>
    ///     Controls high level laser state
    /// </summary>
    public LaserController2D laserController;

    Transform t;

    /// <summary>
    ///     The amount of missles fired.
    /// </summary>
    int missileCount = 3;

    bool reachedEnd;

    GameObject lazorPrefab;
    GameObject lazorPrefabEnd;

    Coroutine laserCoroutine;
    Coroutine scaleCoroutine;

    float fireAnimatorSpeed;
    float endAnimatorSpeed;

    void OnEnable()
    {
        LevelDataEventManager.OnRuntimeLevelLoaded += OnRuntimeLevelLoaded;
        LevelDataEventManager.OnRuntimeLevelRestarted += OnRuntimeLevelRestarted;

        DimensionSwitch.dimension_switch_event.AddListener(OnSwitchBegin);
        DimensionSwitch.dimension_stopped_switch_event.AddListener(OnSwitchExit);

        if (lazorPrefab)
        {
            EnableAnimation(lazorPrefab);
        }

        if (lazorPrefabEnd)
        {
            EnableAnimation(lazorPrefabEnd);
        }
    }

    void OnDisable()
    {
        LevelDataEventManager.OnRuntimeLevelLoaded -= OnRuntimeLevelLoaded;
        LevelDataEventManager.OnRuntimeLevelRestarted -= OnRuntimeLevelRestarted;

        DimensionSwitch.dimension_switch_event.RemoveListener(OnSwitchBegin);
        DimensionSwitch.dimension_stopped_switch_event.RemoveListener(OnSwitchExit);
    }

    /// <summary>
    ///     Ready to go
    /// </summary>
    void Awake()
    {
        t = transform;
        // Level triggers reach the boss through this static, so the most recently awakened boss
        // receives them.
        currentBoss = this;
        // ResetBoss needs laserController, laserCoverSprite, bossLevel and the renderers assigned
        // before Awake runs.
        ResetBoss();
    }

    void DisableAnimation(GameObject laserGameObject)
    {
        laserGameObject.transform.GetComponentInChildren<Animator>().speed = 0f;
    }

    void EnableAnimation(GameObject laserGameObject)
    {
        laserGameObject.transform.GetComponentInChildren<Animator>().speed = 1f;
    }

    /// <summary>
    /// Freezes any live laser animation during a dimension switch; OnSwitchExit resumes it.
    /// </summary>
    void OnSwitchBegin()
    {
        if (lazorPrefab)
        {
            DisableAnimation(lazorPrefab);
        }
        if (lazorPrefabEnd)
        {
            DisableAnimation(lazorPrefabEnd);
        }
    }

    void OnSwitchExit()
    {
        if (lazorPrefab)
        {
            EnableAnimation(lazorPrefab);
        }
        if (lazorPrefabEnd)
        {
            EnableAnimation(lazorPrefabEnd);
        }
    }

    /// <summary>
    ///     Gets the boss ready for action
    /// </summary>
    void ResetBoss()
    {
        laserController.OnStopLaser();

        SetBossVisibility(true);

        if (laserCoroutine != null)
        {
            StopCoroutine(laserCoroutine);
            laserCoroutine = null;
        }
        
        // Pooled laser objects still held by a stopped sequence are returned; the references are
        // cleared below, once their animation is running again.
        if (lazorPrefab != null || lazorPrefabEnd != null)
        {
            PoolingManager.ReturnToPool(lazorPrefab);
            PoolingManager.ReturnToPool(lazorPrefabEnd);
        }

        laserCoverSprite.enabled = true;

        if (scaleCoroutine != null)
        {
            StopCoroutine(scaleCoroutine);
            scaleCoroutine = null;
        }

        bossLevel.ResetController();

        reachedEnd = false;
        bossIn = false;

        // With no waypoints the position is left unchanged, but ClampX in Update indexes
        // wayPoints[0] and needs at least one.
        if (bossLevel.wayPoints.Length > 0)
        {
            t.position = bossLevel.wayPoints[0].position;
        }

        if (lazorPrefab)
        {
            EnableAnimation(lazorPrefab);
        }
        if (lazorPrefabEnd)
        {
            EnableAnimation(lazorPrefabEnd);
        }
        lazorPrefab = null;
        lazorPrefabEnd = null;
    }

    /// <summary>
    ///     We track our target and set our height and also check for any level triggers
    /// </summary>
    void Update()
    {
        // Once the end of the path is reached the boss stops moving and stops firing triggers
        // until ResetBoss.
        if (reachedEnd)
        {
            return;
        }

        if (trackTarget == null)
        {
            if (LevelSessionData.player == null)
            {
                return;
            }

            // Falls back to the session's player when no target is assigned, and keeps it
            // afterwards.
            if (trackTarget == null)
            {
                trackTarget = LevelSessionData.player.transform;
            }
        }

        // Clamping runs after the offset and before SetHeight, and the waypoint update follows, so
        // GetYPosition uses the CurrentWaypoint from the previous frame.
        t.position = trackTarget.position + Vector3.right * minChaseDistance;

        ClampPosition();
        SetHeight();

        bossLevel.UpdateWaypointPosition(t.position);
        bossLevel.UpdateTriggerEvents(t.position.x);
    }

    /// <summary>
    /// missileCount indexes missileTransforms, so that array needs at least 3 entries. Firing hides
    /// the highest visible slot, for example count 3 becomes 2 and slot 2 is hidden.
    /// </summary>
    public void SpawnMissile(string missile)
    {
        if (missileCount <= 0)
        {
            ConsoleManager.LogWarning("Tried to fire a missle when the count was 0!");
            return;
        }

        missileCount--;
        PoolingManager.GetObject(missile, missileTransformParent.position);
        missileTransforms[missileCount].gameObject.SetActive(false);

        // Each shot restores one missile slot after 3 seconds, capped at 3.
        Invoke("AddMissile", 3f);
    }

    public void FireLazor(string lazor)
    {
        // Only the latest coroutine is kept, so a second call before the first ends leaves the
        // earlier sequence unstoppable by ResetBoss.
        laserCoroutine = StartCoroutine(DoLazorSequence(lazor));
    }

    public void AddMissile()
    {
        if (missileCount >= 3)
        {
            return;
        }
        missileTransforms[missileCount].gameObject.SetActive(true);
        missileCount++;
    }

    public void SetAnimation(string animation)
    {
        creature_renderer.BlendToAnimation(animation, 0.1f);
    }

    /// <summary>
    /// Runs in three phases: charge for 1.75 s, fire for 4 s, end effect for 1 s. The pool keys are
    /// lazorName plus "_Charge", lazorName and lazorName plus "_End".
    /// </summary>
    IEnumerator DoLazorSequence(string lazorName)
    {
        laserCoverSprite.enabled = false;

        lazorPrefab = PoolingManager.GetObject(lazorName + "_Charge", laserTransform.transform.position);
        lazorPrefab.transform.SetParent(laserTransform);
        lazorPrefab.transform.GetComponentInChildren<Animator>().speed = 1f;
        laserController.OnChargeLaser();
        
        yield return new WaitForSeconds(1.75f);

        // Unparent before returning to the pool so the pooled object does not stay attached to the
        // boss.
        lazorPrefab.transform.SetParent(null);
        PoolingManager.ReturnToPool(lazorPrefab);

        lazorPrefab = PoolingManager.GetObject(lazorName, laserTransform.transform.position);
        lazorPrefab.transform.SetParent(laserTransform);
        lazorPrefab.transform.GetComponentInChildren<Animator>().speed = 1f;
        laserController.OnLaserAlive();
        laserController.OnFireLaser();

        yield return new WaitForSeconds(4f);

        lazorPrefab.transform.SetParent(null);
        PoolingManager.ReturnToPool(lazorPrefab);
        lazorPrefab = null;

        laserCoverSprite.enabled = true;
        laserController.OnStopLaser();

        lazorPrefabEnd = PoolingManager.GetObject(lazorName + "_End", laserTransform.transform.position);
        lazorPrefabEnd.transform.SetParent(laserTransform);
        lazorPrefabEnd.transform.GetComponentInChildren<Animator>().speed = 1f;

        yield return new WaitForSeconds(1f);

        lazorPrefabEnd.transform.SetParent(null);
        PoolingManager.ReturnToPool(lazorPrefabEnd);
        lazorPrefabEnd = null;
    }

    void ClampPosition()
    {
        var x = bossLevel.ClampX(t.position.x);
        t.position = new Vector3(x, t.position.y);
    }

    void SetHeight()
    {
        var y = bossLevel.GetYPosition(t.position);
        t.position = new Vector3(t.position.x, y);
    }

    /// <summary>
    /// MoveTowards reaches zero exactly, so the loop ends. At scaleSpeed 5 the scale goes from 1 to
    /// 0 in about 0.2 s.
    /// </summary>
    IEnumerator ScaleOut()
    {
        while (t.localScale != Vector3.zero)
        {
            t.localScale = Vector3.MoveTowards(t.localScale, Vector3.zero, scaleSpeed * Time.deltaTime);
            yield return null;
        }

        SetBossVisibility(false);
    }

    void OnRuntimeLevelLoaded(int world, int level, LevelSceneData sceneData)
    {
        ResetBoss();
    }

    void OnRuntimeLevelRestarted(int world, int level, LevelSceneData sceneData)
    {
        ResetBoss();
    }

    /// <summary>
    ///     We use this for the level complete aspect of the level
    /// </summary>
    public void OnReachedEndOfPath()
    {
        reachedEnd = true;
        if (scaleOut)
        {
            scaleCoroutine = StartCoroutine(ScaleOut());
        }
        else
        {
            SetBossVisibility(false);
        }
    }

    /// <summary>
    /// Hiding returns every pooled object, not only the boss's own. The scale is always restored to
    /// one, undoing ScaleOut.
    /// </summary>
    void SetBossVisibility(bool state)
    {
        if (!state)
        {
            PoolingManager.ReturnAllToPool();
        }

        t.localScale = Vector3.one;
        shipMain.SetActive(state);
        creature_renderer.gameObject.SetActive(state);
    }
}
