using UnityEngine;

/// <summary>
/// Shared static state; values persist across scene loads unless reset.
/// </summary>
public class FallBehaviour
{
    // fall state
    public static PlayerStates.FALL_STATE fall_state = PlayerStates.FALL_STATE.GROUNDED;
    public static PlayerStates.FALL_STATE previous_fall_state = PlayerStates.FALL_STATE.GROUNDED;
    public static bool falling = false;
    public static bool fall_death = false;

    // time it takes for the player to die to a fall death. Death is checked in Death.cs
    public static float FALL_TIME = 1.5f;
    public static float fall_time_remaining = FALL_TIME;

    public static void calculateFallTime()
    {
        // If the player is falling, increase the falling_time to calculate the player's continuous fall time
        if (fall_state.Equals(PlayerStates.FALL_STATE.FALLING))
        {
            // Counts down only while FALLING; it is not reset when the fall stops.
            fall_time_remaining -= Time.deltaTime;

            // reset after fall_time seconds
            if (fall_time_remaining <= 0)
            {
                // Wraps back to FALL_TIME at zero, so it cycles every 1.5 seconds of continuous
                // fall.
                fall_time_remaining = FALL_TIME;
            }
        }
    }
}
