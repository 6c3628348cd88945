/*
 * Sets an animator's "Blend" float to 1 when a button is selected and back to 0 when it is
 * deselected, ignoring a null animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonsAnimatorController : MonoBehaviour
{
    public void OnButtonSelect(Animator anim)
    {
        if (anim != null)
        {
            anim.SetFloat("Blend", 1);
        }
    }

    public void OnButtonDeselect(Animator anim)
    {
        if (anim != null)
        {
            anim.SetFloat("Blend", 0);
        }
    }
}
