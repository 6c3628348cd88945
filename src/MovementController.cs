/*
 * Moves a rigidbody-driven runner. Each frame it reads jump input, tests for ground with an
 * overlap box and picks a movement state. It then either drives a constant forward velocity with
 * jump, bark and switch controls on a dynamic body, or zeroes velocity and makes the body
 * kinematic. State priority runs dead, dimension switch, cutscene or dialogue, paused, input
 * delay, then normal movement. Power-up pickups, portal jumps, dimension swaps and level events
 * set flags or velocities that DoJump, ApplyJumpFalloff and the landing check later read, and
 * landing clears the jump flags. The most recently awakened instance is exposed through a static
 * field.
 */
using Rewired;
using UnityEngine.Events;
using UnityEngine;

public class MovementController : MonoBehaviour {

    public enum MOVE_STATE
    {
        STATE_MOVE,
        STATE_PAUSED,
        STATE_DEAD,
        STATE_CUTSCENE,
        STATE_SWITCH,
        STATE_DELAY
    }

    public float jumpFalloff = -5f;     // jump velocity drops off to this speed when jump is released.
    public float moveSpeed = 6f;
    public MOVE_STATE MoveState { get; set; }

    public Vector3 Position
    {
        get { return r.position; }
    }

    public float SpeedMultiplier { get; set; }

    public bool IsGrounded { get; set; }

    public bool IsFalling
    {
        get
        {
            // Airborne and not rising; zero vertical speed in the air counts as falling.
            return (!IsGrounded && (r.velocity.y <= 0));
        }
    }

    public Vector2 Velocity
    {
        get
        {
            return r.velocity;
        }
        set
        {
            // Writes are ignored while the body is kinematic, so FreezeMovement has no effect once
            // CheckFreezeState(true) has run.
            if (r.bodyType != RigidbodyType2D.Kinematic)
            {
                r.velocity = value;
            }
        }
    }

    public bool IsMoving {
        get {
            return isMoving;
        }
    }


    public static MovementController instance;

    public float jumpPowerupMultiplier = 2f;
    public float longJumpPowerupMultiplier = 2f;
    public float speedPowerupMultiplier = 1.25f;
    public float lowGravityModifier = 1.25f;
    /// <summary>
    /// Seconds of standing still in normal movement before the player is reported as not
    /// progressing.
    /// </summary>
    public float idleDeathTimer = 0.01f;

    protected Rigidbody2D r;
    /// <summary>
    /// Centre of the ground test; groundBoxExtents is passed to OverlapBoxAll as the box's full
    /// size.
    /// </summary>
    public Transform groundPosition;
    public Transform cameraTrack;
    public Vector2 groundBoxExtents;
    public LayerMask groundLayers;
    public float jumpForce;
    public bool frozen;

    float jumpMultiplier = 1f;

    /// <summary>
    /// Used to help end the bending sequence and leave the Pug in the correct location
    /// </summary>
    Vector2 SavedVelocity = Vector2.zero;
    Vector3 SavedPosition = Vector2.zero;

    protected virtual void Awake()
    {
        instance = this;
        r = GetComponent<Rigidbody2D>();
        // Base gravity scale, restored when low gravity ends, on each jump and on restart.
        gravityScale = r.gravityScale;
        aliveState = GetComponent<PlayerAliveState>();
        // Found by scene path; Update and CanSwitch read its justClosed and switchDisabled flags.
        menu = GameObject.Find("C_InGameMenus/MenuScript").GetComponent<InGameMenu>();
        playerController = ReInput.players.GetPlayer(playerId);
    }

