// Stand-in for the Creature animation runtime's game agent and game controller (the runtime is
// not on this machine): an agent reaches its renderer through its controller.
using UnityEngine;

public class CreatureGameAgent : MonoBehaviour
{
    public CreatureGameController game_controller;

    public virtual void initState()
    {
    }

    public virtual void updateStep()
    {
    }
}

public class CreatureGameController : MonoBehaviour
{
    public CreatureRenderer creature_renderer;
}
