/*
 * Runs the in-game pause screen. Enabling it blurs the view and titles it with the current level,
 * and closing, retrying or exiting each remove the blur and reset Time.timeScale to 1. Closing
 * returns to the previous menu and, if GameManager has flagged a death or a completed level,
 * reopens the matching failed or complete menu through InGameMenu. Retry runs a short coroutine
 * that hides the menu before calling GameManager.RetryLevel. Exit loads the main menu scene after
 * leaving a persistent NOSTARTSCREEN marker that C_PressStartMenu uses to skip its press-start
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using Rewired;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class C_PauseMenu : Menu
{
	private GameObject gameManager;

	public GameObject settingsMenu;
	public GameObject previousMenu;
	public GameObject levelNameTitle;

	[SerializeField] private ProgressBar progressBar;

	TextMeshProUGUI tmp;

	[SerializeField] List<GameObject> coins = new List<GameObject>();

	int world;
	int level;

	bool isPaused;

	public bool IsPaused
	{
		get { return isPaused; }
	}

	InGameMenuNavigator navigator;

	public MobileBlur mobileBlur;

	Player player;

	[SerializeField]
	DarkTonic.MasterAudio.MasterAudio MAsoundSystem;
	void Start()
	{
		gameManager = GameObject.Find("LEVEL_MANAGER");

		// MenuScript is looked up two parents above this object; OnClickClose finds the same child
		// to reach InGameMenu.
		navigator = transform.parent.transform.parent.Find("MenuScript").GetComponent<InGameMenuNavigator>();

		// Adds every Coin- and PowerUp-tagged object in the scene to coins, after any entries set
		// in the Inspector.
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("Coin"))
		{
			coins.Add(g);
		}
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("PowerUp"))
		{
			coins.Add(g);
		}

		// player stays null if Rewired is not ready at Start, and Update then ignores the MenuBack
		// button.
		if (ReInput.isReady)
		{
			player = ReInput.players.GetPlayer(0);
		}
	}

	void Update()
	{
		if (player != null && player.GetButtonDown("MenuBack"))
		{
			OnClickClose();
		}
	}

	public void OnClickClose()
	{
		mobileBlur.enabled = false;

		Time.timeScale = 1.0f;

		SoundManager.PlaySound("SFX_Menu_Back");

		navigator.enabled = false;

		if (previousMenu)
		{
			previousMenu.SetActive(true);

			if (previousMenu.GetComponentInChildren<InGameMenuUI>())
			{
				previousMenu.GetComponentInChildren<InGameMenuUI>().PausePlayer(false);
			}
		}

		isPaused = false;

		OnPauseMenu(false, 1.0f);

		var inGameMenu = transform.parent.transform.parent.Find("MenuScript").GetComponent<InGameMenu>();

		// A triggered death takes precedence over a completed level; with neither, InGameMenu is
		// only marked justClosed.
		if (gameManager.GetComponent<GameManager>().deathTriggered)
		{
			inGameMenu.navigator.NavigatorOnLevelFailed();
			inGameMenu.navigator.enabled = true;
			inGameMenu.failedMenuBase.SetActive(true);
		}
		else if (gameManager.GetComponent<GameManager>().completedTriggered)
		{
			inGameMenu.navigator.NavigatorOnLevelEndReached();
			inGameMenu.navigator.enabled = true;
			inGameMenu.completeMenuBase.SetActive(true);
		}
		else
		{
			transform.parent.transform.parent.Find("MenuScript").GetComponent<InGameMenu>().justClosed = true;
		}

		Cursor.visible = false;
		self.SetActive(false);


	}

	void OnEnable()
	{
		mobileBlur.enabled = true;
		tmp = levelNameTitle.GetComponent<TextMeshProUGUI>();

		// world and level must be read before SetLevelText, which picks the title string from
		// them.
		level = RuntimeLevelLoader.instance.levelNumber;
		world = RuntimeLevelLoader.instance.worldNumber;

		progressBar.gameObject.SetActive(true);

		SetLevelText();
	}

	void SetLevelText()
	{
		if (Helper.IsTutorialStage(world, level))
		{
			tmp.SetText(LocalisationManager.GetTranslation(163));
		}
		else
		{
			// Each world has eight consecutive title strings starting at 114: world 2, level 3
			// gives 114 + 8 + 2 = 124.
			tmp.SetText(LocalisationManager.GetTranslation(114 + ((world - 1) * 8) + (level - 1)));
		}
	}

	public void OnClickRety()
	{
		mobileBlur.enabled = false;

		Time.timeScale = 1.0f;
		Cursor.visible = false;
		StartCoroutine(OnRetry());
	}

	public void OnClickRetryFromCheckpoint()
	{
		mobileBlur.enabled = false;

		Time.timeScale = 1.0f;
		Cursor.visible = false;
		StartCoroutine(OnRetry(false));
	}

	/// <summary>
	/// fromStart is true for a full restart and false for the checkpoint retry; the coroutine waits
	/// one frame after the sound before hiding the menu and retrying.
	/// </summary>
	IEnumerator OnRetry(bool fromStart = true)
	{
		SoundManager.PlaySound("SFX_Menu_Forward");

		yield return null;

		navigator.enabled = false;

		if (previousMenu)
			previousMenu.gameObject.SetActive(true);

		self.SetActive(false);
		isPaused = false;

		OnPauseMenu(false, 1.0f);

		if (gameManager == null)
		{
			ConsoleManager.LogError("GAME MANAGER IS NULL", false);
			yield break;
		}

		gameManager.GetComponent<GameManager>().RetryLevel(fromStart);

		if (fromStart)
			LevelDataEventManager.PlayerRetriedLevelFromStart();
		else
			LevelDataEventManager.PlayerRetriedLevelFromCheckpoint();
	}

	public void OnPauseMenu(bool paused, float MusicVol)
	{
		SoundManager.CheckPauseVolume(paused, MusicVol);
	}

	public void OnExitButtonClicked()
	{
		mobileBlur.enabled = false;

		// The empty NOSTARTSCREEN object survives the scene load; C_PressStartMenu finds it, goes
		// straight to the main menu and destroys it.
		GameObject temp = new GameObject();
		temp.name = "NOSTARTSCREEN";

		Object.DontDestroyOnLoad(temp);
		Time.timeScale = 1.0f;
		Cursor.visible = false;
		GameObject.Find("C_InGameMenus").SetActive(false);
		SaveLoad.SaveActivePlayerProfile();

		CharacterPool.CheckDestroy();

		bl_SceneLoaderUtils.GetLoader.LoadLevel("MainMenuScene");
	}
};
