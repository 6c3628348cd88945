using UnityEngine;
using DarkTonic.MasterAudio;

public class PugAnimationController : MonoBehaviour
{
    /// <summary>
    /// Is our controller busy.
    /// </summary>
    public bool IsBusy
    {
        get
        {
            // busyTime runs down while the animation is updated, or is cleared by ClearBusyState
            // or an override.
            return this.busyTime > 0;
        }
    }

    /// <summary>
    /// Our main global movement component.
    /// </summary>
    public MovementController moveComponent;

    /// <summary>
    /// Last animation clip we played.
    /// </summary>
    private string currentAnim = "";

    /// <summary>
    /// CreatureRenderer used to control our CreatureRenderer component.
    /// </summary>
    private CreatureRenderer cr;

    /// <summary>
    /// When we are busy, we do not update animations.
    /// </summary>
    private float busyTime;

    /// <summary>
    /// Sprite renderer for pug hat.
    /// </summary>
    public SpriteRenderer hat;

    private void OnEnable()
    {
        LevelDataEventManager.OnCutsceneStarted += this.OnCutsceneStarted;
    }

    private void OnDisable()
    {
        LevelDataEventManager.OnCutsceneStarted -= this.OnCutsceneStarted;
    }
    private void Start()
    {
        this.cr = this.GetComponent<CreatureRenderer>();
        this.SetDimensionState(WORLD_DIMENSION.A);
        this.SetAnimation("Pug_Idle", false);
        GameManager.reset_switch_state.AddListener(OnResetSwitch);
        DimensionSwitch.dimension_switch_event.AddListener(OnSwapDimension);
        SetHat();
    }

    private void OnDestroy()
    {
        GameManager.reset_switch_state.RemoveListener(OnResetSwitch);
        DimensionSwitch.dimension_switch_event.RemoveListener(OnSwapDimension);
    }

    public void SetAnimation(string anim, bool overrideBusyState = false, bool loop = true, bool counter_clockwise = false, float blend_rate = 0.5f)
    {
        if (this.IsBusy && !overrideBusyState) {
            return;
        }
        else if (overrideBusyState)
        {
            // An override clears the busy state even when the animation is unchanged.
            this.busyTime = 0;
        }

        

        // Re-requesting the current clip is skipped, so the blend does not restart every frame.
        if (this.currentAnim == anim)
        {
            return;
        }
        else 
        {
            this.currentAnim = anim;
            this.cr.should_loop = loop;
            this.cr.counter_clockwise = counter_clockwise;
            // The blend is always 2; the blend_rate parameter is ignored.
            this.cr.BlendToAnimation(anim, 2);
        }
    }

    /// <summary>
    /// Tries to set busyly.
    /// </summary>
    /// <param name="newBusyTime">New busy time.</param>
    /// <param name="forceReset">If set to <c>true</c> force reset.</param>
    public bool SetBusy(float newBusyTime, bool forceReset = false)
    {
        // Returns false without changing anything while busy, unless forceReset is set.
        if (this.busyTime > 0 && !forceReset) {
            return false;
        }

        this.busyTime = newBusyTime;
        return true;
    }

    /// <summary>
    /// Clears the busy state.
    /// </summary>
    public void ClearBusyState()
    {
        this.busyTime = 0;
    }

    public void SetDimensionState(WORLD_DIMENSION dimension)
    {
        string skin = (dimension == WORLD_DIMENSION.A) ? "GoodPug" : "BadPug";
        this.cr.EnableSkinSwap(skin, true);
    }
    /// <summary>
    /// Parameterless overload so Invoke can call it by name. The skin follows the global dimension
    /// state when it runs.
    /// </summary>
    public void SetDimensionState()
    {
        var dimension = DimensionSwitch.current_world_dimension_state;
        string skin = (dimension == WORLD_DIMENSION.A) ? "GoodPug" : "BadPug";
        this.cr.EnableSkinSwap(skin, true);
    }

    /// <summary>
    /// Update our animation state based on our move components state.
    /// </summary>
    public void UpdatePugAnimationState()
    {
        switch (this.moveComponent.MoveState)
        {
            case MovementController.MOVE_STATE.STATE_MOVE:
            case MovementController.MOVE_STATE.STATE_DEAD:
            case MovementController.MOVE_STATE.STATE_CUTSCENE:
            case MovementController.MOVE_STATE.STATE_DELAY:
                // Moving, dead, cutscene and delay states all animate at 1.5 times the movement
                // speed multiplier.
                this.cr.local_time_scale = 1.5f * this.moveComponent.SpeedMultiplier;
                break;
            case MovementController.MOVE_STATE.STATE_PAUSED:
            case MovementController.MOVE_STATE.STATE_SWITCH:
                this.cr.local_time_scale = 0;
                break;
            default:
                break;
        }

        // do not update our animation if our time scale is 0
        if (this.cr.local_time_scale > 0) {
            this.busyTime = Mathf.Max(0f, this.busyTime - Time.deltaTime);
            this.UpdateAnimations();
        }
    }
    
    /// <summary>
    /// Update our current animation based on our state.
    /// </summary>
    protected virtual void UpdateAnimations()
    {
        string newAnim = "Pug_Idle";

        if (!this.moveComponent.IsGrounded)
        {
            newAnim = "Pug_Jump";
            if (moveComponent.Velocity.y < 0)
            {
                newAnim = "Pug_Falling";
            }
        }
        else 
        {
            if (Mathf.Abs(this.moveComponent.Velocity.x) > 0.5f)
            {
                newAnim = "Pug_Running";
                // Running overrides any busy state.
                this.SetAnimation("Pug_Running", true, true, false, 0);
                return;
            }
        }

        this.SetAnimation(newAnim, false, true, false);
    }
	
    private void UpdateAnimationSpeed()
    {
        if (DimensionSwitch.switching || this.moveComponent.frozen)
        {
            this.cr.local_time_scale = 0;
            return;
        }

        this.cr.local_time_scale = 1.5f * this.moveComponent.SpeedMultiplier;
    }

    public void SetHat()
    {
        PlayerProfile profile = PlayerProfile.activeProfile;
    }
    
    private void OnCutsceneStarted()
    {
        //set up so the player does not temporarily preform actions of another animation
        this.SetAnimation("Pug_Idle");
    }

    //handles dealying the switch animation transition
    private void OnSwapDimension()
    {
        // Freezes the animation and delays the skin swap by 0.25 s. Nothing shown here restores
        // the time scale; it is reset on the next UpdatePugAnimationState.
        cr.local_time_scale = 0;
        Invoke("SetDimensionState",0.25f);
    }
    private void OnResetSwitch()
    {
        SetDimensionState();
    }
}
