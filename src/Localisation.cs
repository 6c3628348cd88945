/*
 * Sets the text of the TextMeshPro UGUI component on this object to a translation looked up by id,
 * and picks its font from an override or the original. This runs on Start and on each enable.
 */
using TMPro;
using UnityEngine;

public class Localisation : MonoBehaviour
{
    /// <summary>
    /// A negative id, the default, leaves the text and font unchanged.
    /// </summary>
    public int id = -1;

    private TMP_FontAsset _fontAsset;
    private TextMeshProUGUI _textMeshPro;

    private void Awake()
    {
        _textMeshPro = GetComponent<TextMeshProUGUI>();
        // The starting font is cached so override lookups always begin from it, not from an
        // override applied earlier.
        _fontAsset = _textMeshPro.font;
    }

    private void OnEnable()
    {
        ApplyLocalisation();
    }

    private void Start()
    {
        ApplyLocalisation();
    }

    public virtual void ApplyLocalisation()
    {
        if (id < 0)
        {
            return;
        }

        _textMeshPro.text = LocalisationManager.GetTranslation(id);

        TMP_FontAsset fontaset;
        if (LocalisationManager.GetFontOverride(_fontAsset, out fontaset))
        {
            _textMeshPro.font = fontaset;
        }
        else
        {
            // With no override, the original font is restored, undoing any earlier override.
            _textMeshPro.font = _fontAsset;
        }
    }
}
