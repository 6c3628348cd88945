// Stand-in for Unity's UnityEngine.UI.Selectable and ColorBlock (the engine is not on this machine): Select() makes
// this object the EventSystem's selection; the colours and the highlight are only drawn, so they are just kept.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public ColorBlock colors { get; set; }

        public virtual void Select()
        {
            if (EventSystem.current == null)
            {
                return;
            }
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        // Unity switches to the highlighted look here; nothing is drawn, so there is nothing to change.
        public virtual void OnSelect(BaseEventData eventData)
        {
        }
    }

    public struct ColorBlock
    {
        public Color pressedColor { get; set; }
    }
}
