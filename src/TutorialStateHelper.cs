using UnityEngine;
using UnityEngine.Events;
public class TutorialStateHelper : MonoBehaviour
{
	/*This script should only be temporary as the tutorial 
	 * levels will not be static in their positions, however( can change when more is found out)*/


	UnityAction reset;

	GameObject T_Gold_Coin;
	GameObject T_Spike;
	GameObject T_Purple_Coin;
	GameObject T_Switch_1;


	private void Start()
	{
		// GameObject.Find returns only active objects, so each of these is null if its tutorial
		// object is inactive when Start runs.
		T_Gold_Coin = GameObject.Find("T_Gold_Coin");
		T_Spike = GameObject.Find("T_Spike");
		T_Purple_Coin = GameObject.Find("T_Purple_Coin");
		T_Switch_1 = GameObject.Find("T_Switch_1");

		// OnDestroy removes the listener again.
		reset += ResetTutorial;
		GameManager.reset_switch_state.AddListener(reset);
	}

	private void OnDestroy()
	{
		GameManager.reset_switch_state.RemoveListener(reset);
	}

	void ResetTutorial()
	{
	}
}
