using UnityEngine;


public class PugAnimationHatShopController : MonoBehaviour
{
    /// <summary>
    /// CreatureRenderer used to control our CreatureRenderer component.
    /// </summary>
    private CreatureRenderer cr;
    
    
    private void Start()
    {
        this.cr = this.GetComponent<CreatureRenderer>();
        // Always shows the dimension A skin, whatever the current dimension.
        this.cr.EnableSkinSwap("GoodPug", true);
    }
    
}