    private void OnEnable()
    {
        LevelDataEventManager.OnPlayerFailed += OnPlayerFailed;
        LevelDataEventManager.OnRuntimeLevelRestarted += OnRuntimeLevelRestarted;
        LevelDataEventManager.OnCutsceneFinished += OnCutsceneFinished;

        // Power-up and delay state is reset on each enable, and prevPosition is set so the first
        // frame does not count as movement.
        SpeedMultiplier = 1f;
        prevPosition = Position;

        inputDelay = 0f;
        lowGravity = false;
        jumpPowerup = false;
        longJumpPowerup = false;
        r.gravityScale = gravityScale;
    }

    private void OnDisable()
    {
        LevelDataEventManager.OnPlayerFailed -= OnPlayerFailed;
        LevelDataEventManager.OnRuntimeLevelRestarted -= OnRuntimeLevelRestarted;
        LevelDataEventManager.OnCutsceneFinished -= OnCutsceneFinished;
    }

    // Use this for initialization
    protected void Start () {
        DimensionSwitch.dimension_switch_event.AddListener(OnSwapDimension);
        playerController.controllers.maps.SetAllMapsEnabled(true);
    }

    private void OnDestroy()
    {
        DimensionSwitch.dimension_switch_event.RemoveListener(OnSwapDimension);
    }

    // Update is called once per frame
    protected void Update ()
    {
        // After a menu closes, input is ignored until Jump or MenuBack is released, so the closing
        // press does not also jump; holdingJumpButton keeps its previous value meanwhile.
        if (!menu.justClosed)
        {
            UpdateInput();
        }
        else
        {
            if ((Input.GetButtonUp("Jump") || playerController.GetButtonUp("Jump") || playerController.GetButtonUp("MenuBack")))
            {
                menu.justClosed = false;
            }
        }

        // Grounding is updated before the state is chosen, and the state before the per-state
        // actions below.
        UpdateGroundedState();
        UpdateMoveState();

        anim.UpdatePugAnimationState();
        UpdateCameraTracking();

        // Under 0.01 units moved since last frame counts as standing still and feeds the idle
        // check.
        if (Vector3.Distance(transform.position, prevPosition) > 0.01f)
        {
            isMoving = true;
        }
        else
        {
            isMoving = false;
        }

        // STATE_PAUSED has no case, so the body keeps its velocity and type while paused.
        switch (MoveState)
        {
            case MOVE_STATE.STATE_MOVE:
                // The body is made dynamic first so the velocity writes in the calls after it take
                // effect.
                CheckFreezeState(false);
                UpdateControls();
                UpdatePugMovement();
                break;
            case MOVE_STATE.STATE_DELAY:
                if (inputDelay > 0f)
                {
                    inputDelay -= Time.deltaTime;
                }
                // Velocity is zeroed before the body turns kinematic; in later frames the write is
                // ignored.
                FreezeMovement();
                CheckFreezeState(true);
                break;
            case MOVE_STATE.STATE_CUTSCENE:
                // Held at 0.35 s on every cutscene frame, so the input delay counts from the
                // cutscene's end; the body type is left unchanged.
                inputDelay = .35f;
                isJumping = false;
                FreezeMovement();
                break;
            case MOVE_STATE.STATE_DEAD:
            case MOVE_STATE.STATE_SWITCH:
                FreezeMovement();
                CheckFreezeState(true);
                break;
        }

        prevPosition = transform.position;
    }

    private void UpdateInput()
    {
        // Any jump power-up or portal jump counts as holding Jump until landing clears the flags,
        // so StopJump is skipped, isJumping stays set, UpdateNotGroundedState applies no falloff,
        // and the boosted arc runs in full.
        holdingJumpButton = longJumpPowerup || jumpFromPortal || jumpPowerup || playerController.GetButton("Jump");

        if (playerController.GetButtonDown("Jump"))
        {
            SavedPosition = transform.position;
        }
    }

