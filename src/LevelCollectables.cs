using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps hidden copies of every coin as they were at level start, so a reset can rebuild collected
/// coins from those copies.
/// </summary>
public class LevelCollectables : MonoBehaviour
{
    public bool firstLoad = true;
    private GameObject player;

    private Coin[] coins;

    List<GameObject> savedCoins;

    void Start()
    {
        savedCoins = new List<GameObject>();
        player = GameObject.Find("Player");
        coins = GetComponentsInChildren<Coin>();

        foreach (Coin coin in coins)
        {
            // The copy is taken in Start, before anything can be collected, so it holds the
            // original state.
            GameObject resetCoin = Instantiate(coin.gameObject);
            resetCoin.name = coin.gameObject.name;

            savedCoins.Add(resetCoin);
            resetCoin.transform.parent = this.gameObject.transform;
            resetCoin.transform.position = coin.gameObject.transform.position;
            // Templates stay inactive, but because they are children they will show up in later
            // GetComponentsInChildren calls only if those include inactive objects.
            resetCoin.SetActive(false);
        }
        firstLoad = false;
    }

    void OnEnable() {
        if(!firstLoad)
        {
            // The templates saved in Start are kept, so the reset respawns every coin from them.
            coins = GetComponentsInChildren<Coin>();
            ResetCoins();
        }

    }

    public void ResetCoins()
    {
        if(coins != null)
        {
            //destory all old coins
            foreach (Coin coin in coins)
            {
                if (coin != null)
                {
                    Destroy(coin.gameObject);
                }
            }
            //new coin array, a slot for each template (collected coins are inactive and were not found)
            coins = new Coin[savedCoins.Count];
            
            //respawn saved coins as active and add to new coin array
            int index = 0;
            foreach (GameObject savedCoin in savedCoins)
            {
                GameObject resetCoin = Instantiate(savedCoin);
                resetCoin.name = savedCoin.name;

                resetCoin.transform.parent = this.gameObject.transform;
                resetCoin.transform.position = savedCoin.transform.position;
                resetCoin.SetActive(true);

                coins[index] = resetCoin.GetComponent<Coin>();
                index++;
            }

        }
    }
}
