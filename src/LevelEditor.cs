/*
 * Shared constants for level editing: tile size and the world and level counts.
 */
using UnityEngine;

public class LevelEditor : MonoBehaviour
{
    public const float TILE_SIZE = 0.5f;
    public const int WORLD_COUNT = 8;
    public const int LEVEL_COUNT = 8;
}
