// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (the engine is not on this machine): the most recently
// enabled EventSystem is EventSystem.current, and it holds the selected GameObject. Nothing is drawn.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
