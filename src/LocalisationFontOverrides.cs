/*
 * Asset that holds, for each language, a list of font-to-font replacements plus a fallback font;
 * it is loaded from Resources under the name LocalisationFontOverrides. TryGetOverride finds the
 * entries for a language and asks each one for a replacement of the given font.
 */
using System;
using UnityEngine;


using TMPro;

[CreateAssetMenu]
public class LocalisationFontOverrides : ScriptableObject
{
    [Serializable]
    public class LanguageFontOverride
    {
        [Serializable]
        public class TargetedOverride
        {
            public TMP_FontAsset From;
            public TMP_FontAsset To;
        }

        public LocalisationManager.LANGUAGE Language;

        public TargetedOverride[] TargetedOverrides;
        public TMP_FontAsset Fallback;

        public TMP_FontAsset GetOverride(TMP_FontAsset fontAsset)
        {
            // The first entry whose From matches and whose To is set wins; if none matches,
            // Fallback is returned, and it may be null.
            foreach (var t in TargetedOverrides)
            {
                if (t.From == fontAsset && t.To != null)
                {
                    return t.To;
                }
            }

            return Fallback;
        }
    }

    [SerializeField]
    private LanguageFontOverride[] _overrides;

    public static LocalisationFontOverrides LoadFromResources()
    {
        return Resources.Load<LocalisationFontOverrides>("LocalisationFontOverrides");
    }


    public bool TryGetOverride(LocalisationManager.LANGUAGE language, TMP_FontAsset fontAsset, out TMP_FontAsset replacement)
    {
        // Entries are scanned in order; an entry for the language that yields null lets a later
        // entry for the same language still answer.
        foreach (var fontOverride in _overrides)
        {
            if (fontOverride.Language == language)               
            {
                var o = fontOverride.GetOverride(fontAsset);
                if (o != null)
                {
                    replacement = o;
                    return true;
                }
            }
        }

        replacement = null;
        return false;
    }
}
