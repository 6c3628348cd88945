using UnityEngine;

[System.Serializable]
public class JSONMovementData
{
    // the players current movement state
    public PlayerStates.CURRENT_MOVEMENT player_movement_state;

    /// the horizontal forward speed of the player
    public float horizontal_speed = 150f;

    // the default power in the x axis of the jump
    public float floor_jump_power_x = 60f;

    // the default power in the y axis of the jump
    public float floor_jump_power_y = 60f;

    // the x component of the vector to use when jumping off a wall
    public float wall_jump_power_x = 60f;

    // the y component of the vector to use when jumping off a wall
    public float wall_jump_power_y = 60f;

    // Additional cushion to apply when falling
    public float jump_magnitude = 8;

    // the additional magnitude to apply to the player's velocity when switching dimensions
    public float compensation_magnitude = 1;

    // the gravity of the player
    public float player_gravity = -1900f;

    /// <summary>
    /// Fetches the player's current movement settings
    /// </summary>
    /// <returns>The player's movement settings.</returns>
    public static JSONMovementData GetJSONData()
    {
        // Every field is overwritten by MovementData's lookup, so the initialisers above only
        // apply when an instance is built some other way, such as by deserialisation.
        // player_movement_state is not set here and keeps its default.
        return new JSONMovementData()
        {
            horizontal_speed = MovementData.GetMoveData("horizontal_speed"),
            floor_jump_power_x = MovementData.GetMoveData("floor_jump_power_x"),
            floor_jump_power_y = MovementData.GetMoveData("floor_jump_power_y"),
            wall_jump_power_x = MovementData.GetMoveData("wall_jump_power_x"),
            wall_jump_power_y = MovementData.GetMoveData("wall_jump_power_y"),
            jump_magnitude = MovementData.GetMoveData("jump_magnitude"),
            compensation_magnitude = MovementData.GetMoveData("compensation_magnitude"),
            player_gravity = MovementData.GetMoveData("player_gravity")
        };
    }
}
