/*
 * Drives position-based selection across the in-game pause, level-complete, level-failed and
 * settings menus. Start copies the menu roots, settings sliders and exit button from the
 * InGameMenu component on the parent's MenuScript child. OnEnable and the NavigatorOn entry points
 * collect each screen's buttons from child objects and reset the stored positions to zero.
 * DeterminePlayerMenuPos checks which menu root is active in the hierarchy and maps
 * currentMenuVertPos onto a highlighted button, and on the settings screen it also maps
 * currentMenuHorizPos onto slider steps. On each call only the first active menu is handled,
 * checked in the order pause, complete, failed, settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InGameMenuNavigator : Navigator
{
    public GameObject pauseMenuBase;
    public GameObject completeMenuBase;
    public GameObject failedMenuBase;
    public GameObject settingsMenuBase;

    public Slider settingsMusicSlider;
    public Slider settingsSfxSlider;
    public Button settingsExitButton;


    /// <summary>
    /// Filled at runtime in GetComponentsInChildren order, so index 0 is the first button found
    /// under the Buttons object, and currentMenuVertPos indexes these lists directly.
    /// </summary>
    public List<Button> pauseScreenButtons;
    public List<Button> completeScreenButtons;
    public List<Button> failScreenButtons;
    /// <summary>
    /// Index 0 holds the music slider's highlight component and index 1 the SFX slider's, and the
    /// settings switch below relies on that order.
    /// </summary>
    private SliderSelectState[] settingSliders;

    protected override void Start()
    {
        base.Start();

        // Start must run before DeterminePlayerMenuPos, because every branch there reads these
        // menu roots.
        pauseMenuBase       = transform.parent.Find("MenuScript").GetComponent<InGameMenu>().pauseMenuBase;
        completeMenuBase    = transform.parent.Find("MenuScript").GetComponent<InGameMenu>().completeMenuBase;
        failedMenuBase      = transform.parent.Find("MenuScript").GetComponent<InGameMenu>().failedMenuBase;
        settingsMenuBase    = transform.parent.Find("MenuScript").GetComponent<InGameMenu>().settingsMenuBase;

        settingsMusicSlider = transform.parent.Find("MenuScript").GetComponent<InGameMenu>().settingsMusicSlider;
        settingsSfxSlider   = transform.parent.Find("MenuScript").GetComponent<InGameMenu>().settingsSfxSlider;
        settingsExitButton  = transform.parent.Find("MenuScript").GetComponent<InGameMenu>().settingsExitButton;

        // The order of this array fixes what the settings rows mean: entry 0 is music and entry 1
        // is SFX.
        settingSliders = new SliderSelectState[] { settingsMusicSlider.GetComponent<SliderSelectState>(), settingsSfxSlider.GetComponent<SliderSelectState>() };

    }

    protected override void Update()
    {
        base.Update();
    }
    
    /// <summary>
    /// Finds the first active menu among pause, failed and complete, in that order, rebuilds its
    /// button list from a scene path, and makes its first button the current selection. Each branch
    /// returns, so only one menu is handled per enable.
    /// </summary>
    void OnEnable()
    { 

        if (pauseMenuBase != null || failedMenuBase != null || completeMenuBase != null)
        {
            if (pauseMenuBase.activeInHierarchy)
            {
                GameObject buttonsParent = GameObject.Find("C_InGameMenus/C_PauseMenu/Buttons");
                if (null != buttonsParent)
                {
                    Button[] buttons = buttonsParent.GetComponentsInChildren<Button>();

                    pauseScreenButtons = new List<Button>(buttons);

                    if (pauseScreenButtons.Count.Equals(0))
                    {
                        ConsoleManager.LogError("Failed to retrieve any buttons from the pause screen with path: C_InGameMenus/C_PauseMenu/Buttons");
                    }
                    else
                    {
                        pauseScreenButtons[0].Select();
                    }
                }

                // Also runs when the path lookup found nothing, and then it reuses a list built
                // earlier. Selection is set both on the EventSystem and through Button.Select.
                if (pauseScreenButtons != null)
                {
                    GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(pauseScreenButtons[0].gameObject);
                    pauseScreenButtons[0].Select();
                }
                return;
            }
            
            if (failedMenuBase.activeInHierarchy)
            {
                GameObject buttonsParent = GameObject.Find("C_InGameMenus/C_GameOverMenu/Buttons");
                if (null != buttonsParent)
                {
                    Button[] buttons = buttonsParent.GetComponentsInChildren<Button>();

                    failScreenButtons = new List<Button>(buttons);

                    if (failScreenButtons.Count.Equals(0))
                    {
                        ConsoleManager.LogError("Failed to retrieve any buttons from the fail screen with path: C_InGameMenus/C_GameOverMenu/Buttons");
                    }
                    else
                    {
                        failScreenButtons[0].Select();
                    }
                }

                if (failScreenButtons != null)
                {
                    GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(failScreenButtons[0].gameObject);
                    failScreenButtons[0].Select();
                }
                return;
            }

            if (completeMenuBase.activeInHierarchy)
            {
                GameObject buttonsParent = GameObject.Find("C_InGameMenus/C_GameCompleteMenu/Buttons");
                if (null != buttonsParent)
                {
                    Button[] buttons = buttonsParent.GetComponentsInChildren<Button>();

                    completeScreenButtons = new List<Button>(buttons);

                    if (completeScreenButtons.Count.Equals(0))
                    {
                        ConsoleManager.LogError("Failed to retrieve any buttons from the pause screen with path: C_InGameMenus/C_GameCompleteMenu/Buttons");
                    }
                    else
                    {
                        completeScreenButtons[0].Select();
                    }
                }

                if (completeScreenButtons != null)
                {
                    GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(completeScreenButtons[0].gameObject);
                    completeScreenButtons[0].Select();
                }
                return;
            }
        }

    }

    /// <summary>
    /// Sets navigation limits for the active menu and applies currentMenuVertPos to it. The
    /// previous button gets its Text child shown and TextSelected hidden, the button at the current
    /// index gets the reverse, and a cycle sound plays when the selection changed.
    /// </summary>
    public override void DeterminePlayerMenuPos()
    {
        Button previousSelectedButton = selectedButton;

        if (pauseMenuBase.activeInHierarchy)
        {
            freezeHori = true;
            freezeVert = false;

            // currentMenuVertPos is used below as a direct index into pauseScreenButtons, so rows
            // 0 to 4 need five buttons in the list.
            maxVertPos = 4;
            minVertPos = 0;
            maxHorizPos = 0;
            maxHorizPos = 0;

            // On the first call nothing is selected yet, so the first pause button stands in as
            // the previous one and gets its normal text restored.
            if (selectedButton == null) { previousSelectedButton = pauseScreenButtons[0]; }
            // The unselected look is restored only when the previous button has both a Text and a
            // TextSelected child.
            if (previousSelectedButton != null && 
                previousSelectedButton.transform.Find("Text") != null &&
                previousSelectedButton.transform.Find("TextSelected") != null)
            {
                previousSelectedButton.transform.Find("Text").gameObject.SetActive(true);
                previousSelectedButton.transform.Find("TextSelected").gameObject.SetActive(false);
            }

            for (int i=0; i<pauseScreenButtons.Count; i++)
            {
                // With currentMenuVertPos 2, button 2 eases toward scale 0.46 and every other
                // button toward 0.45. The step uses Time.unscaledDeltaTime, so Time.timeScale does
                // not change its rate.
                float newScale = currentMenuVertPos == i ? .46f : .45f;
                Helper.LerpScale(pauseScreenButtons[i].transform, new Vector3(newScale, newScale, 1), 10f * Time.unscaledDeltaTime, false);
            }

            selectedButton = pauseScreenButtons[currentMenuVertPos];
            selectedButton.transform.Find("Text").gameObject.SetActive(false);
            selectedButton.transform.Find("TextSelected").gameObject.SetActive(true);

            // selectedButton is already chosen at this point, so any change this makes to
            // currentMenuVertPos only shows on the next call.
            DetermineNextMenuPosition();

            selectedButton.Select();
            // OnSelect(null) invokes the button's selection handler directly, with no event data.
            selectedButton.OnSelect(null);
            
           // The sound plays only when the names differ, so repeated calls on the same button stay
           // silent, and so do moves between two buttons that share a name.
           if (previousSelectedButton != null && selectedButton.name != previousSelectedButton.name)
            {
                SoundManager.PlaySound("SFX_Menu_Cycle");
            }
            return;
        }

        if (completeMenuBase.activeInHierarchy)
        {
            freezeHori = true;
            freezeVert = false;

            // Rows 0 to 2, so the complete screen's list is indexed at up to three positions.
            maxVertPos = 2;
            minVertPos = 0;
            maxHorizPos = 0;
            maxHorizPos = 0;

            if (selectedButton == null) { previousSelectedButton = completeScreenButtons[0]; }
            previousSelectedButton.transform.Find("Text").gameObject.SetActive(true);
            previousSelectedButton.transform.Find("TextSelected").gameObject.SetActive(false);

            selectedButton = completeScreenButtons[currentMenuVertPos];
            selectedButton.transform.Find("Text").gameObject.SetActive(false);
            selectedButton.transform.Find("TextSelected").gameObject.SetActive(true);

            DetermineNextMenuPosition();

            selectedButton.Select();

            for (int i = 0; i < completeScreenButtons.Count; i++)
            {
                // Here the selected button targets 0.364 and the others 0.334, with a fixed step
                // argument of 10 instead of one scaled by delta time.
                float newScale = currentMenuVertPos == i ? .364f : .334f;
                Helper.LerpScale(completeScreenButtons[i].transform, new Vector3(newScale, newScale, 1), 10, true);
            }

            if (previousSelectedButton != null && selectedButton.name != previousSelectedButton.name)
            {
                SoundManager.PlaySound("SFX_Menu_Cycle");
            }
            return;
        }

        if (failedMenuBase.activeInHierarchy)
        {
            if (selectedButton == null) { previousSelectedButton = failScreenButtons[0]; }
            freezeHori = true;
            freezeVert = false;

            // The failed screen uses the same three-row range as the complete screen.
            maxVertPos = 2;
            minVertPos = 0;
            maxHorizPos = 0;
            maxHorizPos = 0;

            previousSelectedButton.transform.Find("Text").gameObject.SetActive(true);
            previousSelectedButton.transform.Find("TextSelected").gameObject.SetActive(false);

            selectedButton = failScreenButtons[currentMenuVertPos];
            selectedButton.transform.Find("Text").gameObject.SetActive(false);
            selectedButton.transform.Find("TextSelected").gameObject.SetActive(true);

            DetermineNextMenuPosition();

            selectedButton.Select();

            for (int i = 0; i < failScreenButtons.Count; i++)
            {
                float newScale = currentMenuVertPos == i ? .46f : .45f;
                Helper.LerpScale(failScreenButtons[i].transform, new Vector3(newScale, newScale, 1), 10, true);
            }

            if (previousSelectedButton != null && selectedButton.name != previousSelectedButton.name)
            {
                SoundManager.PlaySound("SFX_Menu_Cycle");
            }
            return;
        }

        // The settings screen allows horizontal input from -1 to 1 and three rows: the music
        // slider, the SFX slider and the exit button.
        if (settingsMenuBase.activeInHierarchy)
        {
            maxHorizPos = 1;
            minHorizPos = -1;
            maxVertPos = 2;
            minVertPos = 0;

            freezeHori = false;
            freezeVert = false;

            DetermineNextMenuPosition();

            // On the slider rows the horizontal position becomes a 0.1 step and is then reset to
            // 0, so each press applies once. For example, currentMenuHorizPos -1 on row 0 lowers
            // the music value by 0.1, and the Slider clamps the value to its own minimum and
            // maximum.
            switch (currentMenuVertPos)
            {
                case 0:
                    settingsMusicSlider.value += currentMenuHorizPos * 0.1f;
                    settingsMusicSlider.Select();
                    currentMenuHorizPos = 0;
                    settingSliders[0].SetSelectState(true);
                    settingSliders[1].SetSelectState(false);
                    break;

                case 1:
                    settingsSfxSlider.value += currentMenuHorizPos * 0.1f;
                    settingsSfxSlider.Select();
                    currentMenuHorizPos = 0;
                    settingSliders[0].SetSelectState(false);
                    settingSliders[1].SetSelectState(true);
                    break;

                // The exit row clears both slider highlights and leaves currentMenuHorizPos as it
                // is.
                case 2:
                    selectedButton = settingsExitButton;
                    settingsExitButton.Select();
                    settingSliders[0].SetSelectState(false);
                    settingSliders[1].SetSelectState(false);
                    break;

                default:
                    ConsoleManager.LogError("Settings Screen - got into an impossible button index: " + currentMenuVertPos);
                    break;
            }
        }
    }

    /// <summary>
    /// Resets the stored and current positions to zero and builds the pause list only if it is
    /// missing or empty, using C_PauseMenu/Buttons under this object's parent. It then selects the
    /// first button, and if no buttons are found it logs an error and selects nothing.
    /// </summary>
    public void NavigatorOnClickPauseGame()
    {
        lastMenuVertPos = 0;
        lastMenuHorizPos = 0;

        currentMenuVertPos = 0;
        currentMenuHorizPos = 0;

        if (pauseScreenButtons == null || pauseScreenButtons.Count <= 0)
        {
            Button[] buttons = transform.parent.Find("C_PauseMenu/Buttons").GetComponentsInChildren<Button>();
            pauseScreenButtons = new List<Button>(buttons);
        }

        if (pauseScreenButtons.Count == 0)
        {
            Debug.LogError("Failed to retrieve any buttons from the pause screen with path: C_PauseMenu/Buttons");
            return;
        }

        pauseScreenButtons[0].Select();
  
    }

    /// <summary>
    /// Waits one frame, then selects the first pause button.
    /// </summary>
    IEnumerator NavigatorOnClickPauseGameSelect()
    {
        yield return null;
        pauseScreenButtons[0].Select();
    }

    /// <summary>
    /// Rebuilds the complete menu's list on every call and, if it has buttons, starts a coroutine
    /// that selects the first one. The positions are reset after StartCoroutine, but that reset
    /// still comes first, because the coroutine yields a frame before it selects.
    /// </summary>
    public void NavigatorOnLevelEndReached()
    {
        Button[] buttons = transform.parent.Find("C_GameCompleteMenu/Buttons").GetComponentsInChildren<Button>();

        completeScreenButtons = new List<Button>(buttons);

        if (completeScreenButtons.Count.Equals(0))
        {
            Debug.LogError("Failed to retrieve any buttons from the complete screen with path: C_GameCompleteMenu/Buttons");
        }
        else
        {
            StartCoroutine(NavigatorOnShowCompleteMenu());
        }

        lastMenuVertPos = 0;
        lastMenuHorizPos = 0;

        currentMenuVertPos = 0;
        currentMenuHorizPos = 0;
    }

    /// <summary>
    /// The fail menu's buttons come from C_GameOverMenu, as in OnEnable.
    /// </summary>
    public void NavigatorOnLevelFailed()
    {
        // Follows the same sequence as the level-end handler: the list is rebuilt on every call,
        // the coroutine starts only when buttons exist, and the positions are reset to zero.
        Button[] buttons = transform.parent.Find("C_GameOverMenu/Buttons").GetComponentsInChildren<Button>();

        failScreenButtons = new List<Button>(buttons);

        if (failScreenButtons.Count.Equals(0))
        {
            Debug.LogError("Failed to retrieve any buttons from the fail screen with path: C_GameOverMenu/Buttons");
        }
        else
        {
            StartCoroutine(NavigatorOnShowFailMenu());
        }

        lastMenuVertPos = 0;
        lastMenuHorizPos = 0;

        currentMenuVertPos = 0;
        currentMenuHorizPos = 0;
    }

    /// <summary>
    /// The one-frame wait puts the selection after the caller's position reset.
    /// </summary>
    IEnumerator NavigatorOnShowCompleteMenu()
    {
        yield return null;
        completeScreenButtons[0].Select();
    }

    IEnumerator NavigatorOnShowFailMenu()
    {
        yield return null;
    }
    /// <summary>
    /// Resetting to zero makes the settings switch start on the music slider row.
    /// </summary>
    public void NavigatorOnClickSettings()
    {
        lastMenuVertPos = 0;
        lastMenuHorizPos = 0;

        currentMenuVertPos = 0;
        currentMenuHorizPos = 0;
    }
}
