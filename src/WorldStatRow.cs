/*
 * Shows one world's progress as a row of the profile's progress tab: SetUp takes six strings the
 * caller has already formatted and writes each into its own text field.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// One world's line of the profile's progress tab.
/// </summary>
public class WorldStatRow : MonoBehaviour
{
    public TextMeshProUGUI worldNameText;
    public TextMeshProUGUI levelsCompleteText;
    public TextMeshProUGUI purpleCoinsText;
    public TextMeshProUGUI hatsText;
    public TextMeshProUGUI percentCompleteText;
    public TextMeshProUGUI perfectedText;

    public void SetUp(string worldName, string levelsComplete, string purpleCoins, string hats, string percentComplete, string perfected)
    {
        SetText(worldNameText, worldName);
        SetText(levelsCompleteText, levelsComplete);
        SetText(purpleCoinsText, purpleCoins);
        SetText(hatsText, hats);
        SetText(percentCompleteText, percentComplete);
        SetText(perfectedText, perfected);
    }

    private void SetText(TextMeshProUGUI textField, string value)
    {
        // A field left unassigned in the Inspector, or destroyed, tests false through Unity's
        // object bool conversion, so a row prefab may leave out any column.
        if (textField)
        {
            textField.text = value;
        }
    }
}
