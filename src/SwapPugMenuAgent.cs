using UnityEngine;

/// <summary>
/// Drives the menu pug with four countdowns: startTime holds the opening clip, switchTime spaces
/// out variety clips, animTime ends a variety clip, and sleepTime sends the pug to sleep.
/// </summary>
public class SwapPugMenuAgent : CreatureGameAgent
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

	//Set up good pug
	public override void initState()
	{
		
	}
	void Start () 
	{
		sceneHasStarted = true;
	}
	/// <summary>
	/// Runs on every re-enable, so coming back to the menu restarts the opening hold and the sleep
	/// countdown instead of carrying over old values.
	/// </summary>
	void OnEnable()
	{
		pugSleeping = false;
		sceneHasStarted = true;
		idleAnim = false;
		switchTime = 1;
		animTime = 1;
		startTime = 1f;
		sleepTime = 60f; // reset those times every time you enter
	}
	void RandomAnim()
	{
		CreatureRenderer creatureRenderer;

		creatureRenderer = game_controller.creature_renderer;
		// Set before the clip starts, so the next variety clip is timed from when this one begins.
		switchTime = Random.Range(5f, 25f); //Choose random time between 5 and 25 secs for the next animation to occur

		//random variety idle animations
		switch (Random.Range(0,5))
		{
			case 0:
				animTime = 3;
				creatureRenderer.should_loop = false;
				creatureRenderer.BlendToAnimation("GoodPug_IdleVariety01", 0.1f); //Variety animation that lasts 3 seconds, doesnt loop
				break;
			case 1:
				animTime = 0.8f;
				creatureRenderer.should_loop = true;
				creatureRenderer.BlendToAnimation("GoodPug_IdleBlink", 0.1f); //Variety animation that lasts 0.8 seconds, those looping, but this animation has the looping time so also uses 0.8 seconds
				break;
			case 2:
				animTime = 6;
				creatureRenderer.should_loop = true;
				creatureRenderer.BlendToAnimation("GoodPug_Surprised", 0.1f);//Variety animation that lasts 6 seconds, loops
				break;
			case 3:
				animTime = 3;
				creatureRenderer.should_loop = true; 
				creatureRenderer.BlendToAnimation("GoodPug_Derpy", 0.1f); //Variety animation that lasts 3 seconds, loops
				break;
			case 4:
				animTime = 1f;
				creatureRenderer.should_loop = false;
				creatureRenderer.BlendToAnimation("GoodPug_Derpy", 0.1f); //Variety animation that lasts 1 second, doesnt loop
				break; 
			default:
				break;
		}
	}
	void IdleAnim()
	{
		CreatureRenderer creatureRenderer;

		creatureRenderer = game_controller.creature_renderer;
		creatureRenderer.should_loop = true;
		creatureRenderer.BlendToAnimation("GoodPug_IdleLoop", 0.1f); // Idleloop animation
	}

	private void Update()
	{
		// All countdowns tick every frame whatever the state. The flags below decide which expiry
		// counts.
		animTime -= Time.deltaTime;
		switchTime -= Time.deltaTime;
		sleepTime -= Time.deltaTime;

		//Used to ensure intial animation stays sets
		if (sceneHasStarted && !idleAnim)
		{
			startTime -= Time.deltaTime; 
		}
		// Fires once after the opening hold. startTime is clamped to 0 and idleAnim is set, so it
		// stays off until OnEnable resets them. switchTime = 5 makes the first variety clip come 5
		// seconds after the idle loop starts.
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
			CreatureRenderer creatureRenderer;

			creatureRenderer = game_controller.creature_renderer;
			creatureRenderer.should_loop = true;
			creatureRenderer.BlendToAnimation("GoodPug_Sleep", 0.1f); //Go to sleep animation animation
			pugSleeping = true;
			idleAnim = false;
			sleepTime = 60; // if idle scene order isnt reset within 60 seconds then good pug goes to sleep
		}
	}
}
