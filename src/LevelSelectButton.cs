/*
 * Represents one level entry on the level select screen. SetWorldLevel stores the world and level
 * numbers and loads a screenshot sprite from Resources, and the state methods toggle the padlock,
 * boss, completion, invalid and crown images. Selecting shows the banner and a translated title.
 * Pointer hover forwards the level number to the LevelSelectManager passed to SetWorldLevel, so
 * SetWorldLevel must run before any hover.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelSelectButton : MonoBehaviour, IPointerEnterHandler
{
    public int worldNumber;
    public int levelNumber;
    public int TranslationIndex { get; set; }
    public TextMeshProUGUI buttonText;
    public Image otis, sito, paw, padlock, invalid, titleBanner;

    public GameObject screenShot;
    [SerializeField]
    private GameObject crown;
    private LevelSelectManager levelSelectManager;

    public void SetWorldLevel(int worldNum, int levelNum, LevelSelectManager levelSelectManager)
    {
        this.levelSelectManager = levelSelectManager;
        worldNumber = worldNum;
        levelNumber = levelNum;
        // With worldNum 2 and levelNum 5 the path is screens/story/world_2/2_5. A missing asset
        // loads as null, which leaves the renderer without a sprite.
        Sprite pngFile = Resources.Load<Sprite>(string.Format("screens/story/world_{0}/{0}_{1}", worldNum, levelNum));
        screenShot.GetComponent<SpriteRenderer>().sprite = pngFile;
    }

    public void Unlock()
    {
        padlock.gameObject.SetActive(false);
    }

    public void SetBoss(Sprite icon)
    {
        sito.gameObject.SetActive(true);
        sito.sprite = icon;
    }

    public void MarkComplete()
    {
        Unlock();
        sito.gameObject.SetActive(false);
        otis.gameObject.SetActive(true);
    }

    [ContextMenu("Trigger Mark Deathless")]
    public void MarkDeathless()
    {
        // The crown is allowed only in the state MarkComplete leaves, with the boss icon hidden
        // and otis shown; in any other state this only warns.
        if (sito.gameObject.activeSelf || !otis.gameObject.activeSelf)
        {
            Debug.LogWarning("Seems like the level might not be unlocked but the Deathless function was still called");
            return;
        }

        if (!crown.activeSelf)
        {
            crown.SetActive(true);
        }
    }

    public void SetInvalid()
    {
        invalid.gameObject.SetActive(true);
    }

    public void OnSelect()
    {
        SoundManager.PlaySound("SFX_Menu_Cycle");
        titleBanner.gameObject.SetActive(true);
        // The title is fetched again on each selection, so a language change appears the next time
        // the button is selected.
        CheckTranslation();
        buttonText.gameObject.SetActive(true);
    }

    public void CheckTranslation()
    {
        buttonText.text = LocalisationManager.GetTranslation(TranslationIndex);
    }

    public void OnDeselect()
    {
        titleBanner.gameObject.SetActive(false);
        buttonText.gameObject.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        levelSelectManager.OnPointerEnterLevelButton(levelNumber);
    }
}
