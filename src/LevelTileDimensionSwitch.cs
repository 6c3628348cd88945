using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Holds no behaviour; it only marks an object.
/// </summary>
public class LevelTileDimensionSwitch : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }
}
