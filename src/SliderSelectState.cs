using UnityEngine;

/// <summary>
/// Shows whether a settings slider is the one the menu navigation is on: the selected slider is
/// drawn a tenth larger than its scene size.
/// </summary>
public class SliderSelectState : MonoBehaviour
{
    private Vector3 baseScale = Vector3.one;

    private void Awake()
    {
        baseScale = transform.localScale;
    }

    public void SetSelectState(bool selected)
    {
        transform.localScale = selected ? baseScale * 1.1f : baseScale;
    }
}
