using TMPro;
using UnityEngine;

/// <summary>
/// One line of the profile's stats: a label and its value.
/// </summary>
public class StatRow : MonoBehaviour
{
    public TextMeshProUGUI labelText;
    public TextMeshProUGUI valueText;

    public void SetUp(string label, string value)
    {
        if (labelText)
        {
            labelText.text = label;
        }

        if (valueText)
        {
            valueText.text = value;
        }
    }
}
