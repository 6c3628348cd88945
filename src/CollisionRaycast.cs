using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Casts three parallel rays per side against the "CollisionZone" layer and reports a side as hit
/// if any ray hits.
/// </summary>
public class CollisionRaycast:MonoBehaviour
{
    public float hit_distance = 8f;
    public float ray_division = 2.35f;
    /// <summary>
    /// ray_location is a world-unit offset pulling the outer rays toward the middle ray; with the
    /// default 21 it must be small next to the sprite size or the outer rays cross past it.
    /// </summary>
    public float ray_location = 21f;
    private float sprite_height;
    private float sprite_width;


    // Start is called before the first frame update
    void Start()
    {
        sprite_height = GetComponent<SpriteRenderer>().bounds.size.y;
        sprite_width = GetComponent<SpriteRenderer>().bounds.size.x;
    }

    // generates 3 rays that are the same distance wide apart and is used for better triplet raycast collisions with walls
    public List<Vector2> generateCollisionRays(float[] ray_left_pos, float[] ray_mid_pos, float[] ray_right_pos)
    {
        // Only empty arrays are rejected; each array needs at least two elements (x, y) or
        // indexing below throws.
        if (ray_left_pos.Length == 0 || ray_mid_pos.Length == 0 || ray_right_pos.Length == 0)
        {
            throw new UnityException("PlayerMovement invalid positions for collision rays");
        }

        // create new rays
        List<Vector2> rays = new List<Vector2>();
        Vector2 ray_left = new Vector2(ray_left_pos[0], ray_left_pos[1]);
        Vector2 ray_mid = new Vector2(ray_mid_pos[0], ray_mid_pos[1]);
        Vector2 ray_right = new Vector2(ray_right_pos[0], ray_right_pos[1]);

        // add to rays and return
        rays.Add(ray_left);
        rays.Add(ray_mid);
        rays.Add(ray_right);
        return rays;
    }

    // generates a list of 3 raycasts
    public List<RaycastHit2D> generateRaycastHitMask(List<Vector2> rays, Vector2 direction, float hit_distance, string mask)
    {
        List<RaycastHit2D> raycast_hits = new List<RaycastHit2D>();
        // Expects at least three rays; extra entries are ignored.
        RaycastHit2D right_side_1_hit = Physics2D.Raycast(rays[0], direction, hit_distance, LayerMask.GetMask(mask));
        RaycastHit2D right_side_2_hit = Physics2D.Raycast(rays[1], direction, hit_distance, LayerMask.GetMask(mask));
        RaycastHit2D right_side_3_hit = Physics2D.Raycast(rays[2], direction, hit_distance, LayerMask.GetMask(mask));
        
        raycast_hits.Add(right_side_1_hit);
        raycast_hits.Add(right_side_2_hit);
        raycast_hits.Add(right_side_3_hit);

        return raycast_hits;
    }

    public void debugTripletRays(List<Vector2> rays, Vector2 direction)
    {
        // Draws with the field hit_distance, not the distance used for the cast, so the drawn
        // length can differ from what was tested.
        Debug.DrawRay(rays[0], direction * hit_distance, Color.green);
        Debug.DrawRay(rays[1], direction * hit_distance, Color.green);
        Debug.DrawRay(rays[2], direction * hit_distance, Color.green);
    }

    // checks if triplet rays hit the given direction, position of rays, distance of rays, and mask to collide with
    public bool doesRayHit(List<float[]> ray_positions, Vector2 direction, float hit_distance, string mask, bool debug = false)
    {
        // create rays and collisions
        List<Vector2> rays = generateCollisionRays(ray_positions[0], ray_positions[1], ray_positions[2]);
        List<RaycastHit2D> rays_hit = generateRaycastHitMask(rays, direction, hit_distance, mask);
        if (debug)
        {
            debugTripletRays(rays, direction);
        }
        // return if one side is true
        return (rays_hit[0].collider || rays_hit[1].collider || rays_hit[2].collider) ? true : false;
    }

    // right side ray positions
    private List<float[]> createRightSideRays()
    {
        List<float[]> positions = new List<float[]>();
        
        // Right Ray =================================================
        // x position
        float right_x_pos = transform.position.x + (sprite_width / ray_division);
        // y position
        float right_y_pos = transform.position.y + (sprite_height / ray_division) - ray_location;

        // set right ray
        positions.Add(new float[] {right_x_pos, right_y_pos});

        // Middle Ray =================================================
 
        // x position
        float right_x_pos_mid = transform.position.x + (sprite_width / ray_division);
        // y position
        float right_y_pos_mid = transform.position.y;

        positions.Add(new float[] {right_x_pos_mid, right_y_pos_mid});
        

        // Left Ray =================================================
        // x position
        float right_x_pos_2 = transform.position.x + (sprite_width / ray_division);
        // y position
        float right_y_pos_2 = transform.position.y - (sprite_height / ray_division) + ray_location;
    
        // set left ray
        positions.Add(new float[] {right_x_pos_2, right_y_pos_2});

        return positions;
    }

