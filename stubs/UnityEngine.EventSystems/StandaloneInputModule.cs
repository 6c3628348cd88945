// Stand-in for Unity's UnityEngine.EventSystems.StandaloneInputModule (the engine is not on this machine): the base
// of ExtendedStandaloneInputModule. The host has no mouse or touch, so no pointer ever has event data to return.
namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : UIBehaviour
    {
        public const int kMouseLeftId = -1;

        protected PointerEventData GetLastPointerEventData(int id)
        {
            return null;
        }
    }
}
