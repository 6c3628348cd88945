/*
 * Turns on the VHS_Effect on this camera whenever a dimension switch starts, and turns it off
 * again once the level manager's DimensionSwitch stops freezing time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CameraDimensionSwitch : MonoBehaviour
{
    
    /// <summary>
    /// Stored so that OnDestroy removes the same delegate instance that Start added.
    /// </summary>
    UnityAction swap_dimension_action;
    VHS_Effect vhs_script;
    DimensionSwitch dimension_switch;

    // Start is called before the first frame update
    void Start()
    {
        swap_dimension_action += SwapDimension;
        DimensionSwitch.dimension_switch_event.AddListener(swap_dimension_action);
        vhs_script = GetComponent<VHS_Effect>();
        if(GameObject.Find("LEVEL_MANAGER")){
        dimension_switch = GameObject.Find("LEVEL_MANAGER").GetComponent<DimensionSwitch>();
        }
    }

    void OnDestroy()
    {
        DimensionSwitch.dimension_switch_event.RemoveListener(swap_dimension_action);
    }
    IEnumerator Switcher(){
       // Checked once per frame; the effect is forced on each frame until freeze_time becomes
       // false.
       while(dimension_switch.freeze_time){
        vhs_script.enabled = true;
        yield return null;
       } 
       vhs_script.enabled = false;
    }

    void SwapDimension(){
        vhs_script.enabled = true;
        
        // Without a LEVEL_MANAGER object, the effect is enabled here and never turned off by this
        // script.
        if(dimension_switch != null){
            StartCoroutine(Switcher());
        }
    }
}
