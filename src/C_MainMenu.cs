/*
 * Drives the title menu. On start it loads or creates the saved profile and labels the play button
 * as play or resume. Each sub-screen (level select, shop, profile or settings) is opened by hiding
 * the start screen and storing its state in the static currentMenu, so the shared back button can
 * ask that screen to close. Starting play either continues from the profile's next available level
 * or, for a profile with no completed levels, plays the intro video and loads the Play scene when
 * a timer runs out or Jump is pressed. Input from Rewired player 0 is polled each frame while this
 * component is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine.Playables;
using UnityEngine.UI;
using TMPro;
using System;
using Rewired;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;

/// <summary>
/// Which menu screen is open; C_MainMenu.currentMenu holds it and OnReturnToMainMenuClicked
/// switches on it to pick the screen to close.
/// </summary>
public enum MENU_STATE
{
	PRESS_START,
	MENU_MAIN,
	MENU_LEVEL_SELECT,
	MENU_PROFILE,
	MENU_RETURN,
	MENU_SHOP,
	MENU_SETTINGS,
	MENU_ACHIEVEMENTS,
	MENU_IN_GAME
}

public class C_MainMenu : Menu
{
	private void Awake()
	{
		Cursor.visible = true;
	}

	private void OnEnable()
	{
		// Clears the ReplayTut preference every time the menu is enabled.
		if (PlayerPrefs.HasKey("ReplayTut"))
		{
			PlayerPrefs.DeleteKey("ReplayTut");
		}

		// On the first enable this runs before Start, which loads the profile a second time; later
		// re-enables reload it and refresh the greeting.
		InitPlayerProfile();
	}

	public void CheckPlayButtonState()
	{
		// Returns early until Start has filled playButtonTexts from the play button's children,
		// and also when that button has no TextMeshPro children.
		if (playButtonTexts == null || playButtonTexts.Count <= 0)
		{
			return;
		}

		// A profile with GameStarted above zero (StartNewGame sets it to 1) gets the resume label;
		// no active profile, or a zero value, gets the play label.
		if (PlayerProfile.activeProfile != null && PlayerProfile.activeProfile.GameStarted > 0)
		{
			ResumeButton();
		}
		else
		{
			PlayButton();
		}
	}

	private void Start()
	{
		
		firstLoad = true;

		backButton.SetActive(false);

		currentMenu = MENU_STATE.MENU_MAIN;

		GameObject go = GameObject.Find("Canvas/C_MainMenuScreen/OtisFullImage");

		ControlPannel = GameObject.Find("Control Panel ").GetComponent<ControllerIconSwapper>();

		if (versionNumberText!=null)
		{
			versionNumberText.text = "v" + Application.version;
		}

		if (null != go)
		{
			pugDirector = go.GetComponent<PlayableDirector>();
		}

		player = ReInput.players.GetPlayer(0);

		videoPlayerAudioSource = Camera.main.gameObject.AddComponent<AudioSource>();

		time = 0.0f;

		moving = false;
		// The slide distance is the screen width in pixels: at 1920 wide and transitionSpeed 64, a
		// full slide takes 30 frames of UpdateMainMenuInput.
		max_offset = Screen.width;
		currentOffset = 0;
		showLevelSelect = false;

		transitionSpeed = 64;

		startY = startScreenBase.GetComponent<RectTransform>().position.y;
		levelY = startScreenBase.GetComponent<RectTransform>().position.y;

		startPos = startScreenBase.transform.position;
		levelPos = startScreenBase.transform.position;

		// Must be filled before CheckPlayButtonState below, which changes nothing while this list
		// is empty.
		playButtonTexts = playButton.GetComponentsInChildren<TextMeshProUGUI>().ToList();

		LevelDataEventManager.MainMenuLoaded();

		InitPlayerProfile();

		CheckPlayButtonState();

		navigator = GetComponent<MainMenuNavigator>();
		
		// The implicit bool test skips this when the CoinSystem field is unassigned, so the coin
		// display is hidden on the main menu only when it is set.
		if (CoinSystem)
			CoinSystem.SetActive(false);
		
		SoundManager.ApplyMusicVolume();
	}

	private void InitPlayerProfile()
	{
		// Adds SaveLoad to this object once; later calls find the existing component.
		if (GetComponent<SaveLoad>() == null)
		{
			gameObject.AddComponent<SaveLoad>();
		}

		string player_name = "Demo_Player 2.0";

		player_profile = null;
		// player_profile is cleared first, so a null after LoadPlayerProfile means no saved
		// profile was found under the fixed name.
		SaveLoad.LoadPlayerProfile(ref player_profile, player_name);

		if (player_profile == null)
		{
			Debug.Log("no player profile found, creating new one");

			player_profile = new PlayerProfile(player_name, false);
			SaveLoad.SaveActivePlayerProfile();
		}

		// Reads the name from PlayerProfile.activeProfile, not from the local player_profile
		// reference.
		profileNameText.text = string.Format("Hi, {0}!", PlayerProfile.activeProfile.GetPlayerProfileData().ProfileName);
	}

	private void Update()
	{
		// While the loading screen root is active, every Rewired map of player 0 is disabled, so
		// mapped actions report no input; the maps are re-enabled once it is hidden.
		if (loaderRoot.activeSelf)
			player.controllers.maps.SetAllMapsEnabled(false);
		else
			player.controllers.maps.SetAllMapsEnabled(true);

		// startingGame becomes true one second after InitNewGame; from then on the intro can be
		// skipped with Jump and the normal menu input is no longer polled.
		if (startingGame)
		{
			if (player.GetButtonDown("Jump"))
			{
				// Cancels the timed StartNewGame from InitNewGame so the Play scene is not loaded
				// a second time when that timer runs out.
				CancelInvoke("StartNewGame");

				SoundManager.PauseMusic();

				StartNewGame();
			}
		}
		else
		{
			UpdateMainMenuInput();
		}

		// Keeps the back button hidden whenever the start screen is showing.
		if (startScreenBase.gameObject.activeInHierarchy && backButton.activeInHierarchy)
			backButton.SetActive(false);
	}

	/// <summary>
	/// Plays the bark sound, advances the horizontal slide between the start and level-select
	/// screens while moving is set, and toggles the control panel's back and tutorial prompts to
	/// match which screen is active.
	/// </summary>
	private void UpdateMainMenuInput()
	{
		if (player.GetButtonDown("Bark0"))
		{
			SoundManager.PlaySound("SFX_Bark_1");
		}

		if (moving)
		{
			// Toward level select, currentOffset climbs by transitionSpeed each frame and is
			// clamped to max_offset, which ends the slide; the reverse branch counts down and
			// clamps to zero.
			if (showLevelSelect && currentOffset < max_offset)
			{
				currentOffset += transitionSpeed;

				if (currentOffset > max_offset)
				{
					currentOffset = max_offset;
					moving = false;
				}

				UpdateMenuPositions(transitionSpeed);
			}
			else if (!showLevelSelect && currentOffset > 0)
			{
				currentOffset -= transitionSpeed;

				if (currentOffset <= 0)
				{
					moving = false;
					currentOffset = 0;
				}

				// UpdateMenuPositions subtracts its value, so a positive step moves both screens
				// left and this negative step moves them back right.
				UpdateMenuPositions(-transitionSpeed);
			}
		}

      // Back prompts show on every screen except the start screen with level select hidden.
      if (startScreenBase.activeInHierarchy && !levelSelectScreenBase.activeInHierarchy)
      {
         ControlPannel.EnableDisableBackButtons(false);
      }
      else
      {
         ControlPannel.EnableDisableBackButtons(true);
      }

      if (levelSelectScreenBase.activeSelf)
		{
			ControlPannel.EnableDisableTutorialButtons(true);
		}
		else
		{
			ControlPannel.EnableDisableTutorialButtons(false);
		}
	}

	/// <summary>
	/// Both screens move by the same amount, so they stay a fixed distance apart.
	/// </summary>
	private void UpdateMenuPositions(int value)
	{
		startScreenBase.transform.position -= new Vector3(value, 0.0f, 0.0f);
		levelSelectScreenBase.transform.position -= new Vector3(value, 0.0f, 0.0f);
	}

	private void LoadGameScene()
	{
		// Prefers the loading-screen loader; without one, the Play scene is loaded directly with
		// no loading screen.
		if (bl_SceneLoaderUtils.GetLoader != null)
		{
			bl_SceneLoaderUtils.GetLoader.LoadLevel("Play");
		}
		else
		{
			ConsoleManager.LogWarning("Check loading screen prefab is active!");
			SceneManager.LoadScene("Play");
		}
	}

	private void StartNewGame()
	{
		ConsoleManager.Log("STARTING NEW GAME");
		if (PlayerProfile.activeProfile != null)
		{
			// A new game starts at world 1, level 0, and GameStarted = 1 makes
			// CheckPlayButtonState show the resume label on later visits.
			PlayerProfile.activeProfile.SetCurrentLevel(1, 0);
			PlayerProfile.activeProfile.GameStarted = 1;
		}

		LoadGameScene();
	}

	private void ContinueGame()
	{
		if (PlayerProfile.activeProfile == null)
			return;

		// 1-1 is the starting value passed by reference; GetNextAvailableLevelToPlay may overwrite
		// either number before it is stored as the current level.
		int world = 1;
		int level = 1;
		PlayerProfile.activeProfile.GetNextAvailableLevelToPlay(ref world, ref level);
		PlayerProfile.activeProfile.SetCurrentLevel(world, level);

		Debug.LogFormat("CONTINUING GAME FROM LEVEL {0}-{1}", world, level);
      
		LoadGameScene();
	}

	private void InitNewGame()
	{
		SoundManager.PauseAllAudio();
		// Fallback timer that starts the game if the intro is not skipped; Update cancels it when
		// Jump is pressed.
		Invoke("StartNewGame", 57.174f);

      Invoke("OnStartGame", 1.0f); //delay activation of press enter to continue

		if (canvas != null)
		{
			canvas.SetActive(false);
		}
		
		// Hides the object named WORLDS and switches the playlist to the intro clip before the
		// video starts.
		GameObject.Find("WORLDS").SetActive(false);
		SoundManager.SetPlaylistClip("Intro_Cutscene");
		introVideo.Play();
	}

	public void OnStartGameButtonClicked()
	{
		// A profile with any completed level continues from its next level; otherwise the
		// intro-video new-game path runs. Either way, the cursor is hidden afterwards.
		if (PlayerProfile.activeProfile.LevelsCompleted.Count > 0)
		{
			ContinueGame();
		}
		else
		{
			InitNewGame();
		}

		Cursor.visible = false;
	}

	private void OnStartGame()
	{
		startingGame = true;
	}

	public void OnPlayButtonClicked()
	{
		SoundManager.PlaySound("SFX_Menu_Forward");
		SoundManager.StopAllSounds("SFX_Bark_0");
		
		levelSelectScreen.gameObject.SetActive(true);
		startScreenBase.gameObject.SetActive(false);

		pug.SetActive(false);

		// Disabling this component stops Update, so the menu's own input handling and slide logic
		// pause while level select is open; the navigator is disabled too after being told about
		// the switch.
		enabled = false;
		navigator.NavigatorOnPlayButtonClicked();
		navigator.enabled = false;
		
		backButton.SetActive(true);
		currentMenu = MENU_STATE.MENU_LEVEL_SELECT;
	}

	/// <summary>
	/// Asks the sub-screen recorded in currentMenu to close through its own OnPressExitButton;
	/// MENU_IN_GAME and states with no case do nothing, but the back button is hidden in every
	/// case.
	/// </summary>
	public void OnReturnToMainMenuClicked()
	{
		switch (currentMenu)
		{
			case MENU_STATE.MENU_LEVEL_SELECT:
				LevelSelectManager lsm = levelSelectScreenBase.GetComponent<LevelSelectManager>();
				if (lsm != null)
				{
					lsm.OnPressExitButton();
				}
				break;
			case MENU_STATE.MENU_PROFILE:
				C_ProfileMenu pm = profileScreen.GetComponentInChildren<C_ProfileMenu>();
				if (pm != null)
				{
					pm.OnPressExitButton();
				}
				break;
			case MENU_STATE.MENU_SHOP:
				HatSelector hs = hatShopScreen.GetComponentInChildren<HatSelector>();
				if (hs != null)
				{
					hs.OnPressExitButton();
				}
				break;
			case MENU_STATE.MENU_SETTINGS:
				C_SettingsMenu sm = settingsScreen.GetComponentInChildren<C_SettingsMenu>();
				if (sm != null)
				{
					sm.OnPressExitButton();
				}
				break;
			case MENU_STATE.MENU_IN_GAME:
				break;
		}

		backButton.SetActive(false);
	}

	/// <summary>
	/// Follows the same steps as OnPlayButtonClicked: hide the start screen and pug, disable this
	/// component, notify the navigator, show the screen and back button, and record the state.
	/// </summary>
	public void OnShopButtonClicked()
	{
		ControlPannel.EnableDisableBackButtons(true);
		SoundManager.PlaySound("SFX_Menu_Forward");
		startScreenBase.gameObject.SetActive(false);

		pug.SetActive(false);

		enabled = false;
		navigator.NavigatorOnPlayButtonClicked();

		hatShopScreen.gameObject.SetActive(true);
		backButton.SetActive(true);
		currentMenu = MENU_STATE.MENU_SHOP;
	}

	public void OnProfileButtonClicked()
	{
		ControlPannel.EnableDisableBackButtons(true);
		SoundManager.PlaySound("SFX_Menu_Forward");
		profileScreen.gameObject.SetActive(true);
		startScreenBase.gameObject.SetActive(false);

		pug.SetActive(false);

		enabled = false;
		navigator.NavigatorOnPlayButtonClicked();

		backButton.SetActive(true);
		profileScreen.gameObject.SetActive(true);
		currentMenu = MENU_STATE.MENU_PROFILE;
	}

	public void OnAchievementsButtonClicked()
	{
		achievementsScreen.gameObject.SetActive(true);
	}

	public void OnExitButtonClicked()
	{
		// Saves the active profile before quitting.
		SaveLoad.SaveActivePlayerProfile();
		Application.Quit();
	}

	public void OnBackButtonClicked()
	{
		returnScreen.gameObject.SetActive(true);
		self.gameObject.SetActive(false);
	}

	public void OnSettingsClicked()
	{
		ControlPannel.EnableDisableBackButtons(true);
		SoundManager.PlaySound("SFX_Menu_Forward");
		settingsScreen.gameObject.SetActive(true);
		startScreenBase.gameObject.SetActive(false);

		pug.SetActive(false);

		navigator.NavigatorOnSettingsClicked();

		currentMenu = MENU_STATE.MENU_SETTINGS;
		backButton.SetActive(true);
	}

	public void OnMenuCycle()
	{
		pugAgent.WakeUp();
	}

	/// <summary>
	/// Sets every text under the play button to localised string 151; PlayButton does the same with
	/// string 1.
	/// </summary>
	public void ResumeButton()
	{
		foreach (TextMeshProUGUI buttonText in playButtonTexts)
		{
			buttonText.text = LocalisationManager.GetTranslation(151);
		}
	}

	public void PlayButton()
	{
		foreach (TextMeshProUGUI buttonText in playButtonTexts)
		{
			buttonText.text = LocalisationManager.GetTranslation(1);
		}
	}

   private bool showLevelSelect;
	/// <summary>
	/// Static, so the value is shared by every C_MainMenu instance; it starts as PRESS_START and
	/// Start sets MENU_MAIN.
	/// </summary>
	public static MENU_STATE currentMenu = MENU_STATE.PRESS_START;

	public GameObject startScreenBase;
	public GameObject levelSelectScreenBase;

	public GameObject levelSelectScreen;
	public GameObject hatShopScreen;
	public GameObject profileScreen;
	public GameObject achievementsScreen;
	public GameObject returnScreen;
	public GameObject settingsScreen;

	public GameObject playButton;

	public ControllerIconSwapper ControlPannel;

	public GameObject levelScreenExitButton;

	public Slider settingsMusicSlider;
	public Slider settingsSfxSlider;

	public Button settingsExitButton;
	public Button settingsLanguageButton;

	public GameObject multiplayerButton;
	public GameObject shopButton;
	public GameObject optionsButton;
	public GameObject ProfileButton;
	public GameObject exitButton;

	public GameObject egxText;

	public GameObject pug;

	public GameObject backButton;

	public TextMeshProUGUI profileNameText;
	public TextMeshProUGUI versionNumberText;

	public VideoPlayer introVideo;

	public GameObject canvas;

	public SwapPugMenuAgentCanvas pugAgent;

	public GameObject loaderRoot;

	private float startY;
	private float levelY;

	/// <summary>
	/// Slide progress in pixels, from 0 at the start screen to max_offset at level select.
	/// </summary>
	private int max_offset;
	private int currentOffset;

	private int transitionSpeed;

	private Vector3 startPos;
	private Vector3 levelPos;

	private bool moving;

	private List<TextMeshProUGUI> playButtonTexts = new List<TextMeshProUGUI>();

	private bool firstLoad = true;

	public MainMenuNavigator navigator;
	private float time;
	private VideoPlayer videoPlayer;
	private AudioSource videoPlayerAudioSource;

	private PlayableDirector pugDirector;

	private Localisation local;

	public Player player;
	public PlayerProfile player_profile;

	private int current;

	private bool halfWay;
	private bool finished;
	private bool hasPlayed;

	/// <summary>
	/// Set by OnStartGame; switches Update from menu input to the intro-skip check.
	/// </summary>
	private bool startingGame;

	private int index;

	private bool DemoButtonLock;

	[SerializeField]
	private GameObject SettingsPadlock;

	[SerializeField]
	private GameObject ShopPadlock;

	[SerializeField]
	private GameObject ProfilePadlock;

	[SerializeField]
	private GameObject CoinSystem;
};
