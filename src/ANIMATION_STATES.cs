/// <summary>
/// Passed to the animator's "current_anim" integer.
/// </summary>
public enum ANIMATION_STATES
{
    WALKING = 0,
    JUMPING = 1
}
