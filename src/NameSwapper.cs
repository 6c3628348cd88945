/*
 * Shuffles the configured names into the child text labels, then scrolls the whole list upward
 * each frame until the anchor passes the top of the screen, and then sets done.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NameSwapper : MonoBehaviour
{
    [SerializeField] private string[] Names;
    public Transform anchorPoint;
    public bool done = false;

    private void Awake()
    {
        SortNames();
    }
    private void SortNames()
    {
        if (Names.Length != 0)
        {
            // Places the anchor below the list: with 4 names it sits at y = -70 - 4 * 50 = -270.
            anchorPoint.localPosition = new Vector2(0, -70 + Vector2.down.y * (Names.Length * 50));
            for (int i = 0; i < Names.Length; i++)
            {
                string temp = Names[i];
                // Random.Range with ints excludes the upper bound, so each slot swaps with itself
                // or a later one, giving a uniform shuffle.
                int randomIndex = Random.Range(i, Names.Length);
                Names[i] = Names[randomIndex];
                Names[randomIndex] = temp;
            }
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                if (i < Names.Length)
                {
                    if (transform.GetChild(i).GetComponent<TextMeshProUGUI>())
                    {
                        transform.GetChild(i).GetComponent<TextMeshProUGUI>().text = Names[i];
                        // Rows sit 50 apart starting at -25, so row 2 is at y = -125. Children
                        // past the name count keep their text.
                        transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, (i* -50) -25);
                        TextSet = true;
                    }
                }
            }

        }
    }
    private bool TextSet;

    // Update is called once per frame
    void Update()
    {
        // Compares the anchor's world y with the screen height plus a 20-pixel margin; the list
        // moves up 100 units per second.
        if (anchorPoint.position.y <= Screen.height + 20)
        {
            transform.Translate(Vector3.up * 100 * Time.deltaTime);
        }
        else
        {
            done = true;
        }
    }

}
