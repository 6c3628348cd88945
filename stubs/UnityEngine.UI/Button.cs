// Stand-in for Unity's UnityEngine.UI.Button (the engine is not on this machine): onClick, and Press() for the host,
// which submits the button as the EventSystem does (only while it is enabled and its GameObject is active).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public void Press()
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            onClick.Invoke();
        }
    }
}