    private void UpdateMoveState()
    {
        // Defaults to normal movement; each check below overrides it in priority order and
        // returns.
        MoveState = MOVE_STATE.STATE_MOVE;

        if (PlayerAliveState.player_alive_state != ALIVE_STATE.ALIVE)
        {
            MoveState = MOVE_STATE.STATE_DEAD;
            return;
        }

        if (DimensionSwitch.switching)
        {
            MoveState = MOVE_STATE.STATE_SWITCH;
            return;
        }

        if (LevelManager.instance.isCutscene ||
            DialogueInstancer.dialogueSceneRunnerInstance != null)
        {
            MoveState = MOVE_STATE.STATE_CUTSCENE;
            return;
        }

        if (InGameMenuUI.playerPaused)
        {
            MoveState = MOVE_STATE.STATE_PAUSED;
            return;
        }

        // inputDelay counts down only while this state is active.
        if (inputDelay > 0f)
        {
            MoveState = MOVE_STATE.STATE_DELAY;
        }
    }

    private void UpdatePugMovement()
    {
        if (!isMoving)
        {
            UpdateIdleState();
        }
        else
        {
            idleTimer = 0f;
        }
        
        // With default values, a speed boost and a long jump, speed is 6 × 1.25 × 2 = 15 units per
        // second; vertical velocity is kept.
        float speed = this.moveSpeed * this.SpeedMultiplier;
        if (longJumpPowerup)
        {
            speed *= longJumpPowerupMultiplier;
        }

        Velocity = new Vector2(speed, Velocity.y);
    }

    private void UpdateIdleState()
    {
        // With the default 0.01 s limit and 0.016 s frames, the first still frame raises the timer
        // to 0.016 and the second reports the player; reporting repeats each still frame until
        // movement resets the timer.
        if (idleTimer < idleDeathTimer)
        {
            idleTimer += Time.deltaTime;
        }
        else
        {
            aliveState.PlayerNotProgressing();
        }
    }

    private void UpdateControls()
    {
        if (inputDelay > 0f)
        {
            return;
        }

        BarkingControls();
        JumpControls();
        SwitchControls();
    }

    protected void UpdateGroundedState()
    {
        Collider2D[] cols = Physics2D.OverlapBoxAll(groundPosition.position, groundBoxExtents, 0, groundLayers);

        if (cols == null || cols.Length == 0)
        {
            UpdateNotGroundedState();
        }
        else
        {
            // Every branch marks the player grounded, so any overlap counts regardless of vertical
            // speed.
            if (r.velocity.y <= 0)
            {
                UpdateIsGroundedState();
            }
            else if (r.velocity.y <= 0.2)
            {
                UpdateIsGroundedState();
            }
            else
            {
                UpdateIsGroundedState();
            }
        }
    }

    protected void UpdateNotGroundedState()
    {
        IsGrounded = false;

        // While a jump is held, gravity alone shapes the rise; otherwise each airborne frame
        // applies the falloff.
        if (!isJumping)
        {
            ApplyJumpFalloff();
        }
    }

    protected void UpdateIsGroundedState()
    {
        // Only the airborne-to-grounded transition notifies power-ups, spawns dust and clears jump
        // flags.
        if (!IsGrounded)
        {
            powerUps.PlayerLanded();
            particleController.CreateJumpDust();
            OnLand();
        }
        IsGrounded = true;
    }

    public void UpdateCameraTracking()
    {
        if (PlayerAliveState.player_alive_state == ALIVE_STATE.DEAD)
        {
            return;
        }
        // Ray length is 1 here; without a hit the camera target keeps its last ground height.
        var ray = Physics2D.Raycast(transform.position, Vector2.down, 1, groundLayers);
        if (ray.collider != null)
        {
            cameraTrackPosition.y = ray.point.y;
        }
        cameraTrackPosition.x = transform.position.x;
        cameraTrack.position = cameraTrackPosition;
    }

    private void SwitchControls()
    {
        if (!playerController.GetButtonDown("Switch"))
        {
            return;
        }

        if (!CanSwitch())
        {
            return;
        }

        SwitchDimension();
    }

