/*
 * Menu with a single retry action: it reactivates the previous menu if one is assigned, asks the
 * GameManager found by tag at Start to retry the level, and then hides itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class C_IdentMenu : Menu
{
    GameObject gameManager;
    public GameObject previousMenuBase;
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager");
    }
    public void OnRetryClicked()
    {
        if (previousMenuBase)
        {
            previousMenuBase.gameObject.SetActive(true);
        }
        gameManager.GetComponent<GameManager>().RetryLevel();
        self.SetActive(false);
    }
}
