using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

using Rewired;
using Json = JsonFx.Json;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Drives the hat shop: world tabs along the top, a scrolling strip of hat buttons for the chosen
/// world, and a Buy/Equip button. MenuSelection picks the focused row (0 worlds, 1 hats, 2 buy) and
/// all_hats[currentWorld][currentSelection] is the hat under the cursor.
/// </summary>
public class HatSelector : MonoBehaviour
{
   
    /// <summary>
    /// One hat data file per world, loaded in this order. all_hats is indexed the same way, so the
    /// order must match world_buttons.
    /// </summary>
    private List<string> hats = new List<string> {
        "generic",
        "world_1",
        "world_2",
        "world_3",
        "world_4"

    };
    

    /// <summary>
    /// Set by SetUpHatButtons to the button count of the current world. Every clamp on
    /// currentSelection uses it as the exclusive upper bound.
    /// </summary>
    public int maxSelection;
    public SwapHatRobotAgent robotAgent;

    public TextMeshProUGUI coinBalance;
    public TextMeshProUGUI PurpleCoinBalanceText;

    public TextMeshProUGUI hatName;
    public TextMeshProUGUI hatCost;
    public Image CoinType;
    public TextMeshProUGUI hatAbility;
    public TextMeshProUGUI hatDesc;

    public List<Button> hat_buttons;

    private EquipableHat players_hat;

    private Player player;

    private int currentSelection;

    private List<List<HatData>> all_hats;

    private Button currentButton;

    public TextMeshProUGUI warningMessage;
    private bool showWarning;
    private int warningDisplayCounter;
    /// <summary>
    /// Counted in frames, because UpdateWarning runs once per Update. At 60 fps, 200 frames is
    /// about 3.3 seconds.
    /// </summary>
    private static int WARNING_MSG_TIME = 200;

    public TextMeshProUGUI hatsSummary;

    [SerializeField]
    private List<Button> world_buttons;
    private int currentWorld;

    [SerializeField]
    private Button buttonBase;
    [SerializeField]
    private GameObject HatButtonParent;
    [SerializeField]
    private Button BuyButton;

    public GameObject mainMenu;
    public C_MainMenu c_mainMenu;
    [SerializeField]
    private GameObject hatShop;

    private bool backToMainMenu;
    private int MenuSelection;

    public GameObject Boarder;
    public float BoarderScale = 1;
    [SerializeField]
    private Sprite selectedGraphic;
    [SerializeField]
    private Sprite unselectedGraphic;
    private int previousHat;
    private int previousWorld;
    private int prevMenuScroll;

    private int LocalWorld;
    private int LocalHat;

    //prev button that was selected for world_buttons
    private Button oldButton;
    // Start is called before the first frame update
    void Start()
    {
        // load the hat progress of the profile
        if (!LoadHatProgress())
        {
            // Start carries on after this failure. Later code still reads
            // PlayerProfile.activeProfile directly.
            ConsoleManager.LogError("Failed to load hat progress");
        }

        //get the player
        if (ReInput.isReady)
        {
            this.player = ReInput.players.GetPlayer(0);
        }

        //get the pug's hat
        players_hat = FindObjectOfType<EquipableHat>();

        //load the hat data
        all_hats = new List<List<HatData>>();
        // The index in hats becomes the world index in all_hats.
        foreach (var filename in hats)
        {
            all_hats.Add(HatLoader.LoadHatData(filename));
        }

        //Initialise world and hat selection
        currentWorld = 0;
        // The world buttons start in the selected look here, before any input is read.
        SetCurrentButton(world_buttons[currentWorld]);

        currentSelection = 0;
        // setup the initial layout
       
        SetUpHatButtons(all_hats[currentWorld].Count());
      
        // SetUpHatButtons must run first. UpdateHatList only fills in the buttons that already
        // exist in hat_buttons.
        UpdateHatList();

        //update the ui to match the initial selection
        UpdateHatInfo();

        //clear the warning messsage
        warningMessage.color = Color.clear;
        showWarning = false;

        // set the coin balance
        PlayerProfile.activeProfile.UpdateCoinBalance();
        //set the hat summary
        UpdateHatSummary();
        UpdateWorldLayout();
        // Puts the profile's saved hat back on the character after the preview setup above.
        players_hat.LoadHatFromProfile(PlayerProfile.activeProfile, PlayerProfile.activeProfile.ProfileName);

        backToMainMenu = false;

        SaveLoad.SaveActivePlayerProfile();
    }

