/*
 * Shows a splash screen that spins a logo every frame and, once a timer passes a fixed duration,
 * loads the main menu scene. Before that, Awake makes sure a player profile is either already
 * active or loaded by name, and creates one if the load finds nothing.
 */
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

public class C_AutoSavePromptScreen : MonoBehaviour
{
    public GameObject[] objectsToEnable;
    public GameObject[] objectsToDisable;
    public GameObject Logo;
    /// <summary>
    /// Duration in seconds, compared against the total of deltaTime in Update, so the menu loads
    /// about 8 seconds after the screen starts.
    /// </summary>
    int displayDuration = 8;
    float timer = 0;

    public bool shownAutoSavePrompt = false;
    // Awake is called before the first frame update
    void Awake()
    {
        InitPlayerProfile();
    }

    void Update()
    {
        RotateLogo();
        timer += Time.deltaTime;
        if(timer > displayDuration)
        {
            GoToStartScreenMenu();
        }
    }

    void GoToStartScreenMenu()
    {   
     
        SceneManager.LoadScene("MainMenuScene");
    }

    void InitPlayerProfile()
    {
        // already exists return
        if(PlayerProfile.activeProfile != null)
        {
            return;
        }

        // load existing player profile
        string playerName = "Demo_Player 2.0";
        PlayerProfile tempPlayerProfile = null;

        // The profile is passed by ref and is still null afterwards only when no saved profile
        // exists under that name.
        SaveLoad.LoadPlayerProfile(ref tempPlayerProfile, playerName);
        
            if(tempPlayerProfile == null)
            {
                Debug.Log("no player profile found, creating new one");
                tempPlayerProfile = new PlayerProfile(playerName, false);
                SaveLoad.SaveActivePlayerProfile();
            }
    }
    public void RotateLogo()
    {
        // Uses unscaled time, so the logo keeps turning at 50 degrees per second even when
        // timeScale is 0.
        Logo.transform.Rotate(Vector3.forward,-50 * Time.unscaledDeltaTime);
    }
}
