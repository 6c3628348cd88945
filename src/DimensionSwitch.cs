/*
 * Toggles the shared world dimension between A and B when input or the static switch_me flag asks
 * for it, then runs a short freeze. During the freeze, the main camera zooms in by a fixed step on
 * each unpaused frame until FREEZE_TIME has elapsed, then zooms back out to the size recorded at
 * player spawn. State lives in static fields, so other code can read the current dimension and
 * whether a switch is underway, and two static events report a switch starting and ending.
 * Switching is blocked for 0.8 seconds after each player spawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DimensionSwitch : MonoBehaviour
{
    /// <summary>
    /// Seeded from FREEZE_TIME at creation and reset to it each time a freeze ends.
    /// </summary>
    public float total_freeze_time_remaining = FREEZE_TIME;
    public bool freeze_time;
    bool unwind;
    public float camera_zoom_normal;
    public float animate_delta = 0.005f;
    public float next_update_delta;
    public float next_block_update_delay = 0.05f;
    public float switch_cool_off = 0.3f;
    private bool disableSwitch;

    public static WORLD_DIMENSION current_world_dimension_state = WORLD_DIMENSION.A;
    private Vector2 saved_velocity;
    public static float FREEZE_TIME = 0.3f;
    public static bool switch_me = false;
    public static bool switching = false;
    public static float current_switch_coolOff = 0f;

    public static UnityEvent dimension_switch_event = new UnityEvent();
    public static UnityEvent dimension_stopped_switch_event = new UnityEvent();

    void OnEnable()
    {
        LevelDataEventManager.OnPlayerSpawned += OnPlayerSpawned;
    }

    void OnDisable()
    {
        LevelDataEventManager.OnPlayerSpawned -= OnPlayerSpawned;
    }

    void OnDestroy()
    {
        GameManager.reset_switch_state.RemoveListener(OnResetSwitch);
    }

    void OnPlayerSpawned()
    {
        // Records the camera size as the zoom level to return to, and blocks switching until
        // DelayActivateSwitch clears the flag.
        disableSwitch = true;
        next_update_delta = next_block_update_delay;
        camera_zoom_normal = Camera.main.orthographicSize;
        SoundManager.PlaySound("SFX_Switch");
        // Taken off first, so repeated spawns keep a single listener; OnDestroy removes it.
        GameManager.reset_switch_state.RemoveListener(OnResetSwitch);
        GameManager.reset_switch_state.AddListener(OnResetSwitch);
        StartCoroutine(DelayActivateSwitch());
    }

    IEnumerator DelayActivateSwitch()
    {
        yield return new WaitForSeconds(0.8f);
        disableSwitch = false;
    }

    private float updateColourDelta(float current, bool direction)
    {
        float delta = 0f;
        // For example, current 0.5 with direction true returns about 0.6; only the returned value
        // carries the change.
        float range = 0.099999994f;

        if (direction)
        {
            delta = current = current + range;
        }
        else
        {
            delta = current = current - range;
        }

        return delta;
    }

    private void fadeEffect(LevelTile level_tile, bool direction)
    {

    }

    private void OnResetSwitch()
    {
        // A freeze still running ends on the next Update, which zooms back out and reports the
        // switch stopped.
        if (freeze_time)
        {
            total_freeze_time_remaining = 0f;
        }
        freeze_time = false;
        current_world_dimension_state = WORLD_DIMENSION.A;
    }

    public void initiate_switch()
    {
        // A request is ignored while a switch is underway or before any player exists.
        if (switching || LevelSessionData.player == null)
        {
            return;
        }
        // Clearing the input keeps a lingering SWITCH state from starting another switch once the
        // freeze ends.
        InputStates.input_type_state = InputStates.INPUT_TYPE.NONE;
        SoundManager.PlaySound("SFX_Switch");
        freeze_time = true;
        current_switch_coolOff = switch_cool_off;

        switch(current_world_dimension_state)
        {
            case WORLD_DIMENSION.A:
                current_world_dimension_state = WORLD_DIMENSION.B;
                break;
            case WORLD_DIMENSION.B:
                current_world_dimension_state = WORLD_DIMENSION.A;
                break;
        }
        // Listeners run after the state flips, so they read the new dimension, and switching is
        // still false while they run.
        dimension_switch_event.Invoke();
        switching = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The inner check belongs to this if. switch_me stays set until a switch is actually
        // attempted, so a request made during a freeze or during the spawn delay runs later.
        if(InputStates.input_type_state.Equals(InputStates.INPUT_TYPE.SWITCH) || switch_me)
            if(!freeze_time && !disableSwitch)
            {
                switch_me = false;
                initiate_switch();
            }

        if(freeze_time && GamePlayState.gameplay_state != GamePlayState.GAMEPLAY_STATE.PAUSE)
        {
            // The zoom is a fixed step per frame, not scaled by time: a 0.3 second freeze at 60
            // frames per second takes about 18 steps of 0.005, or 0.09 units in all, and unwinding
            // takes about as many frames.
            total_freeze_time_remaining -= Time.deltaTime;
            //animate camera zoom
            Camera.main.orthographicSize -= animate_delta;
        }

        if(current_switch_coolOff > 0f)
        {
            current_switch_coolOff -= Time.deltaTime;
        }

        // This also fires when OnResetSwitch cuts a freeze short by zeroing the remaining time.
        if(total_freeze_time_remaining <= 0f)
        {
            freeze_time = false;
            total_freeze_time_remaining = FREEZE_TIME;
            unwind = true;
            switching = false;
            dimension_stopped_switch_event.Invoke();
        }

        if(unwind)
        {
            // The last step may overshoot, so the size snaps back to the recorded value.
            if (Camera.main.orthographicSize >= camera_zoom_normal)
            {
                Camera.main.orthographicSize = camera_zoom_normal;
                unwind = false;
            }
            else
                Camera.main.orthographicSize += animate_delta;
        }
    }
}