    private void OnEnable()
    {
        if (robotAgent != null)
            robotAgent.Show();
    }

    // Updates the playerprofile of current profile and sets up their hats count
    public bool LoadHatProgress()
    {
        PlayerProfile profile = PlayerProfile.activeProfile;

        //this is for testing the hats screen without starting the game
        if (profile == null)
        {
            // A null profile is only replaced when the demo profile loads. The local variable is
            // assigned, but activeProfile is not.
            SaveLoad.LoadPlayerProfile(ref profile, "Demo_Player");
            if (profile == null)
            {
                ConsoleManager.LogError("Failed to load the player profile!");
                return false;
            }
        }

        //check the unlocked hats
        Debug.Log("Total Hats Unlocked: " + profile.HatsUnlocked.Count);
        Debug.Log("Current coin balance: " + profile.CurrentCoinsBalance);
        Debug.Log("Current generic coin balance: "+ profile.TotalGenericCoinsCollected);
        Debug.Log("Current spent coins "+ profile.TotalCoinsSpent);

        // update the UI
        coinBalance.text = profile.CurrentCoinsBalance.ToString("#,##0");

        // The purple balance has no thousands separator, unlike the gold balance.
        PurpleCoinBalanceText.text = profile.CurrentPurpleCoinsBalance.ToString();

        //*NOTE*: CODE TO 'REMOVE' DUPLICATES FROM PlayerProfile.HatsUnlocked LIST
        List<string> noDupes = new List<string>();
        // Keeps the first copy of each name in its original order. The scan is quadratic, which is
        // fine for short lists. The result replaces the profile's list in place.
        foreach (var i in profile.HatsUnlocked)
        {
            int temp_num = 0;

            foreach (var j in noDupes)
            {
                if (i == j)
                    temp_num++;
            }

            if (temp_num == 0)
            {
                noDupes.Add(i);
                Debug.Log("Unlocked hat: " + i);
            }
        }
        profile.HatsUnlocked = noDupes;

        return true;
    }

