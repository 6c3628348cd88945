/*
 * Drives a player character along a rightward run and a height-limited jump by moving its
 * transform each fixed step. It coordinates through static state shared with other scripts:
 * PlayerStates, FallBehaviour, SurfaceCollision and StickBehaviour. FixedUpdate first reacts to
 * the surface touched this step, by landing, buffering an early jump press, or starting a fall
 * when no surface is touched. It then dispatches on the movement state to start a jump, advance
 * one, or run. Update only latches the Jump button for the next fixed step, and a downward raycast
 * keeps a camera target at ground height under the player.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class MovementActions : MonoBehaviour
{
    public int playerId;
    
    // Rewired Inputs
    private Player playerController;
    
    public Transform cameraTrack;
    public LayerMask ground;
    
    /// <summary>
    /// World position written to cameraTrack; its y keeps the last ground height while no ground is
    /// found below.
    /// </summary>
    private Vector2 cameraTrackPosition;

    private PowerUpManager powerUps;

    public float horizontal_speed = 150;

    public float floor_jump_power_x = 60;
    public float floor_jump_power_y = 60;
    public float wall_jump_power_x = 60;
    public float wall_jump_power_y = 60;
    public float jump_magnitude = 8;
    public float compensation_magnitude = 1;
    public float player_gravity = -1900;
   
    private GameObject player;
    private Animator animator;
    public bool is_frozen; // Player can't control character.
    private AnimatorClipInfo[] currentClipInfo;
    private AnimatorStateInfo animationState;

    private float lastXPos;
    /// <summary>
    /// Seconds the player may stay stalled while running before being reported as not progressing.
    /// </summary>
    private float wallCollisionKillTime = 0.5f;
    private float currentWallCollisionTime;

    private bool set_run;

    /// <summary>
    /// Buffered jump: set to 30 by a mid-air press, counted down once per fixed step, and consumed
    /// if the player lands while it is still above zero.
    /// </summary>
    private int jumpStored;

    /// <summary>
    /// A Jump press seen in Update, kept until the next fixed step reads it.
    /// </summary>
    private bool jumpPressed;

    /// <summary>
    /// Base vertical distance per fixed step while rising and falling, scaled by the power-up
    /// modifiers and the height factor in UpdateNewJump.
    /// </summary>
    float jSpeed = 0.15f;
    float fallSpeed = 0.15f;

    float minJumpHeight = 1.5f;
    float maxJumpHeight = 3f;

    /// <summary>
    /// Player y where the current jump began; UpdateNewJump measures height above it.
    /// </summary>
    float jStart;
    /// <summary>
    /// True once the current jump has passed its apex or been cut short; UpdateNewJump then moves
    /// the player down.
    /// </summary>
    bool falling;

    void Awake() {
        playerController = ReInput.players.GetPlayer(playerId);    
    }

    void JumpDirection(float x_jump_power, float y_jump_power)
    {
        gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(x_jump_power, y_jump_power)* MovementData.GetMoveData("jump_magnitude"));
    }

    public void runAction()
    {
        Debug.Log("Run");
        // Feeds the stall detector on every running step, before the ground and jump checks.
        UpdatePlayersProgress(player.transform.position.x);
        if (FallBehaviour.fall_state.Equals(PlayerStates.FALL_STATE.GROUNDED))
        {
            if (!(PlayerStates.player_movement_state.Equals(PlayerStates.CURRENT_MOVEMENT.JUMPING) || PlayerStates.player_movement_state.Equals(PlayerStates.CURRENT_MOVEMENT.STARTED_JUMP)))
            {
                if (!SurfaceCollision.surface_hit.Equals(SurfaceCollision.SURFACE_HIT.NONE))
                {
                    animator.SetInteger("current_anim", (int)ANIMATION_STATES.WALKING);
                }

                if (SurfaceCollision.surface_hit.Equals(SurfaceCollision.SURFACE_HIT.FLOOR))
                {
                    switch (PlayerStates.player_direction_state)
                    {
                        // Leftward running sets the rigidbody's velocity; rightward running below
                        // moves the transform instead.
                        case PlayerStates.PLAYER_DIRECTION.LEFT:
                            GetComponent<SpriteRenderer>().flipX = false;
                            var rLeft = GetComponent<Rigidbody2D>();
                            rLeft.velocity = new Vector2(-MovementData.GetMoveData("horizontal_speed"), rLeft.velocity.y);
                            break;
                        case PlayerStates.PLAYER_DIRECTION.RIGHT:
                            GetComponent<SpriteRenderer>().flipX = true;
                            float speed = MovementData.GetMoveData("horizontal_speed");
                            // Scales the stored speed to a per-step distance: a stored speed of
                            // 150 moves 150 × 0.0135 = 2.025 units each fixed step, before any
                            // power-up modifier.
                            speed *= 0.0135f;
                            if (powerUps.PowerUpActive())
                            {
                                speed *= powerUps.GetMoveSpeedModifier();
                            }
                            player.transform.position += new Vector3(speed, 0f, 0);
                            break;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Releases the stick state and clears the movement state; FixedUpdate then only sets the jump
    /// animation until a landing or a grounded jump press changes it.
    /// </summary>
    public void stopAction()
    {
        StickBehaviour.player_current_stick_state = PlayerStates.CURRENT_STICK.STOPPED_STICK;
        PlayerStates.player_movement_state = PlayerStates.CURRENT_MOVEMENT.NONE;
    }
    
    // Used to set values only on the jump being started.
    private void jumpAction()
    {
        Debug.Log("Jump Action");
        StickBehaviour.player_current_stick_state = PlayerStates.CURRENT_STICK.STOPPED_STICK;
        // Does nothing unless the state is still STARTED_JUMP, which is why callers run it before
        // StartJump, which switches the state to JUMPING.
        if (PlayerStates.player_movement_state.Equals(PlayerStates.CURRENT_MOVEMENT.STARTED_JUMP))
        {
            if (PlayerProfile.activeProfile != null)
            {
                PlayerProfile.activeProfile.TotalJumps++;
            }
            animator.SetInteger("current_anim", (int)ANIMATION_STATES.JUMPING);
            set_run = false;
            PlayerStates.player_movement_state = PlayerStates.CURRENT_MOVEMENT.JUMPING;
            // The jump sound and JUMPING fall state apply only when a floor or side wall is
            // touched.
            if (SurfaceCollision.surface_hit.Equals(SurfaceCollision.SURFACE_HIT.FLOOR) || SurfaceCollision.surface_hit.Equals(SurfaceCollision.SURFACE_HIT.LEFT) || SurfaceCollision.surface_hit.Equals(SurfaceCollision.SURFACE_HIT.RIGHT))
            {
                SoundManager.PlaySound("SFX_Jump");
                FallBehaviour.fall_state = PlayerStates.FALL_STATE.JUMPING;
            }
        }
    }

    private void Start()
    {
        // Found by name; power-ups and jump movement act on the found object, not necessarily on
        // this one.
        player = GameObject.Find("Player");
        if (!player)
        {
            Debug.LogError("Player Object not found");
        }

        GetComponent<SpriteRenderer>().flipX = true;
        powerUps = player.GetComponent<PowerUpManager>();
        animator = GetComponent<Animator>();
        PlayerStates.player_movement_state = PlayerStates.CURRENT_MOVEMENT.RUNNING;
        MovementData.SetDefaultValues();
        // Sets the project-wide 2D gravity for every rigidbody in the scene.
        Physics2D.gravity = new Vector2(0, -1900);
        currentClipInfo = animator.GetCurrentAnimatorClipInfo(0);
        animationState = animator.GetCurrentAnimatorStateInfo(0);
        ResetCameraTrack();
    }

    public void ResetCameraTrack()
    {
        // Places the track at a fixed offset below this object and stores its world position as
        // the starting value for UpdateCameraTracking.
        cameraTrack.localPosition = new Vector3(0, -1.075f, 0);
        cameraTrackPosition = cameraTrack.position;
    }

    void FixedUpdate()
    {
        // Counted down before the landing check, so a buffer set to 30 still triggers on a landing
        // up to 29 steps later.
        if (jumpStored > 0)
        {
            jumpStored--;
        }

        // While frozen, no movement runs, but the jump latch is still cleared and the camera still
        // follows below.
        if (!is_frozen)
        {
            switch (SurfaceCollision.surface_hit)
            {
                case SurfaceCollision.SURFACE_HIT.RIGHT_TOP:
                case SurfaceCollision.SURFACE_HIT.LEFT_TOP:
                case SurfaceCollision.SURFACE_HIT.TOP:
                    // Hitting a ceiling or upper corner ends the rise at once.
                    falling = true;
                    break;
                case SurfaceCollision.SURFACE_HIT.FLOOR:
                    // Because && binds tighter than ||, this fires when falling, or when the fall
                    // state has just changed from JUMPING to GROUNDED since the last step.
                    if (falling || FallBehaviour.previous_fall_state.Equals(PlayerStates.FALL_STATE.JUMPING) && FallBehaviour.fall_state.Equals(PlayerStates.FALL_STATE.GROUNDED)) {
                        if (jumpStored == 0)
                        {
                            falling = false;
                            FallBehaviour.fall_state = PlayerStates.FALL_STATE.GROUNDED;
                            PlayerStates.player_movement_state = PlayerStates.CURRENT_MOVEMENT.RUNNING;
                            // Re-sets RUNNING and notifies power-ups two frames later, after this
                            // landing step has settled, unless a jump has begun by then.
                            StartCoroutine(canRunAgain());
                        }
                        else {
                            // A press buffered in the air jumps again on touchdown without a
                            // RUNNING step in between.
                            PlayerStates.player_movement_state = PlayerStates.CURRENT_MOVEMENT.STARTED_JUMP;
                            Debug.Log("Started jump - 314");
                            this.jumpAction();
                            this.StartJump();
                            jumpStored = 0;
                        }
                    }
                    if (FallBehaviour.fall_state.Equals(PlayerStates.FALL_STATE.GROUNDED))
                    {
                        GetComponent<SpriteRenderer>().flipX = true;
                        // Either the shared input state or a press latched by Update can start the
                        // jump; the switch below begins it in this same step.
                        if (InputStates.input_type_state.Equals(InputStates.INPUT_TYPE.JUMP) || jumpPressed)
                        {
                            if (PlayerStates.player_movement_state.Equals(PlayerStates.CURRENT_MOVEMENT.RUNNING) || PlayerStates.player_movement_state.Equals(PlayerStates.CURRENT_MOVEMENT.NONE))
                            {
                                PlayerStates.player_movement_state = PlayerStates.CURRENT_MOVEMENT.STARTED_JUMP;
                            }
                        }
                    }
                    break;
                // No contact at all, as when walking off an edge: StartJump records the start
                // height and lifts 0.1, and setting falling after it makes the next steps descend.
                case SurfaceCollision.SURFACE_HIT.NONE:
                    animator.SetInteger("current_anim", (int)ANIMATION_STATES.JUMPING);
                    MovementData.SetMoveData("compensation_magnitude", 1, false);
                    StickBehaviour.player_current_stick_state = PlayerStates.CURRENT_STICK.STOPPED_STICK;
                    if (PlayerStates.player_movement_state != PlayerStates.CURRENT_MOVEMENT.JUMPING)
                    {
                        Debug.Log("Started jump - 349");
                        this.StartJump();
                        falling = true;
                        FallBehaviour.fall_state = PlayerStates.FALL_STATE.JUMPING;
                        PlayerStates.player_movement_state = PlayerStates.CURRENT_MOVEMENT.JUMPING;
                    }
                    else {
                        // A press while already airborne is buffered for the next landing.
                        if (jumpPressed)
                        {
                            jumpStored = 30;
                        }
                    }
                    break;
            }

            switch (PlayerStates.player_movement_state)
            {
                case PlayerStates.CURRENT_MOVEMENT.STARTED_JUMP:
                    Debug.Log("Started jump - 369");
                    this.jumpAction();
                    this.StartJump();
                    break;
                case PlayerStates.CURRENT_MOVEMENT.JUMPING:
                    animator.SetInteger("current_anim", (int)ANIMATION_STATES.JUMPING);
                    this.UpdateNewJump();
                    break;
                case PlayerStates.CURRENT_MOVEMENT.NONE:
                    animator.SetInteger("current_anim", (int)ANIMATION_STATES.JUMPING);
                    break;
                case PlayerStates.CURRENT_MOVEMENT.RUNNING:
                    this.runAction();
                    break;
            }
        }

        // Saved for the next step's landing test above.
        FallBehaviour.previous_fall_state = FallBehaviour.fall_state;
        // Cleared every step, so a press counts for one fixed step only; a press seen by Update
        // between fixed steps survives until here.
        jumpPressed = false;

        UpdateCameraTracking();
    }

    void Update()
    {
        // Reads only the Unity input manager's Jump button, not the Rewired player.
        if (Input.GetButtonDown("Jump"))
        {
            jumpPressed = true;
        }
    }

    public void UpdateCameraTracking()
    {
        if (PlayerAliveState.player_alive_state == ALIVE_STATE.DEAD)
        {
            return;
        }
        // Ray of length 2 on the ground mask; with no hit, y keeps the last ground height, so the
        // camera target does not rise with jumps.
        var ray = Physics2D.Raycast(transform.position, Vector2.down, 2, ground);
        if (ray.collider != null)
        {
            cameraTrackPosition.y = ray.point.y;
        }
        cameraTrackPosition.x = transform.position.x;
        cameraTrack.position = cameraTrackPosition;
    }

    /// <summary>
    /// Waits two rendered frames, since yield return null resumes after the next Update, not two
    /// fixed steps.
    /// </summary>
    IEnumerator canRunAgain()
    {
        yield return null;
        yield return null;
        // A jump started in these two frames has left the ground; it is not a landing.
        if (FallBehaviour.fall_state.Equals(PlayerStates.FALL_STATE.GROUNDED))
        {
            PlayerStates.player_movement_state = PlayerStates.CURRENT_MOVEMENT.RUNNING;
            powerUps.PlayerLanded();
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        StickBehaviour.stick_time_remaining = StickBehaviour.STICK_TIME;
    }

    public float GetMinJumpHeight()
    {
        return minJumpHeight;
    }

    public float GetMaxJumpHeight()
    {
        return maxJumpHeight;
    }

    /// <summary>
    /// Negative overrides mean default: StartJump() lifts the player 0.1 with no sideways move,
    /// while StartJump(0.5f, 0.3f) shifts it 0.5 right and 0.3 up.
    /// </summary>
    public void StartJump(float overrideX=-1f, float overrideY=-1f)
    {
        // Finds the object again if the cached reference is missing or destroyed, since Unity
        // treats a destroyed object as false.
        if (!player)
        {
            player = GameObject.Find("Player");
        }

        if (!player)
        {
            Debug.LogError("Player Object not found");
        }

        falling = false;
        // jStart is read before the lift, so height above it starts at the lift amount.
        jStart = player.transform.position.y;
        player.transform.position += new Vector3(overrideX < 0 ? 0 : overrideX, overrideY < 0 ? .1f : overrideY, 0);

        FallBehaviour.fall_state = PlayerStates.FALL_STATE.JUMPING;
        PlayerStates.player_movement_state = PlayerStates.CURRENT_MOVEMENT.JUMPING;
    }

    private void UpdateNewJump()
    {
        Debug.Log("Update New Jump");
        float speed = MovementData.GetMoveData("horizontal_speed");
        speed *= 0.0135f;
        if (powerUps.PowerUpActive())
        {
            speed *= powerUps.GetMoveSpeedModifier();
        }
        player.transform.position += new Vector3(speed, 0f, 0);

        float max = powerUps.GetMaxJumpHeight();
        float min = powerUps.GetMinJumpHeight();
        float jS = jSpeed * powerUps.GetJumpSpeedModifer();
        float fS = fallSpeed * powerUps.GetFallSpeedModifer();

        float curr = player.transform.position.y - jStart;
        // Rise and fall slow near the top: with max 3 and height 2, speedMod = 1 − 2/4 = 0.5; at
        // height 3 it is 0.25, raised to 0.3; below jStart it exceeds 1 and is capped to 1.
        float speedMod = 1f - (curr / (max + 1f));
        if (speedMod > 1f)
        {
            speedMod = 1f;
        }
        else if (speedMod <= .3f)
        {
            speedMod = .3f;
        }


        // Holding Jump on either input source keeps the rise going.
        bool jumping = Input.GetButton("Jump") || playerController.GetButton("Jump");

        if (!falling)
        {
            if (!jumping)
            {
                // Releasing Jump halves the climb: at speedMod 0.5 and a jump modifier of 1, each
                // step rises 0.15 × 0.25 = 0.0375 instead of 0.075.
                speedMod *= .5f;
            }
            player.transform.position += new Vector3(0f, jS * speedMod, 0);

            FallBehaviour.fall_state = PlayerStates.FALL_STATE.JUMPING;
        }
        else
        {
            // Descent uses the same height factor, so the fall speeds up as the player drops back
            // toward jStart.
            player.transform.position -= new Vector3(0f, fS * speedMod, 0);
        }

        // A released button ends the rise once min height is reached; holding it rises until max.
        // Landing is detected by FixedUpdate, not here.
        if ((curr >= min && !jumping) || curr >= max)
        {
            falling = true;
        }
    }

    public void JumpPowerUpCollected() {
        falling = false;
        Debug.Log("Started jump - 514");
        this.StartJump();
    }

    public bool IsFalling() {
        return falling;
    }

    /// <summary>
    /// Measures x change since the previous running step; lastXPos updates only here, so after a
    /// jump it is compared with the position from the last run.
    /// </summary>
    private void UpdatePlayersProgress(float xVal)
    {
        float xDif = Mathf.Abs(xVal - lastXPos);
        lastXPos = xVal;

        if (xDif < .01f)
        {
            // running state
            if (PlayerStates.player_movement_state == PlayerStates.CURRENT_MOVEMENT.RUNNING)
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step, so with 0.02 s steps 25
                // stalled steps in a row reach the 0.5 s limit.
                currentWallCollisionTime += Time.deltaTime;
                if (currentWallCollisionTime >= wallCollisionKillTime)
                {
                    GetComponent<PlayerAliveState>().PlayerNotProgressing();
                    currentWallCollisionTime = 0;
                }
            }
        }
        else
        {
            currentWallCollisionTime = 0;
        }
    }
}
