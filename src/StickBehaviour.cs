using UnityEngine;

/// <summary>
/// Shared static wall-stick timer and states; STICK_TIME is 0.3 seconds.
/// </summary>
public class StickBehaviour
{
    // time that player sticks to the wall for
    public static float STICK_TIME = 0.3f;
    // time Metric of the player sticking to the wall
    public static float stick_time_remaining = STICK_TIME;
    // player's ability to stick to a wall
    public static PlayerStates.PLAYER_WALL_STICK player_wall_stick_state = PlayerStates.PLAYER_WALL_STICK.CANNOT_STICK;
    // player's active sticking to a wall
    public static PlayerStates.CURRENT_STICK player_current_stick_state = PlayerStates.CURRENT_STICK.NO_STICK;
}
