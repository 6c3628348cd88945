/*
 * Plays an Ink story as an on-screen cutscene. StartDialogue builds a Story from the JSON asset
 * for the current language, optionally jumps to a path, and pulls the first line. Each later
 * advance splits a line into speaker and text, types the text out over frames, and applies the
 * line's tags: character loads, static sprites and the tutorial panel. Awake pauses the game by
 * suspending the menu, pushing level objects back in z and hiding the console menu. OutroCurtain
 * undoes all of this when the story runs out or Back/X is pressed. Rewired device events re-pick
 * the tutorial pictures and replay the current tags.
 */
using System.Collections;
using System.Collections.Generic;
using Ink.Runtime;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = Ink.Runtime.Object;
using Rewired;
using UnityEngine.Events;

/// <summary>
/// Serializable so each name, state and sprite entry can be edited as a list item in the Inspector.
/// </summary>
[System.Serializable]
public class CharacterSprite
{
    public string name;
    public string state;
    public Sprite sprite;
}

public class DialogueRunner : MonoBehaviour
{
    // RUNNING VARIABLES
    private Story story;
    
    // ASSETS
    [Header("DIALOGUE ASSETS")] 
    public TextAsset fallBackJSON;
    /// <summary>
    /// Searched in order by DialogueJSONFile, and the first entry whose language equals
    /// LocalisationManager.currentLanguage wins. Later duplicates for the same language are not
    /// reached.
    /// </summary>
    public DialogueLanguage[] dialogueLanguages;

    // UI
    // FIRST UI PASS 
    // Canvas
    [Header("CHARACTER GRID"), SerializeField] private Canvas speakerCanvas;
    // Speaker data
    [Header("DIALOGUE CANVAS"), SerializeField] private Canvas dialogueCanvas;
    [SerializeField] private Canvas extraInfoCanvas;
    
    // SECOND UI PASS
    // Speaker data
    [SerializeField] private Canvas overlayCanvas;
    /// <summary>
    /// Used directly as the speaker and content labels: RefreshView clears them and Display fills
    /// them for each line.
    /// </summary>
    [SerializeField] private TextMeshProUGUI dialogueSpeakerPrefab;
    [SerializeField] private TextMeshProUGUI dialogueContentPrefab;
    /// <summary>
    /// Hidden at the start of each line and shown once the typing coroutine finishes. It may be
    /// left unassigned.
    /// </summary>
    [SerializeField] private GameObject continuePrompt;
    private Dictionary<string, GameObject> currentlyLoadedPortraits = new Dictionary<string, GameObject>();
    [SerializeField] private Image speakerAContainer;
    [SerializeField] private Image speakerBContainer;
    /// <summary>
    /// Name of the pooled character on each side: index 0 is side a and index 1 is side b. Entries
    /// start null and are set by ShowCharacter.
    /// </summary>
    private string[] activeCharacters = new string[2];
    [SerializeField] private Image SpeakerNameBackground;
    /// <summary>
    /// Indexed by SetSpeakerNameBackgroundColor as 0 professor, 1 otis, 2 sker, 3 hornburg and 4
    /// sito, so it needs at least five entries before those speakers appear.
    /// </summary>
    public List<Color> speakerColor = new List<Color>();
    /// <summary>
    /// Spawn points for pooled characters: index 0 for side a and index 1 for side b.
    /// </summary>
    public Transform[] speakerTransforms;
    /// <summary>
    /// Tags of the most recent line, kept so a controller change can replay them.
    /// </summary>
    private List<string> tagList = new List<string>();
    /// <summary>
    /// The per-character wait is delay / multiplier * Time.deltaTime. At 60 fps with the starting
    /// multiplier of 10, that is 0.02 / 10 * 0.0167 ≈ 0.00003 s, well under a frame. The coroutine
    /// therefore resumes on the next frame and types about one character per frame.
    /// </summary>
    private float displayCharacterLineCharacterDelay = 0.02f;
    /// <summary>
    /// Starts at 10. Update sets it to 5 for a Jump press during typing and to 1 when a press
    /// advances to a new line.
    /// </summary>
    private float displayDelayMultiplier = 10;
    
