/*
 * Handles the retry button: it reopens `previousMenuBase` if one is set, asks the tagged
 * `GameManager` to retry the level, then hides this menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class IdentMenu : Menu
{
    private GameObject gameManager;
    public GameObject previousMenuBase;

    private void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager");
    }

    public void OnRetryClicked()
    {
        if (previousMenuBase)
        {
            previousMenuBase.gameObject.SetActive(true);
        }

        gameManager.GetComponent<GameManager>().RetryLevel(true);
        self.SetActive(false);
    }
}
