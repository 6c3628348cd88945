/*
 * Loads the current language's text file from Resources and serves its lines by numeric id, and it
 * also resolves per-language font replacements. The language is held in static state, set from the
 * active player profile when there is one. Awake stores the instance and loads the file,
 * GetTranslation reads the instance's lines, and CycleLanguage steps the language, saves it to the
 * profile, reloads the file and tells every Localisation and FontLocalisation in the scene to
 * reapply.
 */
using UnityEngine;

using TMPro;

public class LocalisationManager : MonoBehaviour
{
	public enum LANGUAGE
	{
		NONE = -1,
		ENGLISH = 0,
		GERMAN,
		FRENCH,
		SPANISH,
		PORTUGUESE,
		CZECH,
		ITALIAN, 
		HUNGARIAN,
		LITHUANIAN,
	    POLISH,
	    RUSSIAN,
	    JAPANESE,
	    KOREAN,
	    CHINESETRADITIONAL,
	    CHINESENATIVE,

	}

    public static LocalisationManager instance;

    public static LANGUAGE currentLanguage { get; set; }

    private string[] elements;

    private static LocalisationFontOverrides _fontOverrides;


    void Awake()
    {
        instance = this; 
        Init();
    }

    private bool Init()
    {
        if (PlayerProfile.activeProfile != null)
        {
            currentLanguage = PlayerProfile.activeProfile.CurrentLanguage;
        }

        InitLanguageFile();

        // Reports whether a language is set; with no profile, the previous static value stays in
        // place.
        return currentLanguage != LANGUAGE.NONE;
    }
    public void InitLanguageFile()
    {
        if (currentLanguage == LANGUAGE.NONE)
        {
            return;
        }

        // The resource is named after the enum member, for example languages/GERMAN.
        TextAsset language = Resources.Load("languages/" + currentLanguage.ToString()) as TextAsset;


        if (string.Empty == language.text)
        {
            Debug.LogError("Text language file is empty");
        }

        // Splitting on CRLF or LF makes each line one entry, so id 0 is the first line and id 3 is
        // the fourth.
        elements = language.text.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.None);

        if (elements.Length == 0)
        {
            Debug.LogError("Split language text file failed");
        }
    }

    /// <summary>
    /// Get string by id
    /// </summary>
    public static string GetTranslation(int id)
    {
        // With no language set yet, loading is retried from the profile before an error string is
        // returned.
        if (currentLanguage == LANGUAGE.NONE && !instance.Init())
        {
            return "<LANGUAGE NONE ERROR>";
        }

        if (instance == null || id < 0 || id >= instance.elements.Length)
        {
            return "<STRING ID ERROR>";
        }

        return instance.elements[id];
    }

    public static bool GetFontOverride(TMP_FontAsset from, out TMP_FontAsset overr)
    {
        // Fonts are not overridden if user profiles are disabled.
        if (PlayerProfile.activeProfile == null)
        {
            overr = null;
            return false;
        }

        // The overrides asset is loaded on first use and kept in the static field for later calls.
        if (_fontOverrides == null)
        {
            _fontOverrides = LocalisationFontOverrides.LoadFromResources();
        }

        return _fontOverrides.TryGetOverride(PlayerProfile.activeProfile.CurrentLanguage, from, out overr);
    }

    public void CycleLanguage()
    {
        int lang = ((int)currentLanguage) + 1;
        // Steps through values 0 to 13 and wraps back to 0; from NONE (-1) the first step gives 0.
        if(lang >= 14)
        {
            lang = 0;
        }
        currentLanguage = (LANGUAGE)lang;

        if (PlayerProfile.activeProfile != null)
        {
            PlayerProfile.activeProfile.CurrentLanguage = currentLanguage;
        }

        InitLanguageFile();

        var localisations = GameObject.FindObjectsOfType<Localisation>();
        for (int i = 0; i < localisations.Length; i++)
        {
            localisations[i].ApplyLocalisation();
        }

        var fonts = GameObject.FindObjectsOfType<FontLocalisation>();
        for (int i = 0; i < fonts.Length; i++)
        {
            fonts[i].ApplyLocalisation();
        }
        
    }
}