    // SPRITES
    [SerializeField] private Sprite[] pugSprites;
    [SerializeField] private Sprite[] professorSprites;
    [SerializeField] private Sprite[] skerSprites;
    [SerializeField] private Sprite[] hornburgSprites;
    [SerializeField] private Sprite[] devSprites;

    // EXTRA INFORMATION
    [SerializeField] private TextMeshProUGUI informationTextSpace;
    [SerializeField] private Image informationImageSpace;
    /// <summary>
    /// Matched by tagCode from info tags. ActiveControllerMapping overwrites each entry's
    /// informationImage with the picture for the current device.
    /// </summary>
    [SerializeField] private TutorialData[] tutorialData;

    
    /// <summary>
    /// When true, a devs load tag also moves both speaker images up 100 and widens image A by 100.
    /// </summary>
    public bool isDemoMode = true;

    /// <summary>
    /// Filled Image used as the curtain: fillAmount 1 draws it fully and 0 not at all. If it is
    /// null, each curtain phase ends on its first frame.
    /// </summary>
    [SerializeField] private Image curtain;
    
    // CURTAIN
    private float curtainIntroTime = 0.7f;
    private float curtainOutroTime = 0.9f;
    /// <summary>
    /// True while DisplayContentOvertime is typing. A Jump press then changes the speed instead of
    /// advancing.
    /// </summary>
    private bool runningThroughCharacters;
    /// <summary>
    /// While either curtain flag is set, Jump does nothing. Update steps that curtain each frame
    /// until the curtain clears its own flag.
    /// </summary>
    private bool runIntroCurtain;
    private bool runOutroCurtain;
    /// <summary>
    /// Set by StartDialogue or StartDelay, and Jump presses before that are ignored.
    /// </summary>
    private bool delayComplete;
    
    #region REWIRED
    /// <summary>
    /// Rewired player index, looked up once in Awake.
    /// </summary>
    [SerializeField] private int playerId;
    private Player player;
    #endregion
    
    #region REAL WORLD REWIRED

    /// <summary>
    /// Found in Awake, where play is suspended, and resumed when the outro curtain finishes. It may
    /// be null.
    /// </summary>
    private InGameMenu menus;
    
    #endregion REAL WORLD REWIRED
    
    /// <summary>
    /// Objects found by name in Awake and restored by OutroCurtain. Each may be null if it is not
    /// in the scene.
    /// </summary>
    [System.NonSerialized] private GameObject level_data;
    [System.NonSerialized] private GameObject level_manager;
    [System.NonSerialized] private GameObject console_menu_object;
    /// <summary>
    /// Positions saved before Awake moves the objects to z 100, and put back as they were by
    /// OutroCurtain.
    /// </summary>
    [System.NonSerialized] private Vector3 levelManagerPosition;
    [System.NonSerialized] private Vector3 levelDataPosition;
    [System.NonSerialized] private Vector3 playerPosition;
    private Controller activeController;
    private TextAsset DialogueJSONFile
    {
        // A linear search over dialogueLanguages. With no match it returns fallBackJSON, which may
        // be null, and reading .text from it in StartDialogue would then throw.
        get
        {
            for (int i = 0; i < dialogueLanguages.Length; i++)
            {
                if (dialogueLanguages[i].language == LocalisationManager.currentLanguage)
                {
                    Debug.LogFormat("Attempting to use JSON asset for {0}", LocalisationManager.currentLanguage);
                    return dialogueLanguages[i].inkJSONAsset;
                }
            }
            Debug.LogWarningFormat("No dialogue found for {0} - attempting to use fallback JSON file.", LocalisationManager.currentLanguage);
            if (fallBackJSON == null) { Debug.LogWarning("Careful - JSON fallback is NULL!"); }
            return fallBackJSON;
        }
    }

