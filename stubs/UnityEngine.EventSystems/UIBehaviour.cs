// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour (the engine is not on this machine): the base of the
// UI components, giving them the overridable Awake that ExtendedStandaloneInputModule overrides.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }
    }
}
