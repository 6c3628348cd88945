using UnityEngine;

/// <summary>
/// Picks a different string id per language instead of one shared id.
/// </summary>
public class LocalisationRange : Localisation
{

    public int[] ids = new int[11];

    override public void ApplyLocalisation()
    {
        // Used directly as an array index, so ids must have an entry for every language that can
        // be selected; NONE gives -1.
        int index = (int)LocalisationManager.currentLanguage;

        Debug.Log("INDEX: " + index);
        id = ids[index];
        base.ApplyLocalisation();
    }
}
