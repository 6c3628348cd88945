/*
 * Retry restores the previous menu if one is set, asks the tagged GameManager to retry the level,
 * and hides this menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverMenu : Menu
{
    GameObject gameManager;

    public GameObject previousMenuBase;

    // Use this for initialization
    void Start()
    {
        // Found once by tag; OnRetryClicked needs an object tagged "GameManager" that has a
        // GameManager component.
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
