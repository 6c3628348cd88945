// Stand-in for the Creature animation runtime's game agent and game controller (the runtime is
// not on this machine): the controller hands its renderer to its agent, calls the agent's
// initState at Start and updateStep every frame.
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
    public CreatureGameAgent creature_agent;

    private void Start()
    {
        if (creature_agent != null)
        {
            creature_agent.game_controller = this;
            creature_agent.initState();
        }
    }

    private void Update()
    {
        if (creature_agent != null)
        {
            creature_agent.updateStep();
        }
    }
}
