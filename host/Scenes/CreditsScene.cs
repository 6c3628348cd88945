// Credits: the names roll, then the main menu.
public static partial class Scenes
{
    static void Credits() { Kit.MainCamera(); }
}
