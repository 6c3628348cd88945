/*
 * Runs the settings panel: music and effects volume sliders, language cycling, credits, and going
 * back. Start attaches the slider listeners and gets the Rewired player. OnEnable hides the
 * previous menu and moves the sliders to the profile's volumes, and each slider change writes its
 * volume to the profile at once. The back input saves the profile and goes to the previous menu in
 * the "Play" scene, or to the main menu through a short coroutine in "MainMenuScene". A language
 * change sets a flag, so the main menu refreshes its play button when it is shown again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired;

public class C_SettingsMenu : Menu
{
    public string musicPlaylist = "MenuPlaylist";
    public Slider MusicLevelSlider;
    public Slider SoundEffectsSlider;

    public GameObject previousMenuBase;
    private MainMenuNavigator navigator;
    private Rewired.Player player;
    public GameObject mainMenu;
    public C_MainMenu c_mainMenu;
    [SerializeField] 
    private GameObject Settings;

    /// <summary>
    /// Set by the language button and cleared when the main menu is refreshed on return.
    /// </summary>
    private bool languageChanged;

    void Start()
    {
        var menuScript = GameObject.Find("C_MenuScript");
        if (menuScript)
        {
            navigator = menuScript.GetComponent<C_MainMenu>().navigator;
        }

        MusicLevelSlider.onValueChanged.AddListener(OnMusicLevelChanged);
        SoundEffectsSlider.onValueChanged.AddListener(OnSoundEffectsLevelChanged);

        if (ReInput.isReady)
        {
            player = ReInput.players.GetPlayer(0);
        }
    }

    void Update()
    {
        if (player != null)
        {
            if (player.GetButtonDown("MenuBack"))
            {
                if (SceneManager.GetActiveScene().name == "Play")
                {
                    OnReturnClicked();
                }
                else if (SceneManager.GetActiveScene().name == "MainMenuScene")
                {
                    OnPressExitButton();
                }

            }
        }
    }

    void OnEnable()
    {
        previousMenuBase.gameObject.SetActive(false);
        // Slider values are the profile volume divided by 10, so 70 gives 7; with no profile the
        // slider goes to 11. Setting value after Start has run can invoke the listeners when the
        // value differs.
        MusicLevelSlider.value = (PlayerProfile.activeProfile != null) ? PlayerProfile.activeProfile.MusicVolume * 10f / 100f : 11f;
        SoundEffectsSlider.value = (PlayerProfile.activeProfile != null) ? PlayerProfile.activeProfile.SoundVolume * 10f / 100f : 11f;
    }

    /// <summary>
    /// Used in the "Play" scene. It saves before returning to the previous menu.
    /// </summary>
    public void OnReturnClicked()
    {
        if (navigator)
        {
            navigator.NavigatorOnReturnClicked(-1);
        }

        SoundManager.PlaySound("SFX_Menu_Back");

        // Save the general data
        SaveLoad.SaveActivePlayerProfile();

        previousMenuBase.gameObject.SetActive(true);
        Settings.gameObject.SetActive(false);
    }

    public void OnClickPlayCredits()
    {
        if (bl_SceneLoaderUtils.GetLoader != null)
            bl_SceneLoaderUtils.GetLoader.LoadLevel("Credits");
    }

    public void OnClickLanguageButton()
    {
        // If the left mouse button is released this frame, the method returns without cycling. The
        // language changes only through other presses, such as a submit input.
        if(Input.GetMouseButtonUp(0))
        {
            return;
        }

        LocalisationManager.instance.CycleLanguage();
        languageChanged = true;
    }

    public void OnMusicLevelChanged(float value)
    {
        if (PlayerProfile.activeProfile == null)
            return;

        // Stores the slider value times 10, so a slider at 4 gives volume 40. Nothing is stored
        // without a profile.
        PlayerProfile.activeProfile.MusicVolume = (int)(value / 10 * 100);
        SoundManager.PlaySound("SFX_Menu_Cycle");
        SoundManager.ApplyMusicVolume();
    }

    public void OnSoundEffectsLevelChanged(float value)
    {
        if (PlayerProfile.activeProfile == null)
            return;

        PlayerProfile.activeProfile.SoundVolume = (int)(value / 10 * 100);
        SoundManager.PlaySound("SFX_Menu_Cycle");
        SoundManager.ApplyMusicVolume();
    }

    /// <summary>
    /// Saves and applies the volumes before the delayed return.
    /// </summary>
    public void OnPressExitButton()
    {
        SoundManager.PlaySound("SFX_Menu_Back");
        SaveLoad.SaveActivePlayerProfile();
        SoundManager.ApplyMusicVolume();
        StartCoroutine(GoBackToMainMenu());
    }

    /// <summary>
    /// Waits 0.1 s, returns the navigator with 4, reactivates the main menu, refreshes its play
    /// button if the language changed, then hides the settings.
    /// </summary>
    IEnumerator GoBackToMainMenu()
    {
    
        yield return new WaitForSeconds(0.1f);

        if (navigator)
        {
            navigator.NavigatorOnReturnClicked(4);
        }
        this.mainMenu.SetActive(true);
        this.c_mainMenu.enabled = true;
        this.c_mainMenu.navigator.enabled = true;
        this.c_mainMenu.pug.SetActive(true);

        if (languageChanged)
        {
            languageChanged = false;
            c_mainMenu.CheckPlayButtonState();
        }

        Settings.gameObject.SetActive(false);
    }
}
