// Stand-in for Unity's UnityEngine.EventSystems.StandaloneInputModule (the engine is not on this machine): the base
// of ExtendedStandaloneInputModule. The host has no mouse or touch, so no pointer ever has event data to return.
// Each frame the submit action (the game's Rewired action "MenuSelect", as its input module is set up) submits the
// EventSystem's selected button.
using Rewired;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : UIBehaviour
    {
        public const int kMouseLeftId = -1;

        public string submitButton { get; set; } = "MenuSelect";

        protected PointerEventData GetLastPointerEventData(int id)
        {
            return null;
        }

        private void Update()
        {
            EventSystem system = EventSystem.current;
            if (system == null || system.currentSelectedGameObject == null)
            {
                return;
            }
            if (ReInput.players.GetPlayer(0).GetButtonDown(submitButton))
            {
                Button button = system.currentSelectedGameObject.GetComponent<Button>();
                if (button != null)
                {
                    button.Press();
                }
            }
        }
    }
}