    // Update is called once per frame
    void Update()
    {

        UpdateInput();

        //Update animations
        UpdateMenuScroll();
        UpdateButtonLayout();
        UpdateWorldLayout();

        // Fading runs only while a warning is active. ShowWarning resets the counter.
        if (showWarning) UpdateWarning();

        //Hopefully fixes a weird clipping thing with the equipment select box
        Boarder.transform.localPosition = new Vector3(0, 0, 0);
    }
    //Scrolls menu options on mouse wheel scroll
    void UpdateMenuScroll()
    {
        int scroll = Helper.GetMouseScroll();
        if (scroll != 0)
        {
            SoundManager.PlaySound("SFX_Menu_Cycle");
            // A positive scroll moves the selection left. The result is clamped to
            // 0..maxSelection-1, so an empty world with maxSelection 0 would give -1.
            this.currentSelection =
                Mathf.Clamp(this.currentSelection - scroll, 0, this.maxSelection - 1);

            UpdateCurrentHatSelection();
        }

    }
    //Navigates between world, pack and buy options
    private void UpdateInput()
    {

        // Taken before input changes. UpdateCurrentHatSelection and the world refresh compare
        // against these values to avoid reloading when nothing moved.
        previousHat = currentSelection;
        previousWorld = currentWorld;


        //Navigate up and down through three different menu sections
        if (player.GetButtonDown("Menu_Up"))
        {
            SoundManager.PlaySound("SFX_Menu_Cycle");
            // MenuSelection stays in the range 0..2.
            MenuSelection -= (MenuSelection > 0) ? 1 : 0;
        }
        else if (player.GetButtonDown("Menu_Down"))
        {
            SoundManager.PlaySound("SFX_Menu_Cycle");
            MenuSelection += (MenuSelection < 2) ? 1 : 0;
        }
        //left
        if (player.GetButtonDown("Menu_Left"))
        {
            if (MenuSelection == 1)
            {
                SoundManager.PlaySound("SFX_Menu_Cycle");
                // Left and right change the hat index on row 1 and the world on row 0. On the buy
                // row they do nothing.
                this.currentSelection -= this.currentSelection > 0 ? 1 : 0;
            }
            else if (MenuSelection == 0)
            {
                SoundManager.PlaySound("SFX_Menu_Cycle");
                currentWorld -= (currentWorld > 0) ? 1 : 0;
            }
        }

        //right
        else if (player.GetButtonDown("Menu_Right"))
        {
            if (MenuSelection == 1)
            {
                SoundManager.PlaySound("SFX_Menu_Cycle");
                this.currentSelection += this.currentSelection < maxSelection - 1 ? 1 : 0;
            }
            else if (MenuSelection == 0)
            {
                SoundManager.PlaySound("SFX_Menu_Cycle");
                currentWorld += (currentWorld < world_buttons.Count() - 1) ? 1 : 0;

            }
        }

        //Failsafe to prevent lost selected button bug
        //when changing world IF button count < selected hat position
        //Without this fail safe, MenuSelection doesn't ever reset
        if (currentWorld > world_buttons.Count())
        {
            currentWorld = world_buttons.Count() - 1;
        }
        if (currentWorld < 0)
        {
            currentWorld = 0;

        }

        // set the new button
        if (MenuSelection == 0) //if world selection
        {
            // This is reapplied every frame while row 0 is focused, so the selected world button
            // keeps its look.
            SetCurrentWorldButton(world_buttons[currentWorld]);
            if (currentWorld != previousWorld)
            {
                // Rebuilds the hat strip only when the world changed this frame, not every frame.
                RefreshHatsUIList();
            }
        }

        else if (MenuSelection == 1) //if scrolling hats
        {
            // Called every frame. The hat preview only swaps when the index differs from
            // previousHat.
            this.UpdateCurrentHatSelection();
        }
        else //If Buy button selected
        {
            SetCurrentButton(BuyButton);
        }

        //Whether menuback is being pressed
        if (player.GetButtonDown("MenuBack"))
        {
            OnPressExitButton();
        }


    }
    private void UpdateCurrentHatSelection()
    {
        // Assumes currentSelection is within hat_buttons. An empty list would fail here.
        this.SetCurrentButton(this.hat_buttons[this.currentSelection]);
        this.UpdateHatInfo();

        if (previousHat != currentSelection)
        {
            SwapPugHat(currentSelection);
        }
    }
    private void RefreshHatsUIList()
    {
        // setup the initial layout
        SetUpHatButtons(all_hats[currentWorld].Count());

        UpdateHatList();
        //reset to first hat of the list
        currentSelection = 0;
        Debug.Log("Reset currentSelection");

        //Update to first hat of the current world
        SwapPugHat(currentSelection);

        //update the ui to match the new selection
        UpdateHatInfo();
    }
    private void UpdateWorldLayout()
    {
        //Smoothly scrolls world buttons horizontally by adjusting anchor pos
        for (int i = 0; i < 5; i++)
        {
            // World buttons sit 280 units apart, and the strip shifts so the current world lands
            // at x=0. For example, with world 2 the button at i=0 targets x=-560. The loop assumes
            // exactly five world_buttons.
            float posOffset = 280 * i; // (i+0.5f) * (BOUNDS/2);

            Vector2 newPosition = new Vector2(posOffset - (currentWorld * (280)), -28);
            Vector2 p = world_buttons[i].GetComponent<RectTransform>().anchoredPosition;
            // The Lerp factor of 10*deltaTime eases each button toward its target over several
            // frames.
            p = Vector2.Lerp(p, newPosition, 10 * Time.deltaTime);
            world_buttons[i].GetComponent<RectTransform>().anchoredPosition = p;
        }
    }
    // setup the header boarders
    private void UpdateButtonLayout()
    {
        for (int i = 0; i < this.maxSelection; i++)
        {
            this.UpdateButtonLayout(i);
        }
    }
    private void UpdateButtonLayout(int i)
    {
        // anchor position
        float posOffset = (i * 135); // (i+0.5f) * (BOUNDS/2);
        // Hat buttons are 135 units apart, so the selected one targets x=0. For example, with
        // selection 3 the button at i=1 targets x=-270.
        Vector2 newPosition = new Vector2((posOffset - (currentSelection * 135)), -3);
        Vector2 p = hat_buttons[i].GetComponent<RectTransform>().anchoredPosition;
        p = Vector2.Lerp(p, newPosition, 8 * Time.deltaTime);
        hat_buttons[i].GetComponent<RectTransform>().anchoredPosition = p;

        // scale
        Vector3 newScale = (i == currentSelection) ? new Vector3(.3f, .3f, 1) : new Vector3(.3f, .3f, 1) * .6f;
        Vector3 s = hat_buttons[i].transform.localScale;
        s = Vector3.Lerp(s, newScale, 8 * Time.deltaTime);
        hat_buttons[i].transform.localScale = s;

        MenuSelectButton button = hat_buttons[i].GetComponent<MenuSelectButton>();
        if (button == null) return;

        // colour
        float a = 1;
        int distance = Mathf.Abs(i - currentSelection);
        if (distance > 1)
        {
            // Alpha is 1 for the selected hat and its neighbours, 0.25 two places away, and 0
            // farther out.
            a = (distance == 2) ? .25f : 0;
        }
        button.colour = Color.Lerp(button.colour, new Color(1, 1, 1, a), 8 * Time.deltaTime);

        LocalWorld = PlayerProfile.activeProfile.CurrentWorldHatEquipped;
        LocalHat = PlayerProfile.activeProfile.CurrentHatEquipped;

        // a is never negative, so this condition only checks that the button is the equipped hat
        // in the current world.
        if (currentWorld == LocalWorld && i == LocalHat && a >= 0)
        {
            if (LocalHat != currentSelection)
            {
                Color b = Boarder.GetComponent<Image>().color;

                Boarder.GetComponent<Image>().color = Color.Lerp(Boarder.GetComponent<Image>().color, new Color(b.r, b.g, b.b, a), 8 * Time.deltaTime);
            }
        }

    }
    private void SetCurrentButton(Button newButton)
    {
        this.currentButton = newButton;
        this.currentButton.Select();
        // Select alone does not reliably redraw the highlight when the button already has focus,
        // so OnSelect is also called directly.
        this.currentButton.OnSelect(null);
    }

