/*
 * Runs the tutorial scene's scripted camera tours. Each public trigger (OnSwitch, OnSpike,
 * OnPurpleCoin, OnGoldCoin, JustJump) pauses the player, stops the camera following, and pans the
 * camera rig along x to a named object with iTween. Each tween's onComplete names the next private
 * method, which shows a prompt under C_InGameMenus/C_Tutorial and starts a coroutine that waits,
 * hides it and tweens again, so every sequence is a chain of string-named callbacks ending with
 * camera following restored and the player unpaused. ResetEnvironment caches shared objects and
 * locks jump and switch, and Update lets a Skip press leave the tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;


public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Keeps ResetEnvironment as one delegate instance so OnDestroy can remove the same listener
    /// that Start added; RemoveListener matches by instance.
    /// </summary>
    UnityEngine.Events.UnityAction reset;

    // Game Manager GameObjects
    private GameObject mainCamera;
    /// <summary>
    /// player and mainCamera are filled by ResetEnvironment; mainCamera holds the parent of
    /// Camera.main, so every tween moves that rig and CameraFollowPlayer is looked up on it.
    /// </summary>
    private GameObject player;

    // Game Manager Text Boxes
    private GameObject activePrompt;
    /// <summary>
    /// Object the camera last panned to; only its x position is ever read.
    /// </summary>
    private GameObject activeTarget;

    /// <summary>
    /// Overwritten by ResetEnvironment with Rewired player 0, so a value set in the Inspector does
    /// not survive Start.
    /// </summary>
    public Player controllerPlayer;

    // Start is called before the first frame update
    void Start()
    {
        reset += ResetEnvironment;
        // Re-runs ResetEnvironment whenever GameManager raises reset_switch_state, re-caching
        // objects and re-locking jump and switch.
        GameManager.reset_switch_state.AddListener(reset);

        // The event only fires later, so the first setup is done by calling it directly here.
        ResetEnvironment();
    }

    void OnDestroy()
    {
        // Unsubscribes so the static event does not call into this component after it is
        // destroyed.
        GameManager.reset_switch_state.RemoveListener(reset);
    }

    // Update is called once per frame
    void Update()
    {
        // GetButtonDown is true only on the frame of the press, so holding Skip triggers one load.
        if (null != controllerPlayer && controllerPlayer.GetButtonDown("Skip"))
        {
            // Find Tutorial State Manager
            var tutorialStateManager = GameObject.Find("TutorialStateManager");
            if (null != tutorialStateManager)
            {
                // Skip does nothing unless the TutorialStateManager's resetState is true.
                if (tutorialStateManager.GetComponent<TutorialStateManager>().resetState)
                {
                    // A stored target scene is loaded with jump and switch unlocked; with an empty
                    // one the fallback is W1-1.
                    if (tutorialStateManager.GetComponent<TutorialStateManager>().targetScene != "")
                    {
                        // Re-enable jumping and switching
                        GameObject.Find("C_InGameMenus/MenuScript").GetComponent<InGameMenu>().jumpDisabled = false;
                        GameObject.Find("C_InGameMenus/MenuScript").GetComponent<InGameMenu>().switchDisabled = false;

                        tutorialStateManager.GetComponent<TutorialStateManager>().resetState = true;
                        TutorialStateManager targetTutorialStateManager = tutorialStateManager.GetComponent<TutorialStateManager>();
                        SceneManager.LoadScene(targetTutorialStateManager.targetScene);

                        // Cleared after the load request so a later Skip, with resetState still
                        // true, goes to W1-1 unless a new scene is stored.
                        targetTutorialStateManager.targetScene = "";
                    }
                    else
                    {
                        SceneManager.LoadScene("W1-1");
                    }
                }
            }
            else
            {
                ConsoleManager.LogError("Couldn't find a TutorialManager in the world!", false);
            }
        }

    }

    /// <summary>
    /// Pushes the object named Player by (x, y) scaled by jump_magnitude; for example x 2, y 5 and
    /// magnitude 100 add a force of (200, 500).
    /// </summary>
    private void JumpDirection(float x_jump_power, float y_jump_power) {
        GameObject.Find("Player").GetComponent<Rigidbody2D>().AddForce(new Vector2(x_jump_power, y_jump_power) * MovementData.GetMoveData("jump_magnitude"));
    }

    public void ResetEnvironment()
    {
        // Takes the camera's parent so tweens move the whole rig rather than the camera inside it.
        mainCamera = Camera.main.gameObject.transform.parent.gameObject;

        player = GameObject.Find("Player");
        controllerPlayer = ReInput.players.GetPlayer(0);

        // The tutorial starts with jump and switch locked; the sequences below unlock or re-lock
        // them.
        GameObject.Find("C_InGameMenus/MenuScript").GetComponent<InGameMenu>().jumpDisabled = true;
        GameObject.Find("C_InGameMenus/MenuScript").GetComponent<InGameMenu>().switchDisabled = true;
    }

    public void OnSwitch()
    {
        // Set before pausing and only in the switch sequence within this class.
        GameObject.Find("C_InGameMenuUI/MenuScript").GetComponent<InGameMenuUI>().disableUnfreezePosition = true;

        GameObject.Find("C_InGameMenuUI/MenuScript").GetComponent<InGameMenuUI>().PausePlayer(true);

        activeTarget = GameObject.Find("SwitchTarget");

        // Keeps the camera's y and z so the pan is horizontal, centring on the target's x.
        Vector3 targetPosition = new Vector3(activeTarget.transform.position.x,
            mainCamera.transform.position.y,
            mainCamera.transform.position.z);

        // Disable camera following player
        mainCamera.GetComponent<CameraFollowPlayer>().enabled = false;

        // iTween calls the onComplete method by name on onCompleteTarget, so renaming
        // OnMoveToSwitchComplete without changing this string silently stops the chain.
        Hashtable parameters = new Hashtable();
        parameters.Add("position", targetPosition);
        parameters.Add("time", 1.5f);
        parameters.Add("onComplete", "OnMoveToSwitchComplete");
        parameters.Add("onCompleteTarget", this.gameObject);
        parameters.Add("easetype", iTween.EaseType.easeInOutQuad);

        iTween.MoveTo(mainCamera, parameters);
    }

    private void OnMoveToSwitchComplete()
    {
        // First switch prompt; it stays up for the 2.5 seconds the next coroutine waits.
        activePrompt = GameObject.Find("C_InGameMenus/C_Tutorial/C_Switch_1");
        activePrompt.SetActive(true);

        IEnumerator myCoroutine = TutorialDescribeWhiteBorder();
        StartCoroutine(myCoroutine);
    }


    /// <summary>
    /// After 2.5 seconds pans 0.5 seconds to SwitchTarget_2, then hands on to
    /// OnDescribeWhiteBorderComplete.
    /// </summary>
    private IEnumerator TutorialDescribeWhiteBorder()
    {
        yield return new WaitForSeconds(2.5f);

        activeTarget = GameObject.Find("SwitchTarget_2");

        Vector3 targetPosition = new Vector3(activeTarget.transform.position.x,
            mainCamera.transform.position.y,
            mainCamera.transform.position.z);

        Hashtable parameters = new Hashtable();
        parameters.Add("position", targetPosition);
        parameters.Add("time", 0.5f);
        parameters.Add("onComplete", "OnDescribeWhiteBorderComplete");
        parameters.Add("onCompleteTarget", this.gameObject);
        parameters.Add("easetype", iTween.EaseType.easeInOutQuad);

        iTween.MoveTo(mainCamera, parameters);

        // MoveTo does not block, so the prompt disappears as the pan begins, not when it ends.
        activePrompt.SetActive(false);
    }

    private void OnDescribeWhiteBorderComplete()
    {
        activePrompt = GameObject.Find("C_InGameMenus/C_Tutorial/C_Switch_2");
        activePrompt.SetActive(true);

        IEnumerator myCoroutine = TutorialDescribeDarkBorder();
        StartCoroutine(myCoroutine);
    }

    /// <summary>
    /// Same pattern as the white-border step, now panning to SwitchTarget_3.
    /// </summary>
    private IEnumerator TutorialDescribeDarkBorder()
    {
        yield return new WaitForSeconds(2.5f);

        activeTarget = GameObject.Find("SwitchTarget_3");

        Vector3 targetPosition = new Vector3(activeTarget.transform.position.x,
            mainCamera.transform.position.y,
            mainCamera.transform.position.z);

        Hashtable parameters = new Hashtable();
        parameters.Add("position", targetPosition);
        parameters.Add("time", 0.5f);
        parameters.Add("onComplete", "OnDescribeDarkBorderComplete");
        parameters.Add("onCompleteTarget", this.gameObject);
        parameters.Add("easetype", iTween.EaseType.easeInOutQuad);

        iTween.MoveTo(mainCamera, parameters);

        activePrompt.SetActive(false);
    }

    private void OnDescribeDarkBorderComplete()
    {
        IEnumerator myCoroutine = SwitcherReturnToPlayer();
        StartCoroutine(myCoroutine);
    }

    /// <summary>
    /// Shows C_Switch_3, waits 2.5 seconds, then pans back to the player's x read at that moment.
    /// </summary>
    private IEnumerator SwitcherReturnToPlayer()
    {
        activePrompt = GameObject.Find("C_InGameMenus/C_Tutorial/C_Switch_3");
        activePrompt.SetActive(true);

        yield return new WaitForSeconds(2.5f);

        Vector3 targetPosition = new Vector3(player.transform.position.x,
            mainCamera.transform.position.y,
            mainCamera.transform.position.z);

        Hashtable parameters = new Hashtable();
        parameters.Add("position", targetPosition);
        parameters.Add("time", 0.5f);
        parameters.Add("onComplete", "OnSwitcherReturnToPlayerComplete");
        parameters.Add("onCompleteTarget", this.gameObject);
        parameters.Add("easetype", iTween.EaseType.easeInOutQuad);

        iTween.MoveTo(mainCamera, parameters);

        activePrompt.SetActive(false);
    }

    private void OnSwitcherReturnToPlayerComplete()
    {
        IEnumerator myCoroutine = PollForSwitchCoRoutine();
        StartCoroutine(myCoroutine);
    }

    /// <summary>
    /// Shows the last switch prompt and waits for Switch before letting the switch happen.
    /// </summary>
    private IEnumerator PollForSwitchCoRoutine()
    {
        activePrompt = GameObject.Find("C_InGameMenus/C_Tutorial/C_Switch_4");
        activePrompt.SetActive(true);


        // A 1.5 second pause before polling, so the prompt is on screen before input counts.
        yield return new WaitForSeconds(1.5f);

        // GetButton reports the held state and yield null rechecks once per frame, so the loop
        // exits on the first frame Switch is down.
        while (!controllerPlayer.GetButton("Switch"))
        {
            yield return null;
        }

        // The player is unpaused before the switch starts.
        GameObject.Find("C_InGameMenuUI/MenuScript").GetComponent<InGameMenuUI>().PausePlayer(false);

        GameObject.Find("DimensionSwitcher").GetComponent<DimensionSwitch>().initiate_switch();

        // The player is held in place while the switch freezes the game.
        GameObject.Find("Player").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        yield return new WaitForSeconds(DimensionSwitch.FREEZE_TIME);
        GameObject.Find("Player").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        // Each assignment replaces the whole constraint mask, so the end state is rotation frozen
        // and position free.
        GameObject.Find("Player").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;


        // Disable switching so player doesn't keep switching between sides
        GameObject.Find("C_InGameMenus/MenuScript").GetComponent<InGameMenu>().switchDisabled = true;

        // Disable Jumping until told to Jump
        GameObject.Find("C_InGameMenus/MenuScript").GetComponent<InGameMenu>().jumpDisabled = true;

        // Hides C_Switch_4, the prompt shown at the start of this coroutine.
        activePrompt = GameObject.Find("C_InGameMenus/C_Tutorial/C_Switch_4");
        activePrompt.SetActive(false);

        // Camera following resumes only after the whole switch sequence.
        mainCamera.GetComponent<CameraFollowPlayer>().enabled = true;
    }






    /// <summary>
    /// Starts the spike sequence with a 0.5 second pan to the object named Spike.
    /// </summary>
    public void OnSpike()
    {
        GameObject.Find("C_InGameMenuUI/MenuScript").GetComponent<InGameMenuUI>().PausePlayer(true);

        activeTarget = GameObject.Find("Spike");
        
        Vector3 targetPosition = new Vector3(activeTarget.transform.position.x,
            mainCamera.transform.position.y,
            mainCamera.transform.position.z);

        // Disable camera following player
        mainCamera.GetComponent<CameraFollowPlayer>().enabled = false;

        Hashtable parameters = new Hashtable();
        parameters.Add("position", targetPosition);
        parameters.Add("time", 0.5f);
        parameters.Add("onComplete", "OnMoveToSpikeComplete");
        parameters.Add("onCompleteTarget", this.gameObject);
        parameters.Add("easetype", iTween.EaseType.easeInOutQuad);

        iTween.MoveTo(mainCamera, parameters);
    }
    /// <summary>
    /// Skips the camera tour: pauses, shows C_Spike_2 and waits straight for Jump.
    /// </summary>
    public void JustJump()
    {



        GameObject.Find("C_InGameMenuUI/MenuScript").GetComponent<InGameMenuUI>().PausePlayer(true);





        // Force player to press jump to clear message
        activePrompt = GameObject.Find("C_InGameMenus/C_Tutorial/C_Spike_2");
        activePrompt.SetActive(true);
        IEnumerator myCoroutine = PollForJumpCoRoutine();
        StartCoroutine(myCoroutine);
    }


    private IEnumerator WaitForMessage()
    {

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Shows C_Spike_1 for 1.5 seconds before the camera returns to the player.
    /// </summary>
    private void OnMoveToSpikeComplete()
    {
        activePrompt = GameObject.Find("C_InGameMenus/C_Tutorial/C_Spike_1");
        activePrompt.SetActive(true);
        IEnumerator myCoroutine = TutorialWaitForJump();
        StartCoroutine(myCoroutine);
    }

    /// <summary>
    /// Pans back to the player's x, then OnWaitForJump shows the jump prompt.
    /// </summary>
    private IEnumerator TutorialWaitForJump()
    {
       

        // Wait for the player to notice
        yield return new WaitForSeconds(1.5f);

        Vector3 targetPosition = new Vector3(player.transform.position.x,
            mainCamera.transform.position.y,
            mainCamera.transform.position.z);

        Hashtable parameters = new Hashtable();
        parameters.Add("position", targetPosition);
        parameters.Add("time", 0.5f);
        parameters.Add("onComplete", "OnWaitForJump");
        parameters.Add("onCompleteTarget", this.gameObject);
        parameters.Add("easetype", iTween.EaseType.easeInOutQuad);

        iTween.MoveTo(mainCamera, parameters);

        activePrompt.SetActive(false);
    }

    private void OnWaitForJump()
    {
        activePrompt = GameObject.Find("C_InGameMenus/C_Tutorial/C_Spike_2");
        activePrompt.SetActive(true);
        IEnumerator myCoroutine = PollForJumpCoRoutine();
        StartCoroutine(myCoroutine);
    }

    /// <summary>
    /// Shared end of both spike chains: waits for Jump, unpauses, launches the player and restores
    /// camera following.
    /// </summary>
    private IEnumerator PollForJumpCoRoutine()
    {
        // Force player to press jump to clear message
        yield return new WaitForSeconds(0.5f);


        // GetButton reports the held state, so Jump held through the 0.5 second delay passes on
        // the first check.
        while (!controllerPlayer.GetButton("Jump"))
        {
            yield return null;
        }

        GameObject.Find("C_InGameMenuUI/MenuScript").GetComponent<InGameMenuUI>().PausePlayer(false);

        // The jump is applied here as a force, using the floor jump powers scaled by
        // jump_magnitude, while InGameMenu's jumpDisabled is left as it was.
        JumpDirection(MovementData.GetMoveData("floor_jump_power_x"), MovementData.GetMoveData("floor_jump_power_y"));
        activePrompt = GameObject.Find("C_InGameMenus/C_Tutorial/C_Spike_2");
        activePrompt.SetActive(false);

        // Enable camera following player
        mainCamera.GetComponent<CameraFollowPlayer>().enabled = true;
    }

    /// <summary>
    /// Pans 1.5 seconds to the purple coin, then shows its prompt via OnMoveToPurpleCoinComplete.
    /// </summary>
    public void OnPurpleCoin()
    {
        GameObject.Find("C_InGameMenuUI/MenuScript").GetComponent<InGameMenuUI>().PausePlayer(true);

        activeTarget = GameObject.Find("LevelCollectables/Coin_Purple");

        Vector3 targetPosition = new Vector3(activeTarget.transform.position.x,
            mainCamera.transform.position.y,
            mainCamera.transform.position.z);

        // Disable camera following player
        mainCamera.GetComponent<CameraFollowPlayer>().enabled = false;

        Hashtable parameters = new Hashtable();
        parameters.Add("position", targetPosition);
        parameters.Add("time", 1.5f);
        parameters.Add("onComplete", "OnMoveToPurpleCoinComplete");
        parameters.Add("onCompleteTarget", this.gameObject);
        parameters.Add("easetype", iTween.EaseType.easeInOutQuad);

        iTween.MoveTo(mainCamera, parameters);
    }

    private void OnMoveToPurpleCoinComplete()
    {
        // TutorialMessageCountdown hides whatever activePrompt holds, so it must be set before the
        // coroutine starts.
        activePrompt = GameObject.Find("C_InGameMenus/C_Tutorial/C_PurpleCoin");
        activePrompt.SetActive(true);
        IEnumerator myCoroutine = TutorialMessageCountdown();
        StartCoroutine(myCoroutine);
    }

    /// <summary>
    /// Gold coin twin of OnPurpleCoin, using Coin_Gold and C_GoldCoin.
    /// </summary>
    public void OnGoldCoin()
    {
        GameObject.Find("C_InGameMenuUI/MenuScript").GetComponent<InGameMenuUI>().PausePlayer(true);

        activeTarget = GameObject.Find("LevelCollectables/Coin_Gold");

        Vector3 targetPosition = new Vector3(activeTarget.transform.position.x,
            mainCamera.transform.position.y,
            mainCamera.transform.position.z);

        // Disable camera following player
        mainCamera.GetComponent<CameraFollowPlayer>().enabled = false;

        Hashtable parameters = new Hashtable();
        parameters.Add("position", targetPosition);
        parameters.Add("time", 1.5f);
        parameters.Add("onComplete", "OnMoveToGoldCoinComplete");
        parameters.Add("onCompleteTarget", this.gameObject);
        parameters.Add("easetype", iTween.EaseType.easeInOutQuad);

        iTween.MoveTo(mainCamera, parameters);
    }

    private void OnMoveToGoldCoinComplete()
    {
        activePrompt = GameObject.Find("C_InGameMenus/C_Tutorial/C_GoldCoin");
        activePrompt.SetActive(true);
        IEnumerator myCoroutine = TutorialMessageCountdown();
        StartCoroutine(myCoroutine);
    }

    /// <summary>
    /// Last step of both coin chains, run when the pan back to the player ends.
    /// </summary>
    private void OnDismissCurrentPrompt()
    {
        // Enable camera following player
        mainCamera.GetComponent<CameraFollowPlayer>().enabled = true;

        // Unfreeze player from not moving
        GameObject.Find("C_InGameMenuUI/MenuScript").GetComponent<InGameMenuUI>().PausePlayer(false);
    }

    /// <summary>
    /// Shows the prompt 1 second, hides it, then pans 1.5 seconds back to the player; with the 1.5
    /// second pan out, control returns about 4 seconds after the trigger.
    /// </summary>
    private IEnumerator TutorialMessageCountdown()
    {
        // Show message for 1 second
        yield return new WaitForSeconds(1f);

        activePrompt.SetActive(false);

        Vector3 targetPosition = new Vector3(player.transform.position.x,
            mainCamera.transform.position.y,
            mainCamera.transform.position.z);

        Hashtable parameters = new Hashtable();
        parameters.Add("position", targetPosition);
        parameters.Add("time", 1.5f);
        parameters.Add("onComplete", "OnDismissCurrentPrompt");
        parameters.Add("onCompleteTarget", this.gameObject);
        parameters.Add("easetype", iTween.EaseType.easeInOutQuad);

        iTween.MoveTo(mainCamera, parameters);
    }
}
