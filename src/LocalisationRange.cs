using UnityEngine;

/// <summary>
/// Picks a different string id per language instead of one shared id.
/// </summary>
public class LocalisationRange : Localisation
{

    public int[] ids = new int[15];

    override public void ApplyLocalisation()
    {
        // Used directly as an array index, so ids has an entry for every language; NONE gives -1,
        // which leaves the text untouched.
        int index = (int)LocalisationManager.currentLanguage;

        Debug.Log("INDEX: " + index);
        id = (index < 0) ? -1 : ids[index];
        base.ApplyLocalisation();
    }
}
