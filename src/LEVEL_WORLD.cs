/// <summary>
/// Cast from the 1-based world number; the names also make the world playlist clips ("LAB_0").
/// </summary>
public enum LEVEL_WORLD
{
    LAB = 1,
    JUNGLE,
    FIRE,
    SPACE,
    DARK
}
