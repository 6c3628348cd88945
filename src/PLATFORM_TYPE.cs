/// <summary>
/// PlatformBuilder counts platforms in an int[3] indexed by this value, so there are exactly three.
/// </summary>
public enum PLATFORM_TYPE
{
    HORIZONTAL = 0,
    CEILING = 1,
    BLOCK = 2
}
