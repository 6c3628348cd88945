/// <summary>
/// Stores one int state per level in a flat array, reached either by raw index or by 1-based world
/// and level. For the latter, (world-1) times LEVEL_COUNT plus (level-1) is used; with a
/// LEVEL_COUNT of 8, world 2, level 3 is index 10.
/// </summary>
public struct LevelFileData
{
    public int[] fileStates;

    public LevelFileData(int levelCount)
    {
        fileStates = new int[levelCount];
    }

    public void SetFileState(int index, int state)
    {
        fileStates[index] = state;
    }

    public void SetFileState(int world, int level, int state)
    {
        world--;
        level--;

        fileStates[(world * LevelEditor.LEVEL_COUNT)+level] = state;
    }

    public int GetFileState(int world, int level)
    {
        world--;
        level--;

        return fileStates[(world * LevelEditor.LEVEL_COUNT) + level];
    }
}
