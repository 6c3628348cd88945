using UnityEngine;
using UnityEngine.UI;

public class LevelSummary : MonoBehaviour
{

    [SerializeField] private TMPro.TextMeshProUGUI Levels;
    [SerializeField] private TMPro.TextMeshProUGUI Coins;
    [SerializeField] private TMPro.TextMeshProUGUI Percentage;
	
	// Use this for initialization
	void Start ()
	{
	    // Missing references fall back to children 0, 1 and 2, in the order Levels, Coins,
	    // Percentage.
	    if (Levels == null)
	    {
	        Levels = transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>();
	    }

	    if (Coins == null)
	    {
	        Coins = transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>();
	    }

	    if (Percentage == null)
	    {
	        Percentage = transform.GetChild(2).GetComponent<TMPro.TextMeshProUGUI>();
	    }
	}

    public float P;
    /// <summary>
    /// Levels count out of a fixed 8, and levels and coins share one percentage. Example:
    /// LevelsComplete=2 with 10 of 30 coins gives 12/38 = 31.6, shown as 31%.
    /// </summary>
    public void SetData(int LevelsComplete, int CurrentCoins, int TotalCoins)
    {
        float totalCollectibles = LevelsComplete + CurrentCoins;
        float possibleCollectibles = TotalCoins + 8;
        P = (totalCollectibles / possibleCollectibles) * 100;
        Coins.text = CurrentCoins + "/" + TotalCoins;
        Levels.text =  LocalisationManager.GetTranslation(GameText.CollectibleLevelsShort) + " " + LevelsComplete + "/" + 8;

        // With nothing collected, "0%" is shown directly instead of P.
        if(LevelsComplete > 0 || CurrentCoins > 0)
        {
            Percentage.text = ((int)P).ToString() + "%";
        }
        else // this solves the error on database reset where completionPercentage was still some number
        {
            Percentage.text = "0%";
        }

    }
}
