/*
 * Swaps a TextMeshPro text's font for the current language's override, keeping the font it started
 * with so that switching to a language without an override restores it.
 */
using UnityEngine;

using TMPro;

public class FontLocalisation : MonoBehaviour
{

    private TMP_FontAsset _fontAsset;
    private TextMeshProUGUI _textMeshPro;


    void Awake()
    {
        _textMeshPro = GetComponent<TextMeshProUGUI>();
        // Cached once, before any override can replace it.
        _fontAsset = _textMeshPro.font;
    }

    private void OnEnable()
    {
        ApplyLocalisation();
    }

    // Use this for initialization
    void Start ()
    {
        ApplyLocalisation();
    }

    public virtual void ApplyLocalisation()
    {
        TMP_FontAsset replacement;
        if (LocalisationManager.GetFontOverride(_fontAsset, out replacement))
        {
            _textMeshPro.font = replacement;
        }
        else
        {
            _textMeshPro.font = _fontAsset;
        }
    }
}
