using UnityEngine;
using Rewired;

/// <summary>
/// Plays a bark when either bark action is pressed on Rewired player 0.
/// </summary>
public class BarkScript : MonoBehaviour
{
    private Player player;

    // Start is called before the first frame update
    void Start()
    {
        // If Rewired is not ready at Start, Update fetches the player once it is.
        if (ReInput.isReady)
        {
            player = ReInput.players.GetPlayer(0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (player == null)
        {
            if (!ReInput.isReady)
            {
                return;
            }
            player = ReInput.players.GetPlayer(0);
        }

        if (player.GetButtonDown("Bark0") || player.GetButtonDown("Bark"))
        {
            SoundManager.PlaySound("SFX_Bark_1");
        }
    }
}
