/// <summary>
/// Level files store the integer value as objectID. SaveLoadManager finds platform lines by the
/// raw text "objectID\":3", so BLOCK must stay 3.
/// </summary>
public enum OBJECT_TYPE
{
    MAIN = 0,
    START = 1,
    END = 2,
    BLOCK = 3,
    PROP = 4,
    TRIGGER = 5,
    CAM_POINT = 6,
    KILL_BOX = 7,
    CAM_PEEK = 8,
    OBSTACLE = 9,
    NONE = 10
}
