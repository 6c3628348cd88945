using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks the timing of one collected power-up. Its elapsed time is (now - timeStarted) -
/// lengthOfPause, so dimension-switch pauses do not use up its duration.
/// </summary>
public class ActivePowerUp
{
    //stores the type of power up that is active
    public PowerUpType pType;
    //stores the original timer when power-up was collected
    public float duration;
    //timeStarted is compared against the current time to see if the power up's duration has expired
    public float timeStarted;
    //startOfPause serves up the time that the game is paused
    public float startOfPause;
    //to keep track of how long the game is paused combining all pauses
    public float lengthOfPause;

    /// <summary>
    /// constructor to store powerup and its time, and the duration of the power up
    /// </summary>
    /// <param name="t"></param>
    /// <param name="duration"></param>
    public ActivePowerUp(PowerUpType t, float duration)
    {
        pType = t;
        // Uses Time.time, which stops while timeScale is 0, so only switch pauses have to be
        // subtracted by hand.
        timeStarted = Time.time;
        // One collected during a switch counts its pause from now; PauseTimer overwrites it.
        startOfPause = Time.time;
        lengthOfPause = 0;
        this.duration = duration;
    }
}

/// <summary>
/// Owns the timed power-ups on the player and the size, shield and balloon changes they make.
/// </summary>
public class PowerUpManager : MonoBehaviour
{

    //default values to reset player size back to normal after using smallPug
    private float defaultSizeX = 1.1f;
    private float defaultSizeY = 1.08f;
    private float defaultEdgeRadius = 0.1f;

    //values for smallPug
    private float smallSizeY = 0.7f;
    private float smallEdgeRadius = 0.08f;

    //public accessor for checking player size in other classes
    public bool IsSmall
    {
        get
        {
            return isSmall;
        }
    }

    ///////////////////////////////////////////////////
    //the initial durations for the different power ups
    ///////////////////////////////////////////////////
    private float HIGH_JUMP_DURATION = 2.5f;
    private float LONG_JUMP_DURATION = 2f;
    private float SPEED_BOOST_DURATION = 2f;
    private float INVINCIBILITY_DURATION = 4f;
    private float COIN_MAGNET_DURATION = 4f;
    private float LOW_GRAVITY_DURATION = 4f;
    private float SLOW_FALL_DURATION = 4f;
    private float SMALL_PUG_DURATION = 7.5f;

    ///////////////////////////////////////////////////////
    //references to objects that the player can access when 
    //collecting certain power-ups
    ///////////////////////////////////////////////////////
    public BubbleShield defaultBubbleShield;
    private BubbleShield shield;

    //balloons
    public Balloons defaultBalloons;
    private Balloons balloons;

    //movement for adjusting movement speeds
    MovementController move;

    ///////////////////////////////////////////////////////
    //variables related to the powerUps and their duration
    ///////////////////////////////////////////////////////
    bool powerUpActive;
    /// <summary>
    /// Expired keys are gathered here first, because removing entries while iterating activePowers
    /// would throw.
    /// </summary>
    private List<string> removeBuffer = new List<string>();
    Dictionary<string, ActivePowerUp> activePowers;

    //for changing player's size when 'SmallPug' is collected
    BoxCollider2D boxCol;

    bool fixedJumpActive;
    bool hasSlowFall;
    private float moveSpeedModifier;
    private float jumpSpeedModifier;
    private float minJumpHeight;
    private float maxJumpHeight;
    private float fallSpeedModifier;
    private bool isSmall;
    private bool pauseTimer;

    //setup the dimension events for pausing and unpassing the timers while the dimension is switching
    void Start()
    {
        // Each switch pauses every timer and each stopped-switch event resumes them, so a pause
        // needs its matching resume to be counted.
        DimensionSwitch.dimension_switch_event.AddListener(PauseTimer);
        DimensionSwitch.dimension_stopped_switch_event.AddListener(UnPauseTimer);
        InitPowerups();
    }

    void OnDestroy()
    {
        DimensionSwitch.dimension_switch_event.RemoveListener(PauseTimer);
        DimensionSwitch.dimension_stopped_switch_event.RemoveListener(UnPauseTimer);
    }

    //initalise the power ups for the player
    private void InitPowerups()
    {
        move = GetComponent<MovementController>();
        boxCol = GetComponent<BoxCollider2D>();
        activePowers = new Dictionary<string, ActivePowerUp>();
        powerUpActive = false;
        fixedJumpActive = false;
        hasSlowFall = false;
        SetDefaultValues();
    }

    //this function is an event triggered within the DimensionSwitch class
    //that will pause the timers for the active power ups.
    void PauseTimer()
    {
        pauseTimer = true;
        foreach (KeyValuePair<string, ActivePowerUp> entry in activePowers)
        {
            // Only the start time of the current pause is kept; a second PauseTimer before
            // UnPauseTimer moves it later and shortens the recorded pause.
            entry.Value.startOfPause = Time.time;
        }
    }

