using TMPro;
using UnityEngine;

/// <summary>
/// Returns to the menu it was opened from.
/// </summary>
public class C_AchievementsMenu : Menu
{
    public GameObject previousMenuBase;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnReturnClicked()
    {
        previousMenuBase.gameObject.SetActive(true);
        self.gameObject.SetActive(false);
    }
}
