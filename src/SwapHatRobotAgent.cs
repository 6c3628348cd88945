/*
 * Drives a canvas creature renderer that starts hidden, plays an appear clip when shown, and falls
 * back to a looping idle clip once a countdown set by PlayAnimation runs out.
 */
using UnityEngine;

public class SwapHatRobotAgent : MonoBehaviour
{
    public CreatureCanvasRenderer r;
    
    private float idleTimer = 0f;

    void Start()
    {
        this.Hide();
    }
    
    public void Show()
    {
        r.enabled = true;
        PlayAnimation("Appear_HatRobot", false, 3f, true);
    }

    public void Hide()
    {
        r.enabled = false;
    }
    
    public void Update()
    {
        // Zero means no countdown is running; BackToIdle passes 0, so the idle clip never rearms
        // it.
        if (this.idleTimer <= 0)
        {
            return;
        }
        this.idleTimer -= Time.deltaTime;
        
        if (this.idleTimer <= 0)
        {
            this.BackToIdle();
        }
    }

    public void PlayAnimation(string animationClip, bool shouldLoop = false, float backToIdleTimer = 0f, bool force = false)
    {
        // While a countdown runs, only forced calls may play; Show forces its clip, so its
        // 3-second timer blocks unforced clips for 3 seconds.
        if (this.idleTimer > 0 && !force) {
            return;
        }

        r.should_loop = shouldLoop;
        r.BlendToAnimation(animationClip);

        if (backToIdleTimer > 0)
        {
            this.idleTimer = backToIdleTimer;
        }
    }

    void BackToIdle()
    {
        PlayAnimation("IdleLoop_HatRobot", true, 0f);
    }
}
