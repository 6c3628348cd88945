/*
 * Holds the player's facing direction and movement phase in static fields, which Start resets to
 * facing right with no movement; the other enums only declare value sets.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerStates : MonoBehaviour {
    public enum PLAYER_DIRECTION { LEFT, RIGHT, NONE };
    public enum FALL_STATE { FALLING, GROUNDED, JUMPING };
    public enum PLAYER_WALL_STICK { CAN_STICK, CANNOT_STICK };
    public enum CURRENT_MOVEMENT { RUNNING, STARTED_JUMP, JUMPING, FINIHED_JUMP, NONE };
    public enum CURRENT_STICK { STARTED_STICK, STOPPED_STICK, STICKING, NO_STICK };

    public static PLAYER_DIRECTION player_direction_state;
    public static CURRENT_MOVEMENT player_movement_state;

    void Start()
    {
        player_direction_state = PLAYER_DIRECTION.RIGHT;
        player_movement_state = CURRENT_MOVEMENT.NONE;
    }

    void Update()
    {

    }
}
