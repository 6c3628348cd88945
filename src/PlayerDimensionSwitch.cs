/*
 * Shows the visual effect that plays on each dimension switch and keeps it over the player.
 * SwapDimension runs on the dimension switch event: it counts the switch in the profile and the
 * achievement stats, creates and plays the effect prefab, and remembers it as the current effect.
 * Update keeps that effect following the player and destroys it when its timeline stops. Both
 * Update and the reset handler destroy every "player_switch_anim" object whenever more than one
 * exists. Listeners are added in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.Playables;

public class PlayerDimensionSwitch : MonoBehaviour
{
    PugAnimationController animator;
    public GameObject switch_animation;
    private GameObject current_switch_animation;

    public PowerUpManager powerUpMngr;

    void Start()
    {
        this.animator = GetComponentInChildren<PugAnimationController>();
        GameManager.reset_switch_state.AddListener(OnResetSwitch);
        DimensionSwitch.dimension_switch_event.AddListener(SwapDimension);
    }

    void OnDestroy()
    {
        GameManager.reset_switch_state.RemoveListener(OnResetSwitch);
        DimensionSwitch.dimension_switch_event.RemoveListener(SwapDimension);
    }

    private void OnResetSwitch()
    {
        GameObject[] switch_animations = GameObject.FindGameObjectsWithTag("player_switch_anim");
        // With two or more effects, all of them are destroyed, the current one included; a single
        // effect is left alone.
        if (switch_animations.Length > 1)
        {
            foreach (GameObject obj in switch_animations)
            {
                Destroy(obj);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (current_switch_animation)
        {
            // The effect sits 0.5 above a normal-sized player and 0.05 above a small one, at z -4.
            if(!powerUpMngr.IsSmall)
                current_switch_animation.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.5f, -4);
            else
                current_switch_animation.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.05f, -4);
            // Once the director stops, the effect is destroyed; Unity then treats the reference as
            // null, so the check above skips it from the next frame on.
            if (current_switch_animation.GetComponent<PlayableDirector>().state != PlayState.Playing)
            {
                Destroy(current_switch_animation);       
            }
        }

        GameObject[] switch_animations = GameObject.FindGameObjectsWithTag("player_switch_anim");
        if (switch_animations.Length > 1)
        {
            foreach (GameObject obj in switch_animations)
            {
                Destroy(obj);
            }
        }
    }

    /// <summary>
    /// Handles swapping the dimension, plays appropriate animations and resets current world dimension state.
    /// </summary>
    private void SwapDimension()
    {
        if (PlayerProfile.activeProfile != null)
        {
            PlayerProfile.activeProfile.TotalSwitches++;
            // The stat is increased without committing; RetryLevel in GameManager later calls
            // CommitAsync.
            AchievementManager.Instance.IncrementStatAsync(
                AchievementDefinition.SwitchDimension,
                1,
                commit: false
            );
        }

        // Both cases create the same prefab, so the effect does not depend on which dimension is
        // current.
        switch (DimensionSwitch.current_world_dimension_state)
        {
            case (WORLD_DIMENSION.A):


                GameObject new_switch_animation = Instantiate(this.switch_animation);
                if (powerUpMngr.IsSmall)
                {
                    // A small player gets the effect at quarter scale and at a fixed y of 14.7.
                    new_switch_animation.transform.localScale = new Vector3(0.25f, 0.25f, 1);
                    new_switch_animation.transform.position = new Vector3(this.transform.position.x, 14.7f, -2);
                }
                new_switch_animation.GetComponent<PlayableDirector>().Play();
               
                current_switch_animation = new_switch_animation;
              
                break;
            case (WORLD_DIMENSION.B):


                GameObject new_switch_animation2 = Instantiate(this.switch_animation);
                if (powerUpMngr.IsSmall)
                {
                    new_switch_animation2.transform.localScale = new Vector3(0.25f, 0.25f, 1);
                    new_switch_animation2.transform.position = new Vector3(this.transform.position.x, 14.7f, -2);
                }
                new_switch_animation2.GetComponent<PlayableDirector>().Play();
      
                current_switch_animation = new_switch_animation2;

                break;
        }
    }
}
