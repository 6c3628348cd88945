// Play: the level scene that RuntimeLevelLoader fills from the current level's file.
public static partial class Scenes
{
    static void Play() { Kit.MainCamera(); }
}
