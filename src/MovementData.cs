using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public static class MovementData
{
    /// <summary>
    /// Unknown keys read as 0 through GetMoveData, so a misspelt key silently yields zero movement
    /// values.
    /// </summary>
    public static Dictionary<string, float> moveData = new Dictionary<string, float>();

    // state changing tool to store the player's moving state
    public static PlayerStates.CURRENT_MOVEMENT player_movement_state = PlayerStates.CURRENT_MOVEMENT.RUNNING;

    // manually sets movement properties used for hot swapping/reading in JSON or dev debugging
    public static bool SetMoveData(string key, float value, bool log = true)
    {
        // log error if key is invalid
        if (string.IsNullOrEmpty(key))
        {
            ConsoleManager.LogError("SET MOVE DATA ERROR: key value is invalid!");
            return false;
        }

        // if the dict does not exist, then create it
        if (moveData == null)
        {
            moveData = new Dictionary<string, float>();
        }

        // make sure no duplicate keys exist
        if (!moveData.ContainsKey(key))
        {
            // New keys fall through to the assignment and log below as well.
            moveData.Add(key, value);
        }
        else
        {
            // if value already existed, return true as nothing needs to happen to it
            if (moveData[key] == value)
            {
                if (log)
                {
                    ConsoleManager.Log($"SET MOVE DATA LOG: '{key}' key has been set to {value}");
                }
                return true;
            }
        }

        // set key's value
        moveData[key] = value;

        // log out to console
        if (log)
        {
            ConsoleManager.Log($"SET MOVE DATA LOG: '{key}' key has been set to {value}", Color.green);
        }

        // return success
        return true;
    }

    // returns the movement data's value from the given key. If it is not found, 0 will be returned.
    public static float GetMoveData(string key) 
    {
        // Throws if moveData was set to null and not yet recreated by a setter.
        if (moveData.ContainsKey(key))
        {
            return moveData[key];
        }
        ConsoleManager.LogError($"GET MOVE DATA ERROR: key '{key}' was not found!");
        return 0;
    }

    // Set the move data from a JSON string
    public static bool SetDataFromJSON(string json)
    {
        // get MoveData instance from json string
        JSONMovementData json_move_data = JsonUtility.FromJson<JSONMovementData>(json);

        // if movedata is invalid, return an error
        if (json_move_data == null)
        {
            ConsoleManager.LogError("SET MOVE DATA FROM JSON ERROR: json data is invalid!");
            return false;
        }

        // load up each item to movedata
        SetMoveData("horizontal_speed", json_move_data.horizontal_speed);
        SetMoveData("floor_jump_power_x", json_move_data.floor_jump_power_x);
        SetMoveData("floor_jump_power_y", json_move_data.floor_jump_power_y);
        SetMoveData("wall_jump_power_x", json_move_data.wall_jump_power_x);
        SetMoveData("wall_jump_power_y", json_move_data.wall_jump_power_y);
        SetMoveData("jump_magnitude", json_move_data.jump_magnitude);
        SetMoveData("compensation_magnitude", json_move_data.compensation_magnitude);
        SetMoveData("player_gravity", json_move_data.player_gravity);

        // return
        return true;
    }

    public static void SetDefaultValues()
    {
        // set empty dict
        if (moveData == null)
        {
            moveData = new Dictionary<string, float>();
        }

        // set all the default MoveData values
        SetMoveData("horizontal_speed", 300/50f);
        SetMoveData("floor_jump_power_x", 550);
        SetMoveData("floor_jump_power_y", 60);
        SetMoveData("wall_jump_power_x", 105);
        SetMoveData("wall_jump_power_y", 250);
        SetMoveData("jump_magnitude", 6.5f);
        SetMoveData("compensation_magnitude", 1);
        SetMoveData("player_gravity", -1900);
    }
}
