/// <summary>
/// Named ids of lines in the language files (line N of languages/<LANGUAGE>.txt is id N), for
/// LocalisationManager.GetTranslation.
/// </summary>
public static class GameText
{
    // "Levels", the short label in front of a world's completed level count.
    public const int CollectibleLevelsShort = 213;
}
