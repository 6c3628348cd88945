using Rewired;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps a vertical and a horizontal menu position moved by the Menu_Up/Down/Left/Right actions.
/// Every frame it asks DeterminePlayerMenuPos to apply the position to the visible menu; the
/// subclass sets the bounds and freezes an axis, and calls DetermineNextMenuPosition to read the
/// input. Confirming a button is left to the EventSystem, which submits the selected one.
/// </summary>
public class Navigator : MonoBehaviour
{
    protected Button selectedButton;

    protected bool freezeHori;
    protected bool freezeVert;

    protected int minVertPos;
    protected int maxVertPos;
    protected int minHorizPos;
    protected int maxHorizPos;

    protected int currentMenuVertPos;
    protected int currentMenuHorizPos;
    protected int lastMenuVertPos;
    protected int lastMenuHorizPos;

    protected Player player;

    protected virtual void Start()
    {
        if (ReInput.isReady)
        {
            player = ReInput.players.GetPlayer(0);
        }
    }

    protected virtual void Update()
    {
        if (player == null)
        {
            return;
        }

        DeterminePlayerMenuPos();
    }

    public virtual void DeterminePlayerMenuPos()
    {
    }

    /// <summary>
    /// Moves one step per press and stops at the bounds. For example, with positions 0 to 4, Up at
    /// 0 stays at 0.
    /// </summary>
    protected void DetermineNextMenuPosition()
    {
        lastMenuVertPos = currentMenuVertPos;
        lastMenuHorizPos = currentMenuHorizPos;

        if (!freezeVert)
        {
            if (player.GetButtonDown("Menu_Up"))
            {
                currentMenuVertPos--;
            }
            if (player.GetButtonDown("Menu_Down"))
            {
                currentMenuVertPos++;
            }
            currentMenuVertPos = Mathf.Clamp(currentMenuVertPos, minVertPos, maxVertPos);
        }

        if (!freezeHori)
        {
            if (player.GetButtonDown("Menu_Left"))
            {
                currentMenuHorizPos--;
            }
            if (player.GetButtonDown("Menu_Right"))
            {
                currentMenuHorizPos++;
            }
            currentMenuHorizPos = Mathf.Clamp(currentMenuHorizPos, minHorizPos, maxHorizPos);
        }
    }
}