    void Awake()
    {
        //reordering dialogue layers, so UI can be seen over character spawns.
        for (int i = 0; i < transform.childCount-1; i++)
        {
            // The sort order is i+1 clamped to 2..3. With four children, children 0 and 1 get 2
            // and child 2 gets 3, while the last child is left alone because the loop stops at
            // childCount-1. Each child the loop reaches needs a Canvas, or GetComponent returns
            // null and this line throws.
            int layerPlacement = i+1;
            if (layerPlacement < 2)//Setting lower layer to be no lower then 2 to avoid hiding behind background
            {
                layerPlacement = 2;
            }
            else if (layerPlacement > 3)//Setting the dialogue UI to be the top layer
            {
                layerPlacement = 3;
            }
            
            transform.GetChild(i).GetComponent<Canvas>().sortingOrder = layerPlacement;
        }
        
        //initialize rewired data
        player = ReInput.players.GetPlayer(playerId);
        // Subscribed here and removed in OnDestroy, so a destroyed runner is not called back on
        // device changes.
        ReInput.ControllerConnectedEvent += OnControllerConnected;
        ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;

        // All four canvases render against whatever main camera exists when Awake runs.
        dialogueCanvas.worldCamera = Camera.main;
        speakerCanvas.worldCamera = Camera.main;
        extraInfoCanvas.worldCamera = Camera.main;
        overlayCanvas.worldCamera = Camera.main;
        
        menus = FindObjectOfType<InGameMenu>();

        if (menus != null)
        {
            // Pauses gameplay for the cutscene; OutroCurtain calls ResumePlay.
            menus.SuspendPlay();
        }

        level_data = GameObject.Find("LEVEL_DATA");
        if (level_data != null)
        {
            levelDataPosition = level_data.transform.position;
            // Pushes the level back to z 100, keeping x and y, while the dialogue runs. The saved
            // position is restored by OutroCurtain, and LEVEL_MANAGER below is handled the same
            // way.
            level_data.transform.position = new Vector3(level_data.transform.position.x,
                                                        level_data.transform.position.y,
                                                       100);
        }
        level_manager = GameObject.Find("LEVEL_MANAGER");
        if (level_manager != null)
        {
            levelManagerPosition = level_manager.transform.position;
            level_manager.transform.position = new Vector3(level_manager.transform.position.x,
                                                          level_manager.transform.position.y,
                                                          100);
        }
        console_menu_object = GameObject.Find("C_InGameMenus");
        if (console_menu_object != null)
        {
            // Hidden during the dialogue and reactivated by OutroCurtain.
            console_menu_object.SetActive(false);
        }

        // The tutorial panel starts empty until an info tag turns it on.
        informationTextSpace.text = "";
        informationImageSpace.sprite = null;

        // Picks tutorial pictures for the last-used device. tagList is still empty here, so no
        // tags are replayed.
        activeController = player.controllers.GetLastActiveController();
        ActiveControllerMapping(activeController);
        player.controllers.maps.SetAllMapsEnabled(true);
    }

    void OnDestroy()
    {
        ReInput.ControllerConnectedEvent -= OnControllerConnected;
        ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
    }

    void StartStory()
    {
        //same as below - here for debug testing
        story = new Story(DialogueJSONFile.text);
        RefreshView();
    }

    public void StartDialogue(string startFrom)
    {
        // A new Story is created on each call, so any earlier progress is discarded.
        story = new Story(DialogueJSONFile.text);
        // An empty startFrom starts at the story's beginning. Otherwise it is passed to Ink as a
        // path such as a knot or knot.stitch.
        if (story != null && startFrom != "")
        {
            story.ChoosePathString(startFrom);
        }

        // The first line is pulled and typed while the intro curtain opens, and Jump stays blocked
        // until the curtain has finished.
        RefreshView();
        
        delayComplete = true;
        runIntroCurtain = true;
    }
    
