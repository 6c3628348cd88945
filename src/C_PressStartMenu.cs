/*
 * Shows the press-start screen. Any key plays a bark and pulse animations, then after 1.25 seconds
 * a coroutine enables the main menu objects and deactivates this screen. If a NOSTARTSCREEN marker
 * object exists when the screen is enabled, the handoff starts at once and the marker is
 * destroyed. The screen also loads or creates the saved profile when none is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;

public class C_PressStartMenu : MonoBehaviour
{
	public Animator logoAnimator;
	public Animator bgAnimator;

	public GameObject playButton;

	public GameObject[] objectsToEnable;

	public GameObject[] objectsToDisable;

	private GameObject NSS;
	
    #region Setup Mono
	private void Awake()
	{
		InitPlayerProfile();
	}

	private void Start()
	{
		for (int i = 0; i < objectsToDisable.Length; i++) 
			objectsToDisable[i].SetActive(false);

		SoundManager.ApplyMusicVolume();
		SoundManager.PlayBGMusic("MenuPlaylist");
	}

   private void OnEnable()
   {
      Cursor.visible = true;
      playButton.SetActive(true);

      NSS = GameObject.Find("NOSTARTSCREEN");

      if(NSS)
      {
         SoundManager.PlayBGMusic("MenuPlaylist");
         GoToMainMenu();
         Destroy(NSS);
      }
   }

	private void InitPlayerProfile()
	{
		// Skips loading when a profile is already active.
		if (PlayerProfile.activeProfile != null)
			return;

		string player_name = "Demo_Player 2.0";
		PlayerProfile player_profile = null;
		SaveLoad.LoadPlayerProfile(ref player_profile, player_name);

		if (player_profile == null)
		{
			Debug.Log("no player profile found, creating new one");

			player_profile = new PlayerProfile(player_name, false);
			SaveLoad.SaveActivePlayerProfile();
		}
	}
    #endregion Setup Mono

    #region Update Mono
    /// <summary>
    /// Set on the first key press, so later presses do not restart the sound, animation and timer.
    /// </summary>
    bool pressPlay;
	private void Update()
	{
		// key input handling
		if (!pressPlay)
		{
			if (Input.anyKeyDown)
			{
			   OnPressButton();
			}
		}
	}
	#endregion

	#region Events
	void OnPressButton()
	{
		SoundManager.PlaySound("SFX_Bark_0");

		
		logoAnimator.SetTrigger("Pulse");
		bgAnimator.SetTrigger("Pulse");

		playButton.SetActive(false);

		pressPlay = true;

		Invoke("GoToMainMenu", 1.25f);
	}
	#endregion

	IEnumerator DelayEnable()
	{
		yield return new WaitForEndOfFrame();

		for (int i = 0; i < objectsToEnable.Length; i++) 
			objectsToEnable[i].SetActive (true);

		gameObject.SetActive(false);
	}
	/// <summary>
	/// Reached both from the timer in OnPressButton and from OnEnable when the marker exists.
	/// </summary>
	void GoToMainMenu()
	{
		StartCoroutine(DelayEnable());
	}
};