    private void JumpControls()
    {
        if (holdingJumpButton)
        {
            // Jump fails while airborne or while a held jump is still active; holding Jump then
            // only caps the descent.
            if (!Jump())
            {
                if ((Velocity.y <= 0))
                {
                    // decelerate downwards
                    if (Velocity.y > jumpFalloff)
                    {
                        // Speeds between 0 and jumpFalloff snap to jumpFalloff: by default -1
                        // becomes -5, while -8 is left as is.
                        ApplyJumpFalloff();
                    }
                }
            }
        }
        else
        {
            // stops jump from being continous
            StopJump();
        }
    }

    private void BarkingControls()
    {
        if (playerController.GetButtonDown("Bark") || playerController.GetButtonDown("Bark0"))
        {
            if (PlayerAliveState.player_alive_state == ALIVE_STATE.ALIVE)
            {
                // The achievement check requires the bark sound to have actually played.
                if (SoundManager.PlaySound("SFX_Bark_1"))
                {
                    if (LevelManager.levelData.level == 8)
                    {
                        AchievementManager.Instance.UnlockAchievementAsync(AchievementDefinition.BarkAtSker, true);
                    }
                }
            }
        }
    }

    private void ApplyJumpFalloff()
    {
        // Low gravity sets the scale to base × lowGravityModifier (1.25 by default) instead of
        // setting velocity.
        if (lowGravity)
        {
            r.gravityScale = gravityScale * lowGravityModifier;
        }
        else
        {
            // A velocity saved by OnSwapDimension is restored once in place of the falloff; a zero
            // vector means nothing is saved.
            if(SavedVelocity == Vector2.zero)
            {
                Velocity = new Vector2(Velocity.x, jumpFalloff);
            }
            else
            {
                Velocity = SavedVelocity;
                SavedVelocity = Vector2.zero;
            }
        }
    }

    private bool CanSwitch()
    {
        return (!menu.switchDisabled
            && DimensionSwitch.current_switch_coolOff <= 0f
            && PlayerAliveState.player_alive_state != ALIVE_STATE.DEAD
            && GamePlayState.gameplay_state == GamePlayState.GAMEPLAY_STATE.RUNNING);
    }

    /// <summary>
    /// Only this path counts toward the profile's jump total; power-up and portal jumps call DoJump
    /// directly.
    /// </summary>
    public virtual bool Jump()
    {
        if (!IsGrounded)         // only jump when on the ground.
        {
            return false;
        }

        if (isJumping)
        {
            return false;
        }

        DoJump();
        if (PlayerProfile.activeProfile != null)
        {
            PlayerProfile.activeProfile.TotalJumps++;
        }
        return true;
    }

    private void SwitchDimension()
    {
        InputStates.input_type_state = InputStates.INPUT_TYPE.SWITCH;
    }

    private void DoJump()
    {
        // Zeroes both axes, so the jump starts with no forward speed until the next movement
        // frame.
        FreezeMovement(y: true);
        SoundManager.PlaySound("SFX_Jump");

        // Both jump power-ups use jumpPowerupMultiplier for height: with jumpForce 10, a high jump
        // gives 20, a portal jump 5, and a portal jump with a power-up 10.
        this.jumpMultiplier = (this.jumpPowerup || this.longJumpPowerup) ? this.jumpPowerupMultiplier : 1f;
        float curJumpForce = this.jumpForce * this.jumpMultiplier;
        curJumpForce *= this.jumpFromPortal ? 0.5f : 1f;

        // Restores the base gravity scale, undoing any low-gravity scale set by the falloff.
        r.gravityScale = gravityScale;
        Velocity = new Vector2(Velocity.x, curJumpForce);
        isJumping = true;
    }

    public void StopJump()
    {
        isJumping = false;
    }

    public void ResetCameraTrack() {
        cameraTrack.localPosition = new Vector3(0, -1.075f, 0);
        cameraTrackPosition = cameraTrack.position;
    }

