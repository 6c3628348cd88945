/*
 * Probes four thin boxes along the sprite's right, left, top and bottom edges against the "Floor"
 * layer and reports which of them touch something. Start caches the sprite's world size from its
 * SpriteRenderer bounds, and the edge positions and box sizes depend on it, so the result is only
 * meaningful after Start has run. Each probe goes from doesBoxOverlap to generateCollisionBox and
 * then getCollidingWithBox, and every probe built is appended to boxes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollisionOverlapBox:MonoBehaviour
{
    public struct Box
    {
        public Vector2 point;
        public Vector2 size;
        public float angle;
    }

    /// <summary>
    /// World-space sprite dimensions read once in Start; later changes to the sprite or scale are
    /// not picked up.
    /// </summary>
    private float sprite_height;
    private float sprite_width;
    /// <summary>
    /// Created in Start, so calling doesBoxOverlap before Start throws a NullReferenceException
    /// when it appends.
    /// </summary>
    public List<Box> boxes;

    // Start is called before the first frame update
    void Start()
    {
        boxes = new List<Box>();
        sprite_height = GetComponent<SpriteRenderer>().bounds.size.y;
        sprite_width = GetComponent<SpriteRenderer>().bounds.size.x;
    }

    public Box generateCollisionBox(Vector2 position, Vector2 size)
    {
        Box new_box;
        new_box.point = position;
        new_box.size = size;
        // Zero angle keeps every probe axis-aligned with the world.
        new_box.angle = 0f;
        return new_box;
    }

    public Collider2D getCollidingWithBox(Box box, string mask)
    {
        // OverlapBox reports at most one collider, so this only answers whether anything on the
        // layer is touched.
        return Physics2D.OverlapBox(box.point, box.size, box.angle, LayerMask.GetMask(mask));
    }

    public bool doesBoxOverlap(Vector2 position, Vector2 size, string mask)
    {
        Box new_box = generateCollisionBox(position, size);
        boxes.Add(new_box);
        Collider2D collider_box = getCollidingWithBox(new_box, mask);
        // Unity's Object-to-bool conversion is false for null, so a probe that hits nothing
        // returns false.
        if (collider_box)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Centres the box 0.1 inside the right edge; with a sprite width of 1 that is
    /// transform.position.x + 0.4.
    /// </summary>
    private Vector2 createRightSideBoxPosition()
    {
        // x position
        float x_position = transform.position.x + ((sprite_width / 2) - 0.1f);

        // y position
        float y_position = transform.position.y;

        // return
        return new Vector2(x_position, y_position);

    }

    private Vector2 createLeftSideBoxPosition()
    {
        // x position
        float x_position = transform.position.x - ((sprite_width / 2) - 0.1f);

        // y position
        float y_position = transform.position.y;

        // return
        return new Vector2(x_position, y_position);
    }

    private Vector2 createTopSideBoxPosition()
    {
        // x position
        float x_position = transform.position.x;

        // y position
        float y_position = transform.position.y + ((sprite_height / 2) - 0.1f);

        // return
        return new Vector2(x_position, y_position);

    }

    private Vector2 createBottomSideBoxPosition()
    {
        // x position
        float x_position = transform.position.x;

        // y position
        float y_position = transform.position.y - ((sprite_height / 2) - 0.1f);

        // return
        return new Vector2(x_position, y_position);

    }

    /// <summary>
    /// Side boxes are 0.15 wide and 0.2 shorter than the sprite; top and bottom boxes are 0.3
    /// narrower. The result order is right, left, top, bottom.
    /// </summary>
    public List<bool> returnBoxesOverlap()
    {
        string mask = "Floor";
        bool right_box = doesBoxOverlap(createRightSideBoxPosition(), new Vector2(0.15f, sprite_height - 0.2f), mask);
        bool left_box = doesBoxOverlap(createLeftSideBoxPosition(), new Vector2(0.15f, sprite_height - 0.2f), mask);
        bool top_box = doesBoxOverlap(createTopSideBoxPosition(), new Vector2(sprite_width - 0.3f, 0.15f), mask);
        bool bottom_box = doesBoxOverlap(createBottomSideBoxPosition(), new Vector2(sprite_width - 0.3f, 0.15f), mask); 

        // return
        List<bool> collisions = new List<bool>();
        collisions.Add(right_box);
        collisions.Add(left_box);
        collisions.Add(top_box);
        collisions.Add(bottom_box);

        return collisions;
    }


    private void OnDrawGizmos()
    {
    }
}
