/*
 * Shows coin counts in TextMeshPro fields. In the main menu scene it mirrors the active profile's
 * coin and purple coin balances every frame; elsewhere the purple text is set through
 * UpdatePurpleUI and SetTotalPurpleCoins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class CoinUI_Script : MonoBehaviour
{
    private List<SpecialCoin> PCList = new List<SpecialCoin>();

    public TextMeshProUGUI CoinText;

    public TextMeshProUGUI PurpleCoinText;

    private PlayerProfileData playerData;

    int PurpleCoinCount;


    int totalPurpleCoins;

    void Start()
    {
        // Replaces any CoinText set in the Inspector with the text component on this object.
        CoinText = gameObject.GetComponent<TextMeshProUGUI>();
    }

    void OnEnable()
    {
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainMenuScene"))
        {
            if (PlayerProfile.activeProfile != null)
            {
                playerData = PlayerProfile.activeProfile.GetPlayerProfileData();
            }

            PurpleCoinCount = 0;


        }
    }
    void Update()
    {
        //When scene is main menu, display coins in profile data
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainMenuScene"))
        {
            if (PlayerProfile.activeProfile != null)
            {
                playerData = PlayerProfile.activeProfile.GetPlayerProfileData();
                CoinText.text = PlayerProfile.activeProfile.CurrentCoinsBalance.ToString();
                PurpleCoinText.text = PlayerProfile.activeProfile.CurrentPurpleCoinsBalance.ToString();
            }
        }
    }

    public void UpdatePurpleUI(int inc)
    {
        PurpleCoinCount = inc;
        // Both setters rebuild the same "collected/total" text, so the order of the calls does not
        // matter: a count of 3 with a total of 5 shows "3/5".
        PurpleCoinText.text = PurpleCoinCount.ToString() + "/" + totalPurpleCoins;
    }

    public void SetTotalPurpleCoins(int Tot)
    {
        totalPurpleCoins = Tot;
        PurpleCoinText.text = PurpleCoinCount.ToString() + "/" + totalPurpleCoins;
    }
}