    // left side ray positions
    private List<float[]> createLeftSideRays()
    {
        List<float[]> positions = new List<float[]>();
        
        // Right Ray =================================================
        // x position
        float left_x_pos = transform.position.x - (sprite_width / ray_division);
        // y position
        float left_y_pos = transform.position.y + (sprite_height / ray_division) - ray_location;

        // set right ray
        positions.Add(new float[] {left_x_pos, left_y_pos});

        // Middle Ray =================================================
 
        // x position
        float left_x_pos_mid = transform.position.x - (sprite_width / ray_division);
        // y position
        float left_y_pos_mid = transform.position.y;

        positions.Add(new float[] {left_x_pos_mid, left_y_pos_mid});
        

        // Left Ray =================================================
        // x position
        float left_x_pos_2 = transform.position.x - (sprite_width / ray_division);
        // y position
        float left_y_pos_2 = transform.position.y - (sprite_height / ray_division) + ray_location;
    
        // set left ray
        positions.Add(new float[] {left_x_pos_2, left_y_pos_2});

        return positions;
    }

    // top side ray positions
    private List<float[]> createTopSideRays()
    {
        List<float[]> positions = new List<float[]>();
        
        // Left Ray =================================================
        // x position
        float right_x_pos = transform.position.x - (sprite_width / ray_division) + ray_location;
        // y position
        float right_y_pos = transform.position.y + (sprite_height / ray_division);

        // set left ray
        positions.Add(new float[] {right_x_pos, right_y_pos});

        // Middle Ray =================================================
 
        // x position
        float right_x_pos_mid = transform.position.x;
        // y position
        float right_y_pos_mid = transform.position.y + (sprite_height / ray_division);

        positions.Add(new float[] {right_x_pos_mid, right_y_pos_mid});
        

        // Right Ray =================================================
        // x position
        float right_x_pos_2 = transform.position.x + (sprite_width / ray_division) - ray_location;
        // y position
        float right_y_pos_2 = transform.position.y + (sprite_height / ray_division);
    
        // set right ray
        positions.Add(new float[] {right_x_pos_2, right_y_pos_2});

        return positions;
    }

    // bottom side ray positions
    private List<float[]> createBottomSideRays()
    {
        List<float[]> positions = new List<float[]>();
        
        // Left Ray =================================================
        // x position
        float right_x_pos = transform.position.x - (sprite_width / ray_division) + ray_location;
        // y position
        float right_y_pos = transform.position.y - (sprite_height / ray_division);

        // set left ray
        positions.Add(new float[] {right_x_pos, right_y_pos});

        // Middle Ray =================================================
 
        // x position
        float right_x_pos_mid = transform.position.x;
        // y position
        float right_y_pos_mid = transform.position.y - (sprite_height / ray_division);

        positions.Add(new float[] {right_x_pos_mid, right_y_pos_mid});
        

        // Right Ray =================================================
        // x position
        float right_x_pos_2 = transform.position.x + (sprite_width / ray_division) - ray_location;
        // y position
        float right_y_pos_2 = transform.position.y - (sprite_height / ray_division);
    
        // set right ray
        positions.Add(new float[] {right_x_pos_2, right_y_pos_2});

        return positions;
    }

    public List<bool> returnRaycastIntersect()
    {
        // do right side check
        List<float[]> right_ray_pos = createRightSideRays();
        // Debug drawing is on for every side, so rays are drawn each call in the Scene view.
        bool right_side_collides = doesRayHit(right_ray_pos, Vector2.right, hit_distance, "CollisionZone", true);

        // do left side check
        List<float[]> left_ray_pos = createLeftSideRays();
        bool left_side_collides = doesRayHit(left_ray_pos, Vector2.left, hit_distance, "CollisionZone", true);

        // do top side check
        List<float[]> top_ray_pos = createTopSideRays();
        bool top_side_collides = doesRayHit(top_ray_pos, Vector2.up, hit_distance, "CollisionZone", true);

        // do bottom side check
        List<float[]> bottom_ray_pos = createBottomSideRays();
        bool bottom_side_collides = doesRayHit(bottom_ray_pos, Vector2.down, hit_distance, "CollisionZone", true);

        // return list of bools
        List<bool> collisions = new List<bool>();
        // Same right, left, top, bottom order as the overlap-box and trigger checks.
        collisions.Add(right_side_collides);
        collisions.Add(left_side_collides);
        collisions.Add(top_side_collides);
        collisions.Add(bottom_side_collides);

        return collisions;
    }
}
