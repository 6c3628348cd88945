/// <summary>
/// A level number: row is the world and col the level.
/// </summary>
public struct RowCol
{
    public int row;
    public int col;

    public RowCol(int row, int col)
    {
        this.row = row;
        this.col = col;
    }
}
