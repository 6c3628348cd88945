using UnityEngine;

/// <summary>
/// The compiled ink story to run for one language.
/// </summary>
[System.Serializable]
public class DialogueLanguage
{
    public LocalisationManager.LANGUAGE language;
    public TextAsset inkJSONAsset;
}
