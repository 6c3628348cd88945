/*
 * Drives the in-level coin display. It keeps gold and purple counts in text fields and shows
 * per-slot purple coin icons as hidden or collected. Updates come from the `CoinManager` change
 * events, from a full refresh in `OnEnable`, and from the level-loaded event. That event shows or
 * hides the whole display depending on whether the scene has any object tagged "Coin". `Awake`
 * subscribes before `Start`, and `OnDestroy` removes all three subscriptions.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InGameCoinUI : MonoBehaviour
{
    public CoinManager coinManager;
    public GameObject coinUI;
    public TextMeshProUGUI[] coinTexts;
    [SerializeField] private GameObject[] purpleCoinIcons;
    [SerializeField] private GameObject[] hiddenPurpleCoinIcons;
    [SerializeField] private GameObject[] collectedPurpleCoinIcons;
    /// <summary>
    /// Stored as fields so `OnDestroy` can remove the same delegate instances that `Start` added.
    /// </summary>
    private UnityAction<int> updateGoldCoinTextAction;
    private UnityAction<int> updatePurpleCoinTextAction;


   /// <summary>
   /// `coinTexts` needs at least two entries: index 0 for gold and index 1 for purple.
   /// </summary>
   private string GoldCoinText
    {
        set { coinTexts[0].text = value; }
    }

    private string PurpleCoinText
    {
        set { coinTexts[1].text = value; }
    }


    // Subscribed in Awake and removed in OnDestroy, so a level load still reaches the coin UI
    // while it is hidden.
    void Awake()
    {
        LevelDataEventManager.OnRuntimeLevelLoaded += OnRuntimeLevelLoaded;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (CoinManager.instance)
        {
            // Registers with the singleton so `CoinManager` can reach this display; `OnEnable`
            // repeats this on every reactivation.
            CoinManager.instance.InGameCoinUI = this;
        }

        updateGoldCoinTextAction += UpdateGoldCoinText;
        CoinManager.goldCoinChangedEvent.AddListener(updateGoldCoinTextAction);

        
        updatePurpleCoinTextAction += UpdatePurpleCoinText;
        CoinManager.purpleCoinChangedEvent.AddListener(updatePurpleCoinTextAction);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

     private void UpdateGoldCoinText( int goldValue )
        {
            GoldCoinText = goldValue.ToString();
        }

       private void UpdatePurpleCoinText( int purpleValue )
        {
            int purpleCoinCount = CoinManager.instance.PurpleCoinsCount();
            // Shows collected over total, e.g. 2 of 5 purple coins gives "2 / 5".
            PurpleCoinText = purpleValue.ToString() + " / " + purpleCoinCount;
            UpdatePurpleCoinIcons(purpleCoinCount);
        }

    private void SetUIState(bool state)
    {
        coinUI.SetActive(state);
        // Disabling the component as well stops `Update` and skips `OnEnable`'s refresh until the
        // UI is shown again.
        this.enabled = state;
    }

    private void OnRuntimeLevelLoaded(int world, int level, LevelSceneData sceneData)
    {
        // Returns null when no active object carries the tag, so levels without coins hide the
        // display.
        if (GameObject.FindGameObjectWithTag("Coin") == null)
        {
            SetUIState(false);
        } else
        {
            SetUIState(true);
        }        
    }

     void OnEnable()
    {
        // On first activation `OnEnable` runs before `Start`, possibly before `coinManager` or the
        // singleton is ready; the null access is caught and logged instead of stopping the script.
        try
        {
            if (CoinManager.instance)
            {
                CoinManager.instance.InGameCoinUI = this;
            }

            GoldCoinText = coinManager.GetGoldCoinBalance().ToString();

            int purpleCoinCount = CoinManager.instance.PurpleCoinsCount();
            PurpleCoinText = coinManager.GetPurpleCoinBalance().ToString() + " / " + purpleCoinCount;
            UpdatePurpleCoinIcons(purpleCoinCount);
        }
        catch (NullReferenceException)
        {
            Debug.Log("Trying to access coin manager before initialised");
        }
    }
    

    /// <summary>
    /// Treats the three icon arrays as parallel by slot. Slots below `purpleCoinCount` are shown,
    /// start hidden, then switch to collected. Higher slots are turned off.
    /// </summary>
    public void UpdatePurpleCoinIcons(int purpleCoinCount)
        {
            if (purpleCoinIcons.Length == 0)
            {
                Debug.LogWarning("No purple icons assigned");
                return;
            }

            List<SpecialCoin> coins = CoinManager.instance.GetPurpleCoins();
            List<string> tempStringCollected = CoinManager.instance.PurpleCoinsCollected;
            List<string> tempStringBanked = CoinManager.instance.PurpleCoinsBanked;

            for (int i = 0; i < purpleCoinIcons.Length; i++)
            {
                if (i < purpleCoinCount)
                {
                    purpleCoinIcons[i].SetActive(true);
                    collectedPurpleCoinIcons[i].SetActive(false);
                    hiddenPurpleCoinIcons[i].SetActive(true);

                    if(coins != null)
                        {
                            for(int j = 0; j < coins.Count; j++)
                            {
                               
                                // The `j == i` test means only the coin whose list index equals
                                // the slot decides it through the profile or banked checks. Every
                                // other `j` falls through to suffix matching.
                                if(PlayerProfile.activeProfile.PurpleCoinsCollected.Contains(coins[j].coinID) && j == i)
                                {
                                    collectedPurpleCoinIcons[i].SetActive(true);
                                    hiddenPurpleCoinIcons[i].SetActive(false);
                                } else if( CoinManager.instance.HasBeenBanked(j) && j == i )
                                {
                                    Debug.Log("Coin index: " + j + ", has been banked");
                                    collectedPurpleCoinIcons[i].SetActive(true);
                                    hiddenPurpleCoinIcons[i].SetActive(false);
                                } else
                                {
                                    UpdateCollectedCoins(tempStringCollected, i, purpleCoinCount);
                                }

                            }
                        }
                        else {
                            // Without a coin list, collection is judged only from the collected
                            // IDs' suffixes.
                            UpdateCollectedCoins(tempStringCollected, i, purpleCoinCount);
                        }
                } else
                {
                    purpleCoinIcons[i].SetActive(false);
                }
            }
        }

        private void UpdateCollectedCoins( List<string> ids, int _iconIndex, int iconCount)
        {
            if(ids.Count > 0)
            {
                for(int i = 0; i < ids.Count; i++)
                {
                    // Takes the last character of each ID as a digit, e.g. an ID ending in "3"
                    // marks slot 3 collected. IDs must end in a digit for `int.Parse` to succeed.
                    int suffix = int.Parse(ids[i].Substring(ids[i].Length - 1));
                    if(suffix == _iconIndex)
                    {
                        collectedPurpleCoinIcons[_iconIndex].SetActive(true);
                        hiddenPurpleCoinIcons[_iconIndex].SetActive(false);
                        return;
                    }
                }
            }
        }

    void OnDestroy()
    {
        LevelDataEventManager.OnRuntimeLevelLoaded -= OnRuntimeLevelLoaded;
        CoinManager.goldCoinChangedEvent.RemoveListener(updateGoldCoinTextAction);
        CoinManager.purpleCoinChangedEvent.RemoveListener(updatePurpleCoinTextAction);
    }
}