    //this function is an event triggered within the DimensionSwitch class
    //that will unpause the timers for the active power ups, and apply them
    //to the calculation of when the powerup should expire.
    void UnPauseTimer()
    {
        pauseTimer = false;
        foreach (KeyValuePair<string, ActivePowerUp> entry in activePowers)
        {
            // Pauses add up. Example: a 4s power-up paused twice for 1s each expires 6s after
            // collection.
            entry.Value.lengthOfPause = entry.Value.lengthOfPause + Mathf.Abs(entry.Value.startOfPause - Time.time);
            // Set back to zero so a later pause starts from a fresh mark.
            entry.Value.startOfPause = 0;
        }
    }

    void Update()
    {
        //to allow the effect of a powerup to be refreshed after it has run out.
        //if one powerup is refreshed, all powerups are refreshed.
        bool refreshPowerups = false;

        if (!pauseTimer)
        {
            //checks to see if any powerup's duration has expired.
            foreach (KeyValuePair<string, ActivePowerUp> entry in activePowers)
            {
                //calculates the timing by comparing the start time to the current time
                //and applies that difference to the length of all pauses
                if (Mathf.Abs(entry.Value.timeStarted - Time.time) - entry.Value.lengthOfPause >= entry.Value.duration)
                {
                    // The entry is removed below, so clearing this only matters if the same object
                    // is used again.
                    entry.Value.lengthOfPause = 0;
                    DisablePowerUp(entry.Value.pType);
                    removeBuffer.Add(entry.Key);
                    refreshPowerups = true;
                }
            }
        }

        //will remove any powerups that have expired
        if (removeBuffer.Count != 0)
        {
            foreach (string s in removeBuffer)
            {
                activePowers.Remove(s);
            }
            removeBuffer.Clear();
        }

        // Balloons appear only once slow fall is held, the player is falling, and none exist;
        // landing removes them, and the next fall adds them again.
        if(hasSlowFall && move.IsFalling && balloons == null)
        {
            CreateBalloons();
        }

        //if the length of active powers is zero after checking durations, there are no more powerups and power gem can activate
        if (activePowers.Count == 0)
            powerUpActive = false;

        if (refreshPowerups)
            RefreshActivePowerUps();
    }

    //Will overwrite an existing powerup or add a new one to the dictionary of active powerups.
    //This is needed because when an existing powerup is collected whilst it is active, the 
    //timing of that power up is extended rather than triggering a new instance of that powerup. 
    private void AddOrReplacePowerup(string key, ActivePowerUp value)
    {
        // A fresh ActivePowerUp replaces the old one, so picking up an active power-up again
        // restarts its full duration and drops any pause time it had built up.
        if (activePowers.ContainsKey(key))
        {
            activePowers.Remove(key);
            activePowers.Add(key, value);
        }
        else
        {
            activePowers.Add(key, value);
        }
    }

    //SETS THE POWERUP TO ACTIVE
    public void ActivatePowerUp(PowerUpType type)
    {
        // Shield is not put in activePowers, so it has no timer and stays until RemoveShield; it
        // still sets powerUpActive until the next Update finds the dictionary empty.
        powerUpActive = true;
        Debug.Log("Activating Powerup: " + type);
        move.PowerupCollected(type);

        switch (type)
        {
            case PowerUpType.HighJump:
                AddOrReplacePowerup("HighJump", new ActivePowerUp(type, HIGH_JUMP_DURATION));
                break;
            case PowerUpType.LongJump:
                AddOrReplacePowerup("LongJump", new ActivePowerUp(type, LONG_JUMP_DURATION));
                break;
            case PowerUpType.SpeedBoost:
                AddOrReplacePowerup("SpeedBoost", new ActivePowerUp(type, SPEED_BOOST_DURATION));             
                break;
            case PowerUpType.Invincible:
                AddOrReplacePowerup("Invincible", new ActivePowerUp(type, INVINCIBILITY_DURATION));
                break;
            case PowerUpType.CoinMagnet:
                //set coin magnet to active state
                AddOrReplacePowerup("CoinMagnet", new ActivePowerUp(type, COIN_MAGNET_DURATION));
                break;
            case PowerUpType.LowGravity:
                AddOrReplacePowerup("LowGravity", new ActivePowerUp(type, LOW_GRAVITY_DURATION));
            break;
            case PowerUpType.Shield:
                CreateShield();
                break;
            case PowerUpType.SlowFall:
                hasSlowFall = true;
                AddOrReplacePowerup("SlowFall", new ActivePowerUp(type, SLOW_FALL_DURATION));
                break;
            case PowerUpType.SmallPug:
                AddOrReplacePowerup("SmallPug", new ActivePowerUp(type, SMALL_PUG_DURATION));
                // The collider size is set straight after scaling, with both sides equal to
                // smallSizeY; edge radius is changed as well.
                transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                boxCol.size = new Vector2(smallSizeY, smallSizeY);
                boxCol.edgeRadius = smallEdgeRadius;
                isSmall = true;
                break;
        }

        // This only resets the modifiers to their defaults through SetDefaultValues.
        RefreshActivePowerUps();
    }

