/// <summary>
/// Names four life states; UNSET is first, so it is the enum's default value.
/// </summary>
public enum ALIVE_STATE
{
    UNSET,
    SPAWNED,
    ALIVE,
    DEAD
}
