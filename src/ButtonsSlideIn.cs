/*
 * Slides each RectTransform in rts in from the left: OnEnable places it away from its slot, and
 * Update moves it every frame toward (targetHorizontal, verticalSpacing * index).
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonsSlideIn : MonoBehaviour
{
    public float targetHorizontal = -355f;
    public float verticalSpacing = 100f;

    public float spacing = 225f;

    public float speed = 10f;

    public RectTransform[] rts;

    public bool lerp;


    private void OnEnable()
    {
        for (int i = 0; i < rts.Length; i++)
        {
            Vector2 targetPos = new Vector2(targetHorizontal, (verticalSpacing * i));
            // Entry i starts (i + 1) * spacing left of its slot: with spacing 225, entry 0 starts
            // 225 units left and entry 1 starts 450 units left.
            targetPos += Vector2.left * (i + 1) * spacing;
            rts[i].anchoredPosition = targetPos;
        }
    }

    private void Update()
    {
        for (int i = 0; i < rts.Length; i++)
        {
            Vector2 targetPos = new Vector2(targetHorizontal, (verticalSpacing * i));

            if(lerp)
            {
                // Lerp eases out as the gap shrinks, while MoveTowards below moves at a constant
                // speed units per second.
                rts[i].anchoredPosition = Vector2.Lerp(rts[i].anchoredPosition, targetPos, speed * Time.deltaTime);
            }
            else
            {
                rts[i].anchoredPosition = Vector2.MoveTowards(rts[i].anchoredPosition, targetPos, speed * Time.deltaTime);
            }
        }
    }
}
