/*
 * Animates the professor with three countdowns updated every frame: an opening delay before
 * idling, a switch timer that picks a random mood clip, and a clip timer that returns to the
 * neutral idle. Start plays the appear clip once, while OnEnable rearms the timers and flags so
 * the opening delay runs again each time the object is enabled.
 */
using UnityEngine;

/// <summary>
/// The agent for the professor character in our Hub.
/// </summary>
public class SwapProfessorAgentCanvas : MonoBehaviour {

    /// <summary>
    /// Seconds left before a random mood clip may start; only acted on while idling.
    /// </summary>
    float switchTime = 1f;
    float animTime = 0.8f;
    float startTime = 0.6f;
    public bool idleAnim = false; 
    private string currentClipName;
    private bool sceneHasStarted = false;
    private CreatureCanvasRenderer creature_renderer;

	void Start () {
        if (this.creature_renderer == null) {
            this.creature_renderer = this.GetComponent<CreatureCanvasRenderer>();
        }

		sceneHasStarted = true;
        this.creature_renderer.should_loop = false;
        this.creature_renderer.EnableSkinSwap("Happy", true);
        this.creature_renderer.BlendToAnimation("Appear Professor");
	}

	void OnEnable(){
		sceneHasStarted = true;
		this.idleAnim = false;
		switchTime = 1;
		animTime = 1;
		startTime = 0.6f;
	}

    void RandomAnim(){

    	switchTime = Random.Range(5f,10f);
    	// Integer Random.Range excludes 5, so cases 0 to 4 each have a one-in-five chance; Angry
    	// comes from both 0 and 3, and case 4 plays Happy without looping.
    	switch(Random.Range(0,5)){
    		case 0:
				animTime = 3;
				this.creature_renderer.should_loop = true;
                this.creature_renderer.EnableSkinSwap("Angry", true);
                this.creature_renderer.BlendToAnimation("Angry Professor");
    			break;
    		case 1:
				animTime = 3;
				this.creature_renderer.should_loop = true;
                this.creature_renderer.EnableSkinSwap("Happy", true);
                this.creature_renderer.BlendToAnimation("Happy Professor");
    			break;
            case 2:
                animTime = 3;
                this.creature_renderer.should_loop = true;
                this.creature_renderer.EnableSkinSwap("Shocked", true);
                this.creature_renderer.BlendToAnimation("Surprised Professor");
                break;
           	case 3:
				animTime = 3;
                this.creature_renderer.should_loop = true;
                this.creature_renderer.EnableSkinSwap("Angry", true);
                this.creature_renderer.BlendToAnimation("Angry Professor");
    			break;
    		case 4:
				animTime = 3;
                this.creature_renderer.should_loop = false;
                this.creature_renderer.EnableSkinSwap("Happy", true);
                this.creature_renderer.BlendToAnimation("Happy Professor");
    			break;
    	}

    }
    void IdleAnim(){
		this.creature_renderer.should_loop = true;
        this.creature_renderer.EnableSkinSwap("Default", true);
        this.creature_renderer.BlendToAnimation("Neutral Professor");
	}

    void Update()
    {
    	animTime-=Time.deltaTime;
		switchTime-=Time.deltaTime;
    	if(sceneHasStarted && !idleAnim){
			startTime-=Time.deltaTime;
    	}

    	// Fires once after the opening delay: with startTime at 0.6, about 0.6 s after enabling,
    	// the neutral idle starts and switchTime is set to 5.
    	if(startTime < 0f && !idleAnim){
			switchTime = 5f;
			animTime = 1;
			sceneHasStarted = false;
			startTime = 0;
			idleAnim = true;
			IdleAnim();
    	}
    	// After idling for switchTime seconds a mood clip plays; requiring sceneHasStarted to be
    	// false keeps this from firing before the opening delay is done.
    	if(switchTime <0f && idleAnim && !sceneHasStarted){
			sceneHasStarted = false;
    		idleAnim = false;
    		RandomAnim();
    	}

    	// A mood clip runs for animTime (3 s) and then returns to idle while switchTime (5 to 10
    	// s) is still positive, which leaves the remainder as idle time before the next pick.
    	if(animTime < 0f && switchTime > 0f && !idleAnim){
    		idleAnim = true;
    		animTime = 0;
    		IdleAnim();
    	}
    }
}
