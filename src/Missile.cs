/*
 * Pauses the missile's child animation and particles while a dimension switch runs and resumes
 * them when it ends. Listeners on the static switch events are added in Start and removed in
 * OnDestroy, so a destroyed missile gets no callbacks.
 */
using UnityEngine;

public class Missile : MonoBehaviour
{
    float animatorSpeed;
    void Start()
    {
        DimensionSwitch.dimension_stopped_switch_event.AddListener(OnSwitchExit);
        DimensionSwitch.dimension_switch_event.AddListener(OnSwitchBegin);
    }

    void OnDestroy()
    {
        DimensionSwitch.dimension_stopped_switch_event.RemoveListener(OnSwitchExit);
        DimensionSwitch.dimension_switch_event.RemoveListener(OnSwitchBegin);
    }

    private void OnSwitchBegin()
    {
        Animator anim = transform.GetComponentInChildren<Animator>();
        // The old speed is saved so OnSwitchExit can restore it exactly, since setting 0 halts
        // playback.
        animatorSpeed = anim.speed;
        anim.speed = 0;
        transform.GetComponentInChildren<ParticleSystem>().Pause(true);
    }

    private void OnSwitchExit()
    {
        transform.GetComponentInChildren<Animator>().speed = animatorSpeed;
        transform.GetComponentInChildren<ParticleSystem>().Play();
    }
}
