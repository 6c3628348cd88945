/// <summary>
/// Level files store obstacles by name, read back with Enum.Parse.
/// </summary>
public enum OBSTACLE_TYPE
{
    NONE,
    SPIKE_UP,
    SPIKE_DOWN,
    SPIKE_LEFT,
    SPIKE_RIGHT,
    SPIKE_BLOCK_LEFT,
    SPIKE_BLOCK_RIGHT,
    SPIKE_BLOCK_UP,
    SPIKE_BLOCK_DOWN,
    SPIKE_BLOCK_LEFT_RIGHT,
    SPIKE_BLOCK_LEFT_RIGHT_UP,
    SPIKE_BLOCK_CROSS
}
