/// <summary>
/// Holds three states, numbered 0 to 2 in declaration order because none is given a value.
/// </summary>
public enum LEVEL_FILE_STATE
{
    INVALID,
    EMPTY,
    IN_PROGRESS
}
