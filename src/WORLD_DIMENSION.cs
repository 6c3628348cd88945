/// <summary>
/// Level files store the integer value: 0 is A, 1 is B and 2 is neutral (both dimensions).
/// </summary>
public enum WORLD_DIMENSION
{
    A = 0,
    B = 1,
    NEUTRAL = 2
}