    //Resets the player movement controller variables
    //Removes any visual prefabs
    public void DisablePowerUp(PowerUpType type)
    {
        // The movement controller is reset for every type; this switch only undoes what the
        // manager itself changed.
        move.ResetPowerup(type);

        switch (type)
        {
            case PowerUpType.SpeedBoost:
                //LongJump won't call this
                moveSpeedModifier = 1f;
                break;
            case PowerUpType.Shield:
                    RemoveShield();                
                break;
            case PowerUpType.SlowFall:
                hasSlowFall = false;
                RemoveBalloons();
                break;
            case PowerUpType.SmallPug:
                transform.localScale = Vector3.one;
                boxCol.size = new Vector2(defaultSizeX, defaultSizeY);
                boxCol.edgeRadius = defaultEdgeRadius;
                isSmall = false;
                break;
        }
    }

    private void SetDefaultValues()
    {
        moveSpeedModifier = 1f;
        jumpSpeedModifier = 1f;
        fallSpeedModifier = 1f;
        fixedJumpActive = false;
        fixedJumpActive = false;
    }

    /// <summary>
    /// Called when the player is reset at the start or restart of a level.
    /// </summary>
    public void ResetPowerUps()
    {
        // Null before Start has run, since InitPowerups creates the dictionary.
        if (activePowers != null)
        {
            //iterate over active powerups and remove them from the player
            foreach (KeyValuePair<string, ActivePowerUp> entry in activePowers)
            {
                // Every active power-up is disabled first, so size, balloons and movement are
                // undone before the state is rebuilt.
                DisablePowerUp(entry.Value.pType);
            }

            //clear the dictionary for the power ups
            activePowers.Clear();
        }

        //reset player powerup variables to default state
        InitPowerups();
        powerUpActive = false;

        if (activePowers != null)
            activePowers.Clear();

        hasSlowFall = false;
        // The shield has no entry in activePowers, so it has to be removed here or it would stay
        // through a retry.
        RemoveShield();
        RemoveBalloons();

        //set player size to default
        transform.localScale = Vector3.one;
        boxCol.size = new Vector2(defaultSizeX, defaultSizeY);
        boxCol.edgeRadius = defaultEdgeRadius;
        SetDefaultValues();
    }

    private void RefreshActivePowerUps()
    {
        SetDefaultValues();
    }

    //SET AND EDIT ACTIVE POWERUPS
    public bool PowerUpActive()
    {
        return powerUpActive;
    }

    public bool ForcedJump()
    {
        return fixedJumpActive;
    }

    public void ForcedJumpUsed()
    {
        
    }

    public float GetMoveSpeedModifier()
    {
        return moveSpeedModifier;
    }

    public float GetJumpSpeedModifer()
    {
        return jumpSpeedModifier;
    }

    public float GetMinJumpHeight()
    {
        return minJumpHeight;
    }

    public float GetMaxJumpHeight()
    {
        return maxJumpHeight;
    }

    public float GetFallSpeedModifer()
    {
        return fallSpeedModifier;
    }

    /// <summary>
    /// Landing ends HighJump and LongJump on the next timer check by setting their duration to
    /// zero, as long as timers are not paused.
    /// </summary>
    public void PlayerLanded()
    {
        if(powerUpActive)
        {
            foreach (KeyValuePair<string, ActivePowerUp> entry in activePowers)
            {
                if (entry.Value.pType == PowerUpType.HighJump || entry.Value.pType == PowerUpType.LongJump)
                {
                    entry.Value.duration = 0;
                }
            }
        }

        // Balloons come off on landing, but slow fall stays active, so they return on the next
        // fall.
        if (hasSlowFall)
            RemoveBalloons();
    }

    //SHIELD RELATED STUFF
    public bool HasShield()
    {
        return shield != null;
    }

    private void CreateShield()
    {
        if(shield == null)
        {
            // Parented to the player at 2.5 scale; a second shield pickup while one exists does
            // nothing.
            shield = Instantiate(defaultBubbleShield, transform);
            shield.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
        }
    }

    public void RemoveShield()
    {
        if(shield != null)
        {
            Destroy(shield.gameObject);
            shield = null;
        }
    }

    //SLOWFALL RELATED STUFF
    private void CreateBalloons()
    {
        if (balloons == null)
        {
            balloons = Instantiate(defaultBalloons, transform);
            balloons.transform.localPosition = new Vector3(0, 1, 0);
            balloons.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    private void RemoveBalloons()
    {
        if (balloons != null)
        {
            Destroy(balloons.gameObject);
            balloons = null;
        }
    }
}
