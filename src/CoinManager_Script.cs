/*
 * Tracks purple coins and shows or hides the coin UI when a level loads in the Play scene.
 * SetUpCoinMan finds the CoinUI_Script under "CoinCollection", gathers the SpecialCoin objects
 * tagged "Coin", and pushes the total and collected count to that UI. CollectedPurpleCoins raises
 * the count and records each coin id once. BankCollectedPurpleCoins snapshots that list so a
 * checkpoint retry can restore it, while a full retry zeroes the count and reactivates the coins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CoinManager_Script : MonoBehaviour
{
    /// <summary>
    /// Ids passed as NID to CollectedPurpleCoins, each held once.
    /// </summary>
    [SerializeField]
    public List<int> PurpleCoinsCollected = new List<int>();

    /// <summary>
    /// Serialized so it can be filled in the Inspector; SetUpCoinMan searches the scene only while
    /// it is empty.
    /// </summary>
    [SerializeField]
    private List<SpecialCoin> PCList = new List<SpecialCoin>();


    public int CoinScore;
    /// <summary>
    /// Count shown on the UI. It rises on every CollectedPurpleCoins call, even for an id already
    /// in the list, so it can exceed PurpleCoinsCollected.Count.
    /// </summary>
    int i_PurpleCoinsCollected;

    CoinUI_Script CoinUI;

    /// <summary>
    /// Snapshot taken by BankCollectedPurpleCoins; while it is null, a checkpoint retry keeps the
    /// current list.
    /// </summary>
    List<int> PurpleCoinsBanked;

    private void OnEnable()
    {
        LevelDataEventManager.OnRuntimeLevelLoaded += OnRuntimeLevelLoaded;
    }




    public void ResetPurplesFromPP()
    {
    }


    public void ResetPurpcoins()
    {
    }


    /// <summary>
    /// When fromCheckpoint is true, restores the banked ids and shows their count. When it is
    /// false, zeroes the count and reactivates each coin, but returns early with a warning if no UI
    /// was found.
    /// </summary>
    public void ResetPurpleCoinsonRetry(bool fromCheckpoint)
    {
        try
        {
            if (fromCheckpoint)
            {
                CheckCheckpointProgress();
                i_PurpleCoinsCollected = PurpleCoinsCollected.Count;

                if (null != CoinUI)
                {
                    CoinUI.UpdatePurpleUI(i_PurpleCoinsCollected);
                }
            }
            else
            {
                i_PurpleCoinsCollected = 0;

                if (CoinUI == null)
                {
                    Debug.LogWarning("COIN UI IS NULL!!");
                    return;
                }

                ResetPurplesFromPP();


                 

                foreach (SpecialCoin PC in PCList)
                {
                    PC.gameObject.SetActive(true);
                }

                if (PCList != null)
                {
                    CoinUI.SetTotalPurpleCoins(PCList.Count);
                }

                if (null != CoinUI)
                {
                    CoinUI.UpdatePurpleUI(i_PurpleCoinsCollected);
                }
            }

        }
        catch (System.NullReferenceException e) { Debug.LogError(e.Message); }
        catch (System.ArgumentOutOfRangeException e) { Debug.LogError(e.Message); }
        catch (System.Exception e) { Debug.Log(e.Message); }
    }

    private void OnDisable()
    {
        LevelDataEventManager.OnRuntimeLevelLoaded -= OnRuntimeLevelLoaded;
    }

    void Start()
    {
        // INITIALLY DEACTIVATE BOTH THE COIN CANVAS AND PURPLE COIN CANVAS
        HideUi();
    }



    /// <summary>
    /// Loads outside the Play scene are ignored; the UI is shown only when at least one object
    /// tagged "Coin" exists.
    /// </summary>
    private void OnRuntimeLevelLoaded(int world, int level, LevelSceneData sceneData)
    {
        if (SceneManager.GetActiveScene() != SceneManager.GetSceneByName("Play")) return;

        if (GameObject.FindWithTag("Coin"))
        {
            ShowUi();
        }
        else
        {
            HideUi();
        }
    }

    void CheckCheckpointProgress()
    {
        if (GameManager.instance.HasCheckpoint)
        {
            if (PurpleCoinsBanked != null)
            {
                PurpleCoinsCollected = new List<int>(PurpleCoinsBanked);
            }
        }
    }

    void ShowUi()
    {
        // The Image on this object is toggled inside the loop, so it changes only when the object
        // has at least one child.
        foreach (Transform child in transform)
        {
            gameObject.GetComponent<Image>().enabled = true;
            child.gameObject.SetActive(true);
        }
    }
    void HideUi()
    {
        foreach (Transform child in transform)
        {
            gameObject.GetComponent<Image>().enabled = false;
            child.gameObject.SetActive(false);
        }
    }

    public void CollectedPurpleCoins(int WID, int NID)
    {
        try
        {
            i_PurpleCoinsCollected++;
            if (CoinUI != null)
            {
                CoinUI.UpdatePurpleUI(i_PurpleCoinsCollected);
            }
            // Collecting the same id twice raises the count but adds no duplicate to the list.
            if (!PurpleCoinsCollected.Contains(NID))
            {
                PurpleCoinsCollected.Add(NID);
            }


            foreach (int i in PurpleCoinsCollected)
            {
                Debug.Log("Coin " + i + " int collected list");
            }
        }
        catch (System.NullReferenceException e) { Debug.LogError(e.Message); }
        catch (System.ArgumentOutOfRangeException e) { Debug.LogError(e.Message); }
        catch (System.Exception e) { Debug.Log(e.Message); }
    }

    public void SetUpCoinMan()
    {
        try
        {
            ResetPurplesFromPP();

            // The lookup runs only while no UI is cached, so later calls reuse the reference.
            if (CoinUI == null)
            {
                if (GameObject.Find("CoinCollection"))
                {
                    CoinUI = GameObject.Find("CoinCollection").GetComponentInChildren<CoinUI_Script>(); 
                }
            }

            i_PurpleCoinsCollected = 0;

            // Coins are gathered only when the list is empty, so a list set in the Inspector or by
            // an earlier call is kept.
            if (PCList.Count <= 0)
            {
                PCList = new List<SpecialCoin>();

                foreach (GameObject c in GameObject.FindGameObjectsWithTag("Coin"))
                {
                    if (c.GetComponent<SpecialCoin>())
                    {
                        PCList.Add(c.GetComponent<SpecialCoin>());
                    }
                }
            }

            if (CoinUI != null)
            {
                CoinUI.SetTotalPurpleCoins(PCList.Count);
            }

            if (CoinUI != null)
            {
                CoinUI.UpdatePurpleUI(i_PurpleCoinsCollected);
            }
        }
        catch (System.NullReferenceException e) { Debug.LogError(e.Message + e.StackTrace); }
        catch (System.ArgumentOutOfRangeException e) { Debug.LogError(e.Message); }
        catch (System.Exception e) { Debug.Log(e.Message); }
    }


    public void BankCollectedPurpleCoins()
    {
        // Copies the list, so later collections leave the snapshot unchanged.
        PurpleCoinsBanked = new List<int>(PurpleCoinsCollected);
    }

}
