using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A menu button whose images can be tinted and faded together through colour.
/// </summary>
public class MenuSelectButton : MonoBehaviour
{
    private Color currentColour = Color.white;

    public Color colour
    {
        get { return currentColour; }
        set
        {
            currentColour = value;
            foreach (Image image in GetComponentsInChildren<Image>())
            {
                image.color = value;
            }
        }
    }
}
