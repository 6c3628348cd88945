/// <summary>
/// Level files store triggers as "[number]-[type name]-[param]", the type read back with Enum.Parse.
/// </summary>
public enum LEVEL_TRIGGER_TYPE
{
    SPAWN_POOLED_OBJECT,
    BOSS_SPAWN_MISSILE,
    BOSS_PLAY_ANIMATION,
    BOSS_FIRE_LAZOR,
    BOSS_IN,
    BOSS_OUT
}
