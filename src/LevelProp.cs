/*
 * Data-only component that tags a prop with a world dimension and an object type, which defaults
 * to PROP.
 */
using UnityEngine;

public class LevelProp : MonoBehaviour {

    public WORLD_DIMENSION dimensionType;

    public OBJECT_TYPE objectType = OBJECT_TYPE.PROP;

}
