using UnityEngine;

public class PlayerHat : MonoBehaviour {

    private EquipableHat current_hat;
    private bool changed_hat;

	// Update is called once per frame
	void Update () {

        // changed_hat is only ever cleared, never set.
        if (changed_hat) {
            changed_hat = false;
        }
	}
}
