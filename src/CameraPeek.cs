/*
 * A trigger zone that changes the main camera's ProCamera2D forward-focus top and bottom values
 * while a Player-tagged collider is inside, and restores them when it leaves.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
public class CameraPeek : MonoBehaviour
{
    public int peekDir = -1;


    private void OnTriggerEnter2D(Collider2D other){
        if(!other.CompareTag("Player")){
            return;
        }else{
            float TF = 0.001f;
            float BF = 0.001f;
            // A negative peekDir (the default -1) widens both values to 0.5; zero or positive
            // keeps the 0.001 baseline that exit also uses.
            if(peekDir<0){
                TF = 0.5f;
                BF = 0.5f;
            }
            Camera.main.GetComponent<ProCamera2DForwardFocus>().TopFocus = TF;
            Camera.main.GetComponent<ProCamera2DForwardFocus>().BottomFocus = BF;
        }
    }
    //If the player exits the trigger, revert the ForwardFocus change.
    private void OnTriggerExit2D(Collider2D other){
        if(!other.CompareTag("Player")){
            return;
        }else{
            Camera.main.GetComponent<ProCamera2DForwardFocus>().TopFocus = 0.001f;
            Camera.main.GetComponent<ProCamera2DForwardFocus>().BottomFocus = 0.001f;
        }
    }
}
