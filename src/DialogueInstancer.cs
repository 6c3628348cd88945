using System;
using UnityEngine;
using Yarn.Unity;

public class DialogueInstancer : MonoBehaviour
{
    /// <summary>
    /// This script has the responsiblity of doing two things: instancing the dialogue sequence prefabs, and listening 
    /// for keyboard input. The instancing is pretty straight forward: there are some options for starting and ending occurences
    /// specified by the sequence enum, and these are instanced and triggered on the level load. End triggers are triggered by 
    /// the ending dialogue script within the sequence (which is triggered by YARN).
    /// </summary>

    // The Enums of all dialogue sequences: We made this list, so we know what levels we have
    public enum Sequence
    {
        /// <summary>
        /// Each member's name is passed as the Yarn node title through ToString(), so renaming a
        /// member means renaming its node. OTHER instead uses StartFrom.
        /// </summary>
        OTHER,
        ProfessorsLabratory_HumbleHops,
        ProfessorsLabratory_GetThePoint,
        ProfessorsLabratory_DoubleDimensionDogs,
        ProfessorsLabratory_SkerIntro,
        ProfessorsLabratory_SkerOutro,
        PrehistoricPugs_AllVineLong,
        PrehistoricPugs_GatewaysToGreatness,
        PrehistoricPugs_SkerIntro,
        SteamPoweredPups_LevelOne,
        SteamPoweredPups_SkerOutro,
        TheMeowtopia_LevelOne,
        TheMeowtopia_LevelFour,
        TheMeowtopia_SkerIntro,
        TheMeowtopia_SkerOutro,
    }
    [SerializeField]
    GameObject dialogueRunner;
    [Tooltip("The dialogue sequence to be played on runner creation. Select 'OTHER' to manually enter a dialogue sequence that isn't in the dialogue sequence list")]
    public Sequence dialogueSequence;
    private string startFrom = "";
    /// <summary>
    /// specifies the starting parameter of the sequence
    /// </summary>
    public string StartFrom { get { return startFrom; } set { startFrom = value; } }

    [SerializeField]
    bool runAtStart = true;

    /// <summary>
    /// Static and overwritten by each new runner, so EndCutscene only destroys the most recently
    /// started one.
    /// </summary>
    public static GameObject dialogueSceneRunnerInstance;

    private static DialogueInstancer instance;

    /// <summary>
    /// Lazy lookup. If the scene has no DialogueInstancer, an empty GameObject with a fresh
    /// component is made. None of its serialized fields are set, so it does not run at start.
    /// </summary>
    public static DialogueInstancer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<DialogueInstancer>();
                if (instance == null)
                {
                    instance = new GameObject { name = "DialogueInstancer"}.AddComponent<DialogueInstancer>();
                    instance.runAtStart = false;
                    return instance;
                }
            }
            return instance;
        }
    }

    void Start()
    {
        if (runAtStart)
            IntiateDialogueSequence(dialogueSequence);
    }

    /// <summary>
    /// Starts a dialogue sequence from a prepared option from the Sequence enum
    /// </summary>
    /// <param name="startSequenceFrom">The sequence chosen from the enum</param>
    public void IntiateDialogueSequence(Sequence startSequenceFrom)
    {
        // With OTHER and an empty StartFrom this goes to the else branch, which starts a node
        // titled "OTHER".
        if(startSequenceFrom == Sequence.OTHER && startFrom != "")
        {
            IntiateDialogueSequenceFromString(startFrom);
        }
        else
        {
            // A new runner is instantiated for every sequence. It is only removed by EndCutscene.
            dialogueSceneRunnerInstance = Instantiate(dialogueRunner);
            dialogueSceneRunnerInstance.GetComponent<DialogueRunner>().StartDialogue(startSequenceFrom.ToString());
        }
    }

    /// <summary>
    /// Allows code custom dialogue sequences that are not part of the Enum set
    /// </summary>
    /// <param name="startFrom">The custom string equal to the custom node title</param>
    public void IntiateDialogueSequenceFromString(string startFrom)
    {
        dialogueSceneRunnerInstance = Instantiate(dialogueRunner);
        dialogueSceneRunnerInstance.GetComponent<DialogueRunner>().StartDialogue(startFrom);
    }

    /// <summary>
    /// Ends the cutscene by destroying the runner and returning all the characters in the pool;
    /// This is so the next time the runner generates all the same characters will exist in the pool
    /// </summary>
    public void EndCutscene()
    {
        // Characters go back to the pool before the runner is destroyed, so the next runner finds
        // the same set available.
        CharacterPool.instance.ReturnAllCharacters();
        Destroy(dialogueSceneRunnerInstance.gameObject);
    }
}