    /// <summary>
    /// Same start as StartDialogue but without creating a Story, and it waits 0.1 s before enabling
    /// input and the curtain.
    /// </summary>
    IEnumerator StartDelay()
    {
        RefreshView();
        yield return new WaitForSeconds(0.1f);
        delayComplete = true;
        runIntroCurtain = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Curtains are stepped before input is read, so on the frame a curtain finishes a Jump can
        // already be accepted.
        if (runIntroCurtain)
        {
            IntroCurtain();
        }

        if (runOutroCurtain)
        {
            OutroCurtain();
        }

        if (player.GetButtonDown("Back"))
        {
            Debug.LogError("Jump input");
        }
        else if (player == null)
        {
            Debug.LogError("Test");
            
        }
        
        // During typing, Jump or Space only changes the multiplier. After typing, it resets the
        // multiplier to 1 and advances with RefreshView.
        if (player.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.Space))
        {
            if (!runIntroCurtain && !runOutroCurtain)
            {
                if (delayComplete)
                {
                    if (runningThroughCharacters)
                    {
                        displayDelayMultiplier = 5f;
                    }
                    else
                    {
                        displayDelayMultiplier = 1f;
                        RefreshView();
                    }
                }
            }
        }

        // Back or X skips the rest of the story by starting the outro, even while the intro
        // curtain is still running.
        if (player.GetButtonDown("Back") || Input.GetKeyDown(KeyCode.X))
        {
            runOutroCurtain = true;
        }
    }

    private void IntroCurtain()
    {
        if (curtain != null)
        {
            // Removes 1/0.7 of the fill per second, so a full curtain opens in about 0.7 s. Image
            // clamps fillAmount at 0.
            curtain.fillAmount -= ((1 / curtainIntroTime) * Time.deltaTime);
        }
        
        if ((curtain == null || curtain.fillAmount <= 0) && runIntroCurtain == true)
        {
            runIntroCurtain = false;
        }
    }
    
    /// <summary>
    /// Closes in about 0.9 s. The flag is cleared first so the restore steps run once. They put back
    /// the level objects and the menu that Awake found, resume play and report the cutscene as finished.
    /// </summary>
    private void OutroCurtain()
    {
        if (curtain != null)
        {
            curtain.fillAmount += ((1 / curtainOutroTime)*Time.deltaTime);
        }
        if (curtain == null || curtain.fillAmount >= 1)
        {
            runOutroCurtain = false;
            if (level_data != null) { level_data.transform.position = levelDataPosition; }
            if (level_manager != null) { level_manager.transform.position = levelManagerPosition; }
            if (console_menu_object != null) { console_menu_object.SetActive(true); }
            if (menus != null) { menus.ResumePlay(); }
            LevelDataEventManager.CutsceneFinished();
            DialogueInstancer.Instance.EndCutscene();
        }
    }
    
    void RefreshView()
    {
        // The labels are cleared before Continue, so the old line is gone even when the story has
        // ended.
        dialogueSpeakerPrefab.text = "";
        dialogueContentPrefab.text = "";
        if (continuePrompt != null) { continuePrompt.SetActive(false); }

        //display the text from the previous line
        if (story.canContinue)
        {
            // Continue advances the Ink story by one line, and currentTags read afterwards belong
            // to that line.
            string currentLine = story.Continue();
            currentLine = currentLine.Trim();
            // Lines are written as "Speaker:Text". Text after a second colon is not shown. A line
            // without a colon (narration, or a line of tags only) has no speaker.
            string[] dialogue = ProcessLine(currentLine);
            // Example: "Otis: Hi there" becomes speaker "Otis" and content " Hi there", keeping
            // its leading space because Trim ran before the split.
            Display(dialogue[0], dialogue[1]);
            // Kept so ActiveControllerMapping can replay this line's tags later.
            tagList = story.currentTags;
            if(tagList != null)
            {
                foreach (var tag in tagList)
                {
                    ProcessTag(tag);
                }
            }
        }
        else
        {
            Debug.Log("End of scene");
            // Running out of lines closes the curtain, which restores the level and ends the
            // cutscene.
            runOutroCurtain = true;
        }
    }
    
    string[] ProcessLine(string line)
    {
        return line.Contains(":") ? line.Split(':') : new[] { "", line };
    }
    
    void Display(string speaker, string content)
    {
        dialogueSpeakerPrefab.text = speaker.ToUpper();
        // Speakers not listed in SetSpeakerNameBackgroundColor, including the empty narrator name,
        // keep the previous colour.
        SetSpeakerNameBackgroundColor(speaker);
        DisplayContent(content.ToUpper());
    }

    void DisplayContent(string content)
    {
        // When called from Update, a new line's coroutine starts only after the previous one has
        // finished typing.
        StartCoroutine(DisplayContentOvertime(content));
    }

    IEnumerator DisplayContentOvertime(string content)
    {
        string currentLine = "";
        runningThroughCharacters = true;
        foreach (var character in content)
        {
            // The label is rewritten with the whole prefix at each step, one character longer each
            // time.
            currentLine = currentLine + character;
             dialogueContentPrefab.text = currentLine;
             // Commas and full stops add a pause that the multiplier does not scale. At 60 fps a
             // comma waits 0.02 + 0.1 * 0.0167 ≈ 0.022 s and a full stop about 0.025 s, which is
             // one or two frames.
             if (character == ',')
             {
                 yield return new WaitForSeconds(displayCharacterLineCharacterDelay + .1f*Time.deltaTime);
             }
             else if(character == '.')
             {
                 yield return new WaitForSeconds(displayCharacterLineCharacterDelay + .3f*Time.deltaTime);
             }
             else
             {
                 yield return new WaitForSeconds(displayCharacterLineCharacterDelay / displayDelayMultiplier * Time.deltaTime);
             }
        }

        // Clearing this lets the next Jump advance the story.
        runningThroughCharacters = false;
        if (continuePrompt != null) { continuePrompt.SetActive(true); }
    }

    void ProcessTag(string tag)
    {
        // Tags are colon-separated fields. For example, "load:otis:a:2:1" is the command, name,
        // side, animation index and an optional skin.
        string[] cmd = tag.Split(':');
        if (cmd[0] == "load")//load character - Name, Side (a/b), Character sprite, Animation skin
        {
            speakerAContainer.transform.position += new Vector3(0, 0, 0);
            speakerBContainer.transform.position += new Vector3(0, 0,  0);
            // The skin stays at -1 when the fifth field is absent.
            int animationSkin = -1;
            try
            {
                animationSkin = int.Parse(cmd[4]);
            }
            catch (System.IndexOutOfRangeException)
            {
                //don't need to do anything here, as if not specified, the animation skin will just remain whatever the default is
            }
            try
            {
                // Example: "load:sker:b:3" returns side b's previous character to the pool if it
                // is different, then shows sker with animation 3 and skin -1 at
                // speakerTransforms[1].
                switch (cmd[1])
                {
                    case "prof":
                    case "otis":
                    case "sker":
                        CheckActiveCharacters(cmd[1], cmd[2]);
                        ShowCharacter(cmd[1],int.Parse(cmd[3]),cmd[2], animationSkin);
                        break;
                    case "HORNBURG":
                        // Hornburg and devs use a static sprite picked by index on the side's
                        // Image instead of a pooled character.
                        if (cmd[2] == "a")
                        {
                            LoadSprite(hornburgSprites[int.Parse(cmd[3])], "a");
                        }
                        else
                        {
                            LoadSprite(hornburgSprites[int.Parse(cmd[3])], "b");
                        }
                        break;
                    case "devs":
                        if (cmd[2] == "a")
                        {
                            LoadSprite(devSprites[int.Parse(cmd[3])], "a");
                        }
                        else
                        {
                            LoadSprite(devSprites[int.Parse(cmd[3])], "b");
                        }
                        // These offsets add up each time a devs tag is processed, including when
                        // ActiveControllerMapping replays the current tags.
                        if (isDemoMode)
                        {
                            speakerAContainer.transform.localPosition += new Vector3(0, 100,  0);
                            speakerAContainer.rectTransform.sizeDelta += new Vector2(100, 0);
                            speakerBContainer.transform.localPosition += new Vector3(0, 100,  0);
                        }
                        break;
                }
            }
            catch (System.IndexOutOfRangeException ex)
            {
                // Only IndexOutOfRangeException is handled here. A missing field or an
                // out-of-range sprite index logs the message and the rest of the tag is skipped.
                Debug.Log(ex.Message);
            }
        }
        
        if (cmd[0] == "char")//Puts character WITHOUT spawning a new one a certain side - use when only one character is loaded, but the second slot needs to be filled.
        {
            switch (cmd[1])
            {
                case "prof":
                case "otis":
                case "sker":
                case "sito":
                case "HORNBURG":
                    PlaceCharacter(cmd[1],cmd[2]);
                    break;
            }
        }

        if (cmd[0] == "info")
        {
            // Any third field other than "on" clears the panel.
            if (cmd[2] == "on")
            {
                for (int i = 0; i < tutorialData.Length; i++)
                {
                    // Every matching entry is applied, so with duplicate tagCodes the last one
                    // wins.
                    if (tutorialData[i].tagCode == cmd[1])
                    {
                        informationTextSpace.text = tutorialData[i].informationText;
                        
                        //So some entries will have no information and just text, so need to account for these
                        if (tutorialData[i].informationImage != null)
                        {
                            // An entry without an image leaves the previous picture showing.
                            informationImageSpace.sprite = tutorialData[i].informationImage;
                        }
                    }
                }
            }
            else
            {
                informationTextSpace.text = "";
                informationImageSpace.sprite = null;
            }
        }
    }

    private void CheckActiveCharacters(string name, string side)
    {
        // Side "a" is slot 0, and any other side string is slot 1.
        int index = side == "a" ? 0 : 1;
        string activeChar = activeCharacters[index];
        if (activeChar != name)
        {
            // The character that was on this side goes back to the pool before the new one is
            // requested. On a side's first load the slot is still null, and null is passed.
            CharacterPool.instance.ReturnCharacter(activeChar);
        }
    }

    private void PlaceCharacter(string name, string side)
    {
        
    }

    private void LoadCharacter(string charName, GameObject targetCharacter)
    {
        if (currentlyLoadedPortraits.ContainsKey(charName))
        {
            
        }
        else
        {
            
        }
    }

    private void LoadSprite(Sprite sprite, string side)
    {
        if (side == "a")
        {
            // The static Image for the side is switched on here; ShowCharacter switches it off
            // again when a pooled character takes that side.
            speakerAContainer.enabled = true;
            speakerAContainer.sprite = sprite;
        }
        else
        {
            speakerBContainer.enabled = true;
            speakerBContainer.sprite = sprite;
        }
    }

    private void ShowCharacter(string character, int animation, string side, int animationSkin = -1)
    {
        if (side == "a")
        {
            speakerAContainer.enabled = false;
        }
        else
        {
            speakerBContainer.enabled = false;
        }
        // The pooled character is placed at that side's transform. The side's static Image was
        // hidden above so the two do not show together.
        CharacterPool.instance.GetCharacter(character, animation, speakerTransforms[side == "a" ? 0 : 1], animationSkin);
        //instanced chracter returned - set the object side we are viewing
        activeCharacters[side == "a" ? 0 : 1] = character;
    }

    void SetSpeakerNameBackgroundColor(string name)
    {
        // Compared in lower case, so "OTIS" and "Otis" both match.
        switch (name.ToLower())
        {
            case "professor":
                SetColor(speakerColor[0]);
                break;
            case "otis":
                SetColor(speakerColor[1]);
                break;
            case "sker":
                SetColor(speakerColor[2]);
                break;
            case "hornburg":
                SetColor(speakerColor[3]);
                break;
            case "sito":
                SetColor(speakerColor[4]);
                break;
        }
    }

    void SetColor(Color color)
    {
        SpeakerNameBackground.color = color;
        return;
    }
    
    #region Rewired Specific Methods
    /// <summary>
    /// Sets every tutorial entry's picture for the given device. Unknown pads use the Xbox picture,
    /// and the keyboard (or no device used yet) means the keyboard picture. It then replays the
    /// current line's tags, including load tags, once.
    /// </summary>
    void ActiveControllerMapping(Controller Active)
        {
            try
            {
                   
                    for (int i = 0; i < tutorialData.Length; i++)
                {
                    if (Active is Joystick)
                    {
                        Debug.Log("controller connected");
                        System.Guid hardware = Active.hardwareTypeGuid;
                        // The device is identified by its Rewired hardware type GUID string. Each
                        // listed GUID selects the Xbox, PlayStation or Switch picture for this
                        // entry.
                        switch (hardware.ToString())
                        {
                            case "d74a350e-fe8b-4e9e-bbcd-efff16d34115":
                            case "19002688-7406-4f4a-8340-8d25335406c8":
                                tutorialData[i].informationImage = tutorialData[i].XboxImage;
                                Debug.Log("REWIRED IS HOOKED UP WITH XBOX");
                                break;
                            // ps4
                            case "cd9718bf-a87a-44bc-8716-60a0def28a9f":
                                tutorialData[i].informationImage = tutorialData[i].PlaystationImage;
                                Debug.Log("REWIRED IS HOOKED UP WITH PS4");
                                break;
                            // switch
                            case "521b808c-0248-4526-bc10-f1d16ee76bf1":
                            case "1fbdd13b-0795-4173-8a95-a2a75de9d204":
                            case "7bf3154b-9db8-4d52-950f-cd0eed8a5819":
                                tutorialData[i].informationImage = tutorialData[i].SwitchImage;
                                Debug.Log("REWIRED IS HOOKED UP WITH Switch");
                                break;
                            default:

                                tutorialData[i].informationImage = tutorialData[i].XboxImage;
                                break;


                        }
                    }
                    else
                    {
                        Debug.Log("Keyboard connected");
                        tutorialData[i].informationImage = tutorialData[i].KeyboardImage;
                    }
                }

                // Replaying the tags re-runs any info tag, so the panel switches to the new
                // picture at once; load tags also run again.
                if (tagList != null)
                {
                    foreach (var tag in tagList)
                    {
                        ProcessTag(tag);
                    }
                }
            }


            catch (System.NullReferenceException NE)
            { Debug.LogError(NE.Message); }
            catch (System.Exception E)
            {
                // Any exception stops the loop partway and is only logged. Earlier entries keep
                // the new picture and later ones stay unchanged.
                Debug.LogError(E.Message);

            }
        }

        void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
    {
        // After a disconnect, the first remaining joystick becomes active, or the keyboard if
        // there is none.
        if (player.controllers.joystickCount > 0)
        {
            activeController = player.controllers.Joysticks[0];
            ActiveControllerMapping(activeController);
        }
        else
        {
            activeController = player.controllers.Keyboard;
            ActiveControllerMapping(activeController);
        }
         
    }

    void OnControllerConnected(ControllerStatusChangedEventArgs args)
        {
            Debug.Log("A controller was connected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);
            // A newly connected device takes over the tutorial pictures right away, before any
            // input comes from it.
            ActiveControllerMapping(args.controller);
        


    }

        

        #endregion

    }
