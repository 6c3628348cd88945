// Stand-in for Unity's UnityEngine.UI.Text (the engine is not on this machine): keeps the text (which the host's
// `show` prints) and the font size. Nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : UIBehaviour
    {
        public string text { get; set; } = "";

        public int fontSize { get; set; } = 14;
    }
}