    //Should probably do a better job structing all the button functionality
    private void SetCurrentWorldButton(Button newButton)
    {
        if (oldButton == null)
        {
            // On the first call there is no previous button to restore. World 0 is recorded, and
            // the new button is styled below.
            oldButton = world_buttons[0];
        }
        else
        {
            // Each world button is expected to have children named "Text" and "TextSelected". Find
            // returns null otherwise, and this line would throw.
            oldButton.transform.Find("Text").gameObject.SetActive(true);
            oldButton.transform.Find("TextSelected").gameObject.SetActive(false);
            oldButton.GetComponent<Image>().sprite = unselectedGraphic;
           
        }

        //Set the highlighted Button and change button graphic to "Selected"
        var current = newButton;
        current.transform.Find("Text").gameObject.SetActive(false);
        current.transform.Find("TextSelected").gameObject.SetActive(true);
        current.GetComponent<Image>().sprite = selectedGraphic;
        current.Select();
        current.OnSelect(null);

        //Update latest button
        oldButton = newButton;
    }

    // Update the UI elements to match the current hat selection
    private void UpdateHatInfo()
    {

        try
        {
            // get the hat name
            hatName.text = LocalisationManager.GetTranslation(int.Parse(this.all_hats[currentWorld][currentSelection].name));

            // get the hat description
            hatDesc.text = LocalisationManager.GetTranslation(int.Parse(this.all_hats[currentWorld][currentSelection].description));

            hatCost.text = all_hats[currentWorld][currentSelection].cost.ToString("#,##0");


            // Ownership is checked by the hat's text id, so it holds in every language.
            if (PlayerProfile.activeProfile.HatIsOwned(all_hats[currentWorld][currentSelection].name))
            {
                BuyButton.GetComponentInChildren<TextMeshProUGUI>().text = LocalisationManager.GetTranslation(212); //"Equip"
                hatCost.gameObject.SetActive(false);


            }
            else
            {
                BuyButton.GetComponentInChildren<TextMeshProUGUI>().text = LocalisationManager.GetTranslation(21); //buy
                hatCost.gameObject.SetActive(true);

            }



            //this is to resolve an error that won't let player equip pre-equipped hat
            //This bit of code means that you have to always 'buy' hats and cannot free equip them

            if (currentSelection == 0 && currentWorld == 0)
            {
                hatCost.gameObject.SetActive(false);
                CoinType.gameObject.SetActive(false);
            }
            else if (!PlayerProfile.activeProfile.HatIsOwned(all_hats[currentWorld][currentSelection].name))
            {
                hatCost.gameObject.SetActive(true);
                CoinType.gameObject.SetActive(true);
            }
         
        }
        catch (Exception)
        {
            ConsoleManager.LogWarning("Error getting hat name and/or desc translations");
        }


    }

