using UnityEngine;

/// <summary>
/// Canvas version of the menu pug, with the same four countdowns. It also has WakeUp, which clears
/// sleep from outside.
/// </summary>
public class SwapPugMenuAgentCanvas : MonoBehaviour
{
	public bool initGoodPug = true;
	float switchTime = 1;
	float animTime = 0.8f;
	float startTime = 0.6f;
	float sleepTime = 60f;
	public bool idleAnim;
	string currentClipName;
	bool sceneHasStarted;
	public bool pugSleeping;
	
	/// <summary>
	/// Fetched in Awake from the same GameObject. OnEnable uses it straight away, and Awake runs
	/// before the first OnEnable.
	/// </summary>
	CreatureCanvasRenderer creature_renderer; //Canvas Renderer component needed to play animations

	/// <summary>
	/// Set up good pug on awake, inorder to set his anims
	/// </summary>
	void Awake ()
	{
		if (creature_renderer == null)
		{
			creature_renderer = GetComponent<CreatureCanvasRenderer> ( );
		}

		sceneHasStarted = true;
	}

	/// <summary>
	/// Initial animtion set up complete when Good Pugs input agents are active. When inputted again set all the variables back to default in case you go to sleep.
	/// </summary>
	void OnEnable()
	{
		// The opening clip. The 0.6 second startTime below holds it before the idle loop takes
		// over.
		creature_renderer.BlendToAnimation("GoodPug_MenuStart");
		pugSleeping = false;
		sceneHasStarted = true;
		idleAnim = false;
		switchTime = 1; // wake up if he is asleep so can set off new randomguy
		animTime = 1;
		startTime = 0.6f; // 0.6 becuuse anim time is 1 sec but others are blendign upwards
		sleepTime = 60; // reset those times every time you enter
	}
	
	/// <summary>
	/// Set off a random variety idle scene
	/// </summary>
	void RandomAnim()
	{
		switchTime = Random.Range(5f, 25f); //Choose random time between 5 and 25 secs for the next animation to occur

		//random variety idle animations
		switch (Random.Range(0,5))
		{
			case 0:
				animTime = 3;
				creature_renderer.should_loop = false;
				creature_renderer.BlendToAnimation("GoodPug_IdleVariety01"); //Variety animation that lasts 3 seconds, doesnt loop
				break;
			case 1:
				animTime = 0.8f;
				creature_renderer.should_loop = true;
				creature_renderer.BlendToAnimation("GoodPug_IdleBlink"); //Variety animation that lasts 0.8 seconds, loops
				break;
			case 2:
				animTime = 2;
				creature_renderer.should_loop = true;
				creature_renderer.BlendToAnimation("GoodPug_Surprised");//Variety animation that lasts 2 seconds, loops
				break;
			case 3:
				animTime = 1;
				creature_renderer.should_loop = true; 
				creature_renderer.BlendToAnimation("GoodPug_Derpy"); //Variety animation that lasts 1 second, loops
				break;
			case 4:
				animTime = 1f;
				creature_renderer.should_loop = false;
				creature_renderer.BlendToAnimation("GoodPug_Derpy"); //Variety animation that lasts 1 second, doesnt loop
				break; 
			default:
				break;
		}
	}
	
	/// <summary>
	/// Set off Idle loop animation
	/// </summary>
	void IdleAnim()
	{
		creature_renderer.should_loop = true;
		creature_renderer.BlendToAnimation("GoodPug_IdleLoop"); // Idleloop animation
	}

	private void Update()
	{
		// Countdowns
		animTime -= Time.deltaTime;
		switchTime -= Time.deltaTime;
		sleepTime -= Time.deltaTime;

		//Used to ensure intial animation stays sets
		if (sceneHasStarted && !idleAnim)
		{
			startTime -= Time.deltaTime; 
		}
		// Same opening-hold step as the non-canvas agent: it runs once per enable and starts the
		// first variety clip 5 seconds later.
		if (startTime < 0 && !idleAnim)
		{
			switchTime = 5;
			animTime = 1;
			sceneHasStarted = false;
			startTime = 0f;
			idleAnim = true;
			IdleAnim();
		}

		//Used to ensure random variety idle animations dont occur straight from the mene opening
		if (switchTime < 0 && idleAnim && !sceneHasStarted && !pugSleeping)
		{
			sceneHasStarted = false;
			idleAnim = false;
			RandomAnim();
		}


		// Used to exit random idle animations, only works if set timer ends, isnt sleeping, and isnt currently playing an idle animation
		if (animTime < 0 && !idleAnim && !pugSleeping)
		{
			
			idleAnim = true;
			animTime = 0;
			IdleAnim();
		}

		// used to determine if good pug goes to sleep
		if (sleepTime < 0 && idleAnim && !pugSleeping)
		{
			creature_renderer.should_loop = true;
			creature_renderer.BlendToAnimation("GoodPug_Sleep");// Go to sleep animation animation
			pugSleeping = true;
			idleAnim = false;
			sleepTime = 60; //if idle scene order isnt reset with 60 seconds then good pug goes to sleep
		}

	}


	//Used ot wake I chose to override any timers that are needed to make this happen
	public void WakeUp()
	{
		// I chose to overide stuff that was used for good pugs idle scenes
		sleepTime = 60; // always

		// sleepTime is reset before this return, so any call, awake or not, puts off sleep by a
		// full 60 seconds.
		if(!pugSleeping) // if not asleep then dont do anything
		{
			return;
		}
		sleepTime = 60; 
		pugSleeping = false;
		sceneHasStarted = false;
		idleAnim = false;
		// Waking goes straight to a variety clip, not the idle loop. With idleAnim false, the exit
		// step returns to the loop once animTime runs out.
		RandomAnim();

	}
}
