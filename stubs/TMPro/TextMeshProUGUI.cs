// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI and TMP_FontAsset (the package is not on this machine): keeps
// the text (which the host's `show` prints), colour and font asset. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = Color.white;

        public TMP_FontAsset font { get; set; }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }

    public class TMP_FontAsset : ScriptableObject
    {
    }
}