    public void OnHatButtonPressed(int hatIndex)
    {
        // Mouse clicks that arrive as button-up events are ignored here. Clicks are also handled
        // through the other button paths.
        if (Input.GetMouseButtonUp(0))
            return;
        //If the game focus is on pack buttons and not world Buttons, allow click
        if (MenuSelection != 1)
        {
            // A click on a hat moves focus to the hat row first, so the next input acts on hats.
            MenuSelection = 1;
            UpdateCurrentHatSelection();
        }
        //If player clicks a pack button that is not selected...
        if (this.currentSelection != hatIndex)
        {
            SoundManager.PlaySound("SFX_Menu_Cycle");
            this.currentSelection = hatIndex;
            this.UpdateCurrentHatSelection();
        }
        //Else if player clicks on already selected pack
        else
        {
            //If player has hat already unlocked -of-> it is the generic pug...
            if (currentWorld == 0 && currentSelection == 0)
            {
                EquipHat();
                Color c = Boarder.GetComponent<Image>().color;
                Boarder.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 1);

                robotAgent.PlayAnimation("ExcitedLoop_HatRobot", false, 2);

            }
            else
            {
                //...not owned already... 
                if (!PlayerProfile.activeProfile.HatIsOwned(all_hats[currentWorld][currentSelection].name))
                {
                    Debug.Log("DOES NOT OWN OR HAS NOT UNLOCKED HAT: " + currentSelection);
                    ShowWarning(LocalisationManager.GetTranslation(146)); // show a warning message to user
                                                                         
                    robotAgent.PlayAnimation("Sad_HatRobot", false, 3);
                }
                //...or is already owned
                else
                {
                    EquipHat();
                    Color c = Boarder.GetComponent<Image>().color;
                    Boarder.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 1);
                    robotAgent.PlayAnimation("ExcitedLoop_HatRobot", false, 2);

                }
            }

        }
    }
    public void OnBuyButtonPressed()
    {
        if (Input.GetMouseButtonUp(0))
            return;
        //Gold Coin Shop Logic
        //if press buy while on generic hat then ignore
        if (currentWorld == 0)
        {
            if (currentSelection == 0)
                return;

            //If player does not own the hat yet....
            if (!PlayerProfile.activeProfile.HatIsOwned(all_hats[currentWorld][currentSelection].name))
            {
                //if player can't afford the hat show warning message
                if (!CanAffordHat())
                {
                    ShowWarning(LocalisationManager.GetTranslation(93));
                    robotAgent.PlayAnimation("Sad_HatRobot", false, 3);
                }
                // else the player can afford the hat
                else
                {
                    SoundManager.PlaySound("SFX_Bark_0");
                    BuyHat();
                    robotAgent.PlayAnimation("ExcitedLoop_HatRobot", false, 2);

                }
            }
            else
            {
                ShowWarning(LocalisationManager.GetTranslation(94)); // HAT ALREADY UNLOCKED message
                                                                    
                robotAgent.PlayAnimation("Malfunctioning_HatRobot", false, 3);

            }
        }
        //Purple Coin Shop Logic
        else 
        {
            if(!PlayerProfile.activeProfile.HatIsOwned(all_hats[currentWorld][currentSelection].name))
            {
                if (PlayerProfile.activeProfile.CurrentPurpleCoinsBalance >= all_hats[currentWorld][currentSelection].cost)
                {

                    SoundManager.PlaySound("SFX_Bark_0");
                    // The purple balance is deducted before BuyPurpleHat saves the profile, so
                    // the save includes it.
                    PlayerProfile.activeProfile.CurrentPurpleCoinsBalance -= all_hats[currentWorld][currentSelection].cost;
                    BuyPurpleHat();
                    robotAgent.PlayAnimation("ExcitedLoop_HatRobot", false, 2);

                    PurpleCoinBalanceText.text = PlayerProfile.activeProfile.CurrentPurpleCoinsBalance.ToString();
                    Debug.Log("PURP COINS BALANCE = " + PlayerProfile.activeProfile.CurrentPurpleCoinsBalance);
                }
                else
                {
                    ShowWarning(LocalisationManager.GetTranslation(95)); // show a you don't have enough coins message
                    robotAgent.PlayAnimation("Sad_HatRobot", false, 3);

                }
            }
            else
            {
                ShowWarning(LocalisationManager.GetTranslation(96)); // HAT ALREADY UNLOCKED message
                robotAgent.PlayAnimation("Malfunctioning_HatRobot", false, 3);
            }
        }
        

        //Refreshes buy and cost values after player selects buy
        if (PlayerProfile.activeProfile.HatIsOwned(all_hats[currentWorld][currentSelection].name))
        {
            BuyButton.GetComponentInChildren<TextMeshProUGUI>().text = LocalisationManager.GetTranslation(212); //"Equip"
            hatCost.gameObject.SetActive(false);
        }
        else
        {
            BuyButton.GetComponentInChildren<TextMeshProUGUI>().text = LocalisationManager.GetTranslation(21); //buy
            hatCost.gameObject.SetActive(true);
        }
    }

    void UnlockHat()
    {

        PlayerProfile.activeProfile.UnlockHat(all_hats[currentWorld][currentSelection].name);



        // save the profile
        SaveLoad.SaveActivePlayerProfile();
        // add the equip button
        try
        {
            DisablePacklock(currentSelection);
        }
        catch (NullReferenceException e)
        {
            Debug.LogError(e.Message);
        }
    }
    void BuyHat()
    {
        Debug.Log("BUY HAT BUTTON: " + currentSelection + " BOUGHT HAT");

        // update the user profile
        PlayerProfile.activeProfile.BuyHat(all_hats[currentWorld][currentSelection].name);
        // Subtracts the cost, adds it to TotalCoinsSpent, then recomputes the balance. The
        // profile's totals feed UpdateCoinBalance.
        PlayerProfile.activeProfile.AddCoinBalance(-all_hats[currentWorld][currentSelection].cost);
        PlayerProfile.activeProfile.TotalCoinsSpent += all_hats[currentWorld][currentSelection].cost;
        PlayerProfile.activeProfile.UpdateCoinBalance();

        // update the ui coin count
        coinBalance.text = PlayerProfile.activeProfile.CurrentCoinsBalance.ToString("#,##0");

        AchievementManager.Instance.IncrementStatAsync(
            AchievementDefinition.PurchaseHats,
            1
        );

        try
        {
            DisablePacklock(currentSelection);
            // UnlockHat also saves and unlocks, so the profile is saved twice on a purchase.
            UnlockHat();
        }
        catch (NullReferenceException e)
        {
            Debug.LogError(e.Message);
        }

        // save the profile
        SaveLoad.SaveActivePlayerProfile();

        // update the hat summary
        UpdateHatSummary();
    }

    //Purple coin equivalent to BuyHat()
    void BuyPurpleHat()
    {
        Debug.Log("BUY purple HAT BUTTON: " + currentSelection + " BOUGHT HAT");

        // update the user profile
        PlayerProfile.activeProfile.BuyHat(all_hats[currentWorld][currentSelection].name);

        PlayerProfile.activeProfile.TotalPurpleCoinsSpent += all_hats[currentWorld][currentSelection].cost;

        try
        {
            DisablePacklock(currentSelection);
            UnlockHat();
        }
        catch (NullReferenceException e)
        {
            Debug.LogError(e.Message);
        }

        // save the profile
        SaveLoad.SaveActivePlayerProfile();

        // update the hat summary
        UpdateHatSummary();
    }
    void EquipHat()
    {
        // set the selected hat in the profile
        PlayerProfile.activeProfile.CurrentHatEquipped = currentSelection;
        PlayerProfile.activeProfile.CurrentWorldHatEquipped = currentWorld;
        //Changes the position of the boarder to the currently selected one
        Boarder.transform.SetParent(currentButton.transform);
        // The selection border moves onto the equipped button, sized to match the layout from
        // SetUpHatButtons.
        this.Boarder.transform.localScale = BoarderScale * this.transform.parent.localScale;
        Boarder.transform.localPosition = this.transform.parent.position;
        // equip the pug
        if (currentWorld == 0 && currentSelection == 0)
        {
            // If Generic World 1 hat 1 
            RemoveCurrentHat();
        }
        else
        {
            // load the pug from hat data
            players_hat.LoadHatFromData(all_hats[currentWorld][currentSelection]);
        }

        // save the profile
        SaveLoad.SaveActivePlayerProfile();
    }
    private bool CanAffordHat()
    {
        return PlayerProfile.activeProfile.CurrentCoinsBalance >= all_hats[currentWorld][currentSelection].cost;
    }
    // Temporary warning message UI element
    private void ShowWarning(string msg)
    {
        showWarning = true;
        warningMessage.text = msg;
        warningMessage.color = Color.red;
        warningDisplayCounter = WARNING_MSG_TIME;

    }
    //Temporary warning message UI element
    private void UpdateWarning()
    {
        warningDisplayCounter--;

        //If the message is coming towards its display, start fading colour
        if (warningDisplayCounter < 50)
        {
            var c = warningMessage.color;
            c.a -= .02f;
            warningMessage.color = c;

        }
        // The counter reaches exactly 0 because it drops by one per frame. Over the last 50 frames
        // alpha falls by 0.02 each frame, from 1 to 0.
        if (warningDisplayCounter == 0)
        {
            showWarning = false;
        }
    }
    
    // update the hat unlock/owned summary (e.g. 'Hats 27 / 30')
    private void UpdateHatSummary()
    {
        int hatsOwned = PlayerProfile.activeProfile.HatsOwned.Count;
        int totalHats = PlayerProfile.activeProfile.TotalHats();

        string owned = hatsOwned.ToString() + " / " + totalHats.ToString();

        hatsSummary.text = owned;
    }

    // Create the initial set of hat buttons
    // Create a button for each available hat
    private void SetUpHatButtons(int Hatcount)
    {
        // The border is detached before the old buttons are destroyed so it is not destroyed along
        // with them.
        Boarder.transform.SetParent(null);
        //Destroys previous hat button UI
        for (int i = 0; i < hat_buttons.Count(); i++)
        {
            Destroy(hat_buttons[i].gameObject);
        }
        hat_buttons.Clear();

        int world = PlayerProfile.activeProfile.CurrentWorldHatEquipped;
        int equippedHat = PlayerProfile.activeProfile.CurrentHatEquipped;

        
        //Creates Hat UI Button for as many hats that are in hat.json file
        for (int i = 0; i < Hatcount; i++)
        {
            // instantiate a new button
            Button new_button = Instantiate(this.buttonBase, this.transform.parent);
            //sets the new hat button to be parented to our HatButtonParent
            new_button.transform.SetParent(HatButtonParent.transform);
            new_button.gameObject.SetActive(true);

            // position it
            float posOffset = (i * 135); // (i+0.5f) * (BOUNDS/2);
            // Uses the current currentSelection, so callers that reset the selection afterwards
            // get buttons that slide into place.
            Vector2 newPosition = new Vector2((posOffset - (currentSelection * 135)), -3);
            new_button.GetComponent<RectTransform>().anchoredPosition = newPosition;

            hat_buttons.Add(new_button);

            //should set the border by using the final i rather than currentselection to ensure ordering is right
            if (currentWorld == world && i == equippedHat)
            {
                Boarder.transform.SetParent(new_button.transform);
                this.Boarder.transform.localScale = BoarderScale * this.transform.parent.localScale;
                Boarder.transform.localPosition = this.transform.parent.position;
            }


        }
        this.maxSelection = hat_buttons.Count();

        // initial layout
        UpdateButtonLayout();
    }

    // Populates the buttons with sprites set by upading each button with the levels stored in the 'all_hats' list
    private void UpdateHatList()
    {
        for (int i = 0; i < hat_buttons.Count; i++)
        {
            // The `i <=` check also lets i equal Count. The buttons are built from the same Count,
            // so i never reaches it in practice.
            if (all_hats.Any() && i <= all_hats[currentWorld].Count())
            {
                int hatIndex = i;
                // The buttons are freshly instantiated each time, so listeners do not pile up.
                // hatIndex is copied so each lambda keeps its own index.
                hat_buttons[i].onClick.AddListener(() => OnHatButtonPressed(hatIndex));

                // render the image into the button
                hat_buttons[i].GetComponentsInChildren<Image>().ToList().Find(x => x.name.Equals("HatImage")).sprite = Resources.Load<Sprite>
                    ("ItemShop/hats/assets/" + all_hats[currentWorld][i].asset_path);

                string hatTemp = this.all_hats[currentWorld][i].name;

                // The first hat of world 0 always shows as unlocked.
                if (PlayerProfile.activeProfile.HatsUnlocked.Contains(hatTemp) || (currentWorld == 0 && i == 0)) //ie) If the hat was unlocked//OR IS JUST
                {
                    try
                    {
                        DisablePacklock(i);
                    }
                    catch (NullReferenceException e)
                    {
                        Debug.LogError(e.Message);
                    }
                }
            }
            else
            {
                hat_buttons[i].enabled = false;
            }
        }
        if(currentWorld > 0)
        {
            CoinType.sprite = Resources.Load<Sprite>("sprites/Coins/pinkcoin");
        }
        else
        {
            CoinType.sprite = Resources.Load<Sprite>("sprites/Coins/goldcoin");
        }
    }

    
    
    // return to the main menu
    IEnumerator GoBackToMainMenu()
    {

        //If first load and first hat then remove...
        if (PlayerProfile.activeProfile.CurrentHatEquipped == 0 && PlayerProfile.activeProfile.CurrentWorldHatEquipped == 0)
        {
            // Leaving while the free hat is equipped stores -1/-1, meaning no hat, and shows the
            // default look.
            PlayerProfile.activeProfile.CurrentHatEquipped = -1;
            PlayerProfile.activeProfile.CurrentWorldHatEquipped = -1;
            players_hat.LoadHatFromProfile(PlayerProfile.activeProfile, "Default_Player");
            //save
            SaveLoad.SaveActivePlayerProfile();
        }
        else
        {
            // Puts the equipped hat back in place of the last one previewed.
            players_hat.LoadHatFromProfile(PlayerProfile.activeProfile, PlayerProfile.activeProfile.ProfileName);
        }



        yield return new WaitForSeconds(.1f);
        // activate the main menu
        this.mainMenu.SetActive(true);
        c_mainMenu.enabled = true;
        c_mainMenu.navigator.enabled = true;

        // reactivate the pug
        c_mainMenu.pug.SetActive(true);

        // hide the robot
        robotAgent.Hide();
        // hide the hat selecter
       
        this.hatShop.gameObject.SetActive(false);

        //Always go back to the first/default world when leaving hat selecter
        currentWorld = 0;

        // Resets the shop to world 0 while it is hidden, so the next visit opens there.
        SetUpHatButtons(all_hats[currentWorld].Count());

        UpdateHatList();

        //always set exit selection to the only hat you know they have
        currentSelection = 0;

        UpdateHatInfo();



    }


    /// <summary>
    /// Called when the pack selecter exit button is pressed 
    /// </summary>
    public void OnPressExitButton()
    {

        // backToMainMenu is set to false in Start, and this method only reads it.
        if (backToMainMenu) { return; }

        SoundManager.PlaySound("SFX_Menu_Back");
        // go back to the main menu
        StartCoroutine(GoBackToMainMenu());
    }

    
    // remove the padlock from the button
    private void DisablePacklock(int padlockIndex)
    {
        // GetComponentsInChildren includes inactive children only when asked, so only active
        // padlocks are found and hidden.
        foreach (Transform child in hat_buttons[padlockIndex].GetComponentsInChildren<Transform>().ToList())
        {
            if (child.name.Equals("Padlock"))
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    private void SwapPugHat(int currentSelection)
    {
        if (currentWorld == 0 && currentSelection == 0)
        {
            // If Generic World 1 hat 1 
            RemoveCurrentHat();
        }
        else
        {
            // load the pug from hat data
            players_hat.LoadHatFromData(all_hats[currentWorld][currentSelection]);
        }

    }

    private void RemoveCurrentHat()
    {
        int equippedHat = PlayerProfile.activeProfile.CurrentHatEquipped;
        int world = PlayerProfile.activeProfile.CurrentWorldHatEquipped;

        // The equipped indices are cleared to -1 during the reload, then restored, so the profile
        // still records the real equipped hat.
        PlayerProfile.activeProfile.CurrentHatEquipped = -1; // Temporarily set to null to avoid error in loadhatfromData
        PlayerProfile.activeProfile.CurrentWorldHatEquipped = -1;

        players_hat.LoadHatFromProfile(PlayerProfile.activeProfile, "Default_Player");

        PlayerProfile.activeProfile.CurrentHatEquipped = equippedHat; //Reset to save the profile with the correct hat index values
        PlayerProfile.activeProfile.CurrentWorldHatEquipped = world;
    }
    public void SetCurrentWorld(int world)
    {
        // Selecting the world that is already shown does nothing, so the list is not rebuilt and
        // the selection is not reset.
        if (currentWorld == world)
            return;
        SoundManager.PlaySound("SFX_Menu_Cycle");
        currentWorld = world;
        currentSelection = 0;
        // The previous values are synced so the next UpdateInput sees no change and does not
        // refresh a second time.
        previousHat = currentSelection;
        previousWorld = currentWorld;
        SetCurrentWorldButton(world_buttons[currentWorld]);
        RefreshHatsUIList();
    }
}
