/*
 * Turns four contact flags into one shared surface value, surface_hit, which other code reads.
 */
using UnityEngine;

public class SurfaceCollision
{

    public enum SURFACE_HIT
    {
        RIGHT,
        RIGHT_FLOOR, RIGHT_TOP,
        LEFT, LEFT_FLOOR, LEFT_TOP,
        FLOOR, TOP, NONE
    }

    public static SURFACE_HIT surface_hit = SURFACE_HIT.NONE;

    public static bool climable_surface = false;

    //Works out which surface the player is touching
    public static void CalculateSurfaceCollision(bool right_hit, bool left_hit, bool top_hit, bool floor_hit)
    {
        // Floor corners are checked before top corners, and right before left; for example, right,
        // left and floor all true gives RIGHT_FLOOR.
        if (right_hit && floor_hit)
            surface_hit = SURFACE_HIT.RIGHT_FLOOR;
        else if (left_hit && floor_hit)
            surface_hit = SURFACE_HIT.LEFT_FLOOR;
        else if (right_hit && top_hit)
            surface_hit = SURFACE_HIT.RIGHT_TOP;
        else if (left_hit && top_hit)
            surface_hit = SURFACE_HIT.LEFT_TOP;
        else if (right_hit)
            surface_hit = SURFACE_HIT.RIGHT;
        else if (left_hit)
            surface_hit = SURFACE_HIT.LEFT;
        else if (top_hit)
            surface_hit = SURFACE_HIT.TOP;
        else if (floor_hit)
            surface_hit = SURFACE_HIT.FLOOR;
        else
            surface_hit = SURFACE_HIT.NONE;
    }


}
