/*
 * Watches player 0's Rewired input for a fixed ten-press sequence. Each matching press moves the
 * index forward, and any other press sends it back to zero. Once all ten have matched, it unlocks
 * worlds 1 to 5, levels 1 to 8, and buys and unlocks every hat in the five hat lists loaded at
 * Start. It then disables itself, saves the profile and plays a bark sound. Player lookup is
 * retried every frame until Rewired is ready.
 */
using Rewired;
using System.Collections.Generic;
using UnityEngine;

public class CheatCodeController : MonoBehaviour
{
    private int CheatCodeIndex;
    private List<string> cheatCode;
    /// <summary>
    /// Each key is passed to HatLoader.LoadHatData, giving five lists that together cover every hat
    /// the cheat unlocks.
    /// </summary>
    private List<string> hats = new List<string> { "generic", "world_1", "world_2", "world_3", "world_4" };
    private List<List<HatData>> all_hats;
    private Player player;
    private bool disable;
    private void Start()
    {
        if (!disable)
        {
            all_hats = new List<List<HatData>>();
            foreach (string current_world in hats)
            {
                all_hats.Add(HatLoader.LoadHatData(current_world));
            }
            cheatCode = new List<string> { "Menu_Up", "Menu_Up", "Menu_Down", "Menu_Down", "Menu_Left", "Menu_Right", "Menu_Left", "Menu_Right", "MenuBack", "MenuSelect" };
            // If Rewired is not ready at Start, Update fetches the player once it is.
            if (ReInput.isReady)
            {
                player = ReInput.players.GetPlayer(0);
            }
        }
    }

    private void Update()
    {
        if (!disable)
        {
            if (player == null && ReInput.isReady)
            {
                player = ReInput.players.GetPlayer(0);
            }
            if (player != null && player.GetAnyButtonDown())
            {
                // A wrong press goes back to 0 and is not counted as a new first step: Up, Up, Up
                // leaves the index at 0, because the third press expected Down.
                if (player.GetButtonDown(cheatCode[CheatCodeIndex]))
                {
                    CheatCodeIndex++;
                }
                else
                {
                    CheatCodeIndex = 0;
                }
            }

            // Checked after the increment, so the cheat fires in the same frame as the tenth
            // matching press.
            if (CheatCodeIndex >= cheatCode.Count)
            {
                ActivateCheat();
            }
        }
    }

    private void ActivateCheat()
    {
        UnlockLevels();
        UnlockHats();
        // Disabling the component stops Update, so the sequence cannot fire again until the
        // component is re-enabled.
        this.enabled = false;
        CheatCodeIndex = 0;
        SaveLoad.SaveActivePlayerProfile();
        SoundManager.PlaySound("SFX_Bark_0");
    }

    private void UnlockHats()
    {
        foreach(List<HatData> list in all_hats)
        {
            foreach (HatData d in list)
            {
                // The hat name is a translation ID, which the profile keeps for owned hats.
                if (!PlayerProfile.activeProfile.HatIsOwned(d.name))
                {
                    PlayerProfile.activeProfile.BuyHat(d.name);
                    PlayerProfile.activeProfile.UnlockHat(d.name);
                }
            }
        }
    }

    private void UnlockLevels()
    {
        // The loop bounds are exclusive, giving worlds 1 to 5 and levels 1 to 8: 40 checks.
        for (int world = 1; world < 6; world++)
        {
            for (int level = 1; level < 9; level++)
            {
                if (!PlayerProfile.activeProfile.HasUnlockedLevel(world, level))
                {
                    PlayerProfile.activeProfile.SetLevelUnlocked(world, level);
                }
            }
        }
    }
}
