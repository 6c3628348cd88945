// Stand-in for Unity's UnityEngine.UI.Image (the engine is not on this machine): keeps sprite, colour and a
// fill amount held in 0..1. Nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Image : UIBehaviour
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }
}
