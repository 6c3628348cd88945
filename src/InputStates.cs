using UnityEngine;

public class InputStates : MonoBehaviour
{
    public enum INPUT_TYPE
    {
        JUMP,
        SWITCH,
        RUN_LEFT,
        RUN_RIGHT,
        BARK,
        NONE,
    }

    public static INPUT_TYPE input_type_state;
    public static INPUT_TYPE last_input_type_state;

    // Start is called before the first frame update
    void Start()
    {
        // Both states start as NONE until input sets them.
        input_type_state = INPUT_TYPE.NONE;
        last_input_type_state = INPUT_TYPE.NONE;
    }

    // Update is called once per frame
    void Update(){}
}
