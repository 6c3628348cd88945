using UnityEngine;

/// <summary>
/// One story character held by CharacterPool: its root, its Creature renderer, the animation names
/// it plays (by index) and the skin to swap to for each animation, and where it sits under a
/// speaker slot.
/// </summary>
[System.Serializable]
public class CharacterInfo
{
    public Transform transform;
    public CreatureRenderer renderer;
    public string[] animations;
    public string[] animationSkins;
    public Vector3 localOffset;
    public Vector3 localScale;
}