    public void PowerupCollected(PowerUpType type)
    {
        switch (type)
        {
            case PowerUpType.HighJump:
                jumpPowerup = true;
                longJumpPowerup = false;
                FreezeMovement();
                // Already grounded, so the landing transition cannot fire while the ground is
                // still touched and clear the new power-up flag.
                IsGrounded = true;
                DoJump();
                break;
            case PowerUpType.LongJump:
                jumpPowerup = false;
                longJumpPowerup = true;
                FreezeMovement();
                IsGrounded = true;
                DoJump();
                break;
            case PowerUpType.SpeedBoost:
                SpeedMultiplier = speedPowerupMultiplier;
                break;
            case PowerUpType.LowGravity:
            case PowerUpType.SlowFall:
                FreezeMovement();
                // The scale change is applied later by ApplyJumpFalloff, when airborne and not
                // jumping.
                lowGravity = true;
                break;
            case PowerUpType.Invincible:
            case PowerUpType.CoinMagnet:
            case PowerUpType.Shield:
                break;
        }
    }

    public void ResetPowerup(PowerUpType type)
    {
        // Jump power-ups need no reset here; landing clears them in OnLand.
        switch (type)
        {
            case PowerUpType.SpeedBoost:
                SpeedMultiplier = 1f;
                break;
            case PowerUpType.LowGravity:
            case PowerUpType.SlowFall:
                r.gravityScale = gravityScale;
                lowGravity = false;
                break;
        }
    }

    public void JumpFromPortal()
    {
        FreezeMovement();
        jumpFromPortal = true;
        DoJump();
    }

    public void FreezeMovement(bool y = true)
    {
        // x is always zeroed; the argument only decides whether vertical speed is kept.
        Velocity = new Vector2(0, y ? 0 : Velocity.y);

    }

    public void CheckFreezeState(bool isFrozen)
    {
        if (isFrozen)
        {
            if (r.bodyType != RigidbodyType2D.Kinematic)
            {
                r.bodyType = RigidbodyType2D.Kinematic;
            }
        }
        else
        {
            if (r.bodyType != RigidbodyType2D.Dynamic)
            {
                r.bodyType = RigidbodyType2D.Dynamic;
            }
        }
    }

    private void OnPlayerFailed()
    {
        this.FreezeMovement();
    }

    private void OnLand()
    {
        jumpPowerup = false;
        longJumpPowerup = false;
        jumpFromPortal = false;
    }

    private void OnSwapDimension()
    {
        // Saved before zeroing so ApplyJumpFalloff can resume the motion once the player is
        // airborne and not jumping.
        SavedVelocity = Velocity;
        FreezeMovement();
    }

    private void OnRuntimeLevelRestarted(int world, int level, LevelSceneData sceneData)
    {
        idleTimer = 0f;
        lowGravity = false;
        jumpPowerup = false;
        longJumpPowerup = false;
        jumpFromPortal = false;
        r.gravityScale = gravityScale;
    }
    public void OnCutsceneFinished()
    {
        // UpdateMoveState holds STATE_DELAY until this 0.35 s runs out.
        inputDelay = .35f;
        FreezeMovement();
    }

    public int playerId;
	public PugAnimationController anim;
	private float gravityScale;

	private Player playerController;

	private bool isJumping;

	private PlayerAliveState aliveState;
    private InGameMenu menu;

    private float idleTimer;

	/// <summary>
	/// Seconds left before controls respond.
	/// </summary>
	private float inputDelay;

    private bool jumpPowerup;
    private bool longJumpPowerup;
	private bool jumpFromPortal;
	private bool lowGravity;

	private bool holdingJumpButton;

	private Vector2 cameraTrackPosition;
	
	private Vector2 cachedVelocity;

	private Vector3 prevPosition;
	private bool isMoving;

	private int skerBarks;

    public PowerUpManager powerUps;

    [SerializeField]
    private DustParticleController particleController;
}
