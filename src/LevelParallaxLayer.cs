/*
 * Gives a foreground layer one of three sprites, chosen at random in Start. It then shows that
 * slot from the dimension A or B array to match the world state. swapToCurrentDimension keeps the
 * slot and reads the world state again.
 */
using UnityEngine;

public class LevelParallaxLayer : MonoBehaviour {

    public enum PARALLAX_TYPE { ONE, TWO, THREE };
    public PARALLAX_TYPE parallax_type;

    Sprite[] dimension_a_parallax_layers;
    Sprite[] dimension_b_parallax_layers;

    // Start is called before the first frame update
    void Start() {

        // pickParallaxSprite reads indexes 0 to 2 of both arrays in LoadAll's order, so each
        // folder needs at least three sprites.
        dimension_a_parallax_layers = Resources.LoadAll<Sprite>("sprites/backgrounds/dimension_a/foregrounds");
        dimension_b_parallax_layers = Resources.LoadAll<Sprite>("sprites/backgrounds/dimension_b/foregrounds");

        // Range(0, 3) yields 0, 1 or 2, and each value has a case, so the type set in the
        // inspector is always replaced.
        switch (Random.Range(0, 3)) {
            case 0: {
                parallax_type = PARALLAX_TYPE.ONE;
                break;
            }
            case 1: {
                parallax_type = PARALLAX_TYPE.TWO;
                break;
            }
            case 2: {
                parallax_type = PARALLAX_TYPE.THREE;
                break;
            }
        }

        pickParallaxSprite();
    }

    void pickParallaxSprite() {


        // The slot is the enum position: ONE is 0, TWO is 1 and THREE is 2. For example, TWO in
        // world B shows dimension_b_parallax_layers[1]. A world state other than A or B leaves the
        // sprite unchanged.
        switch (parallax_type) {
            case PARALLAX_TYPE.ONE: {
                if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.A)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_a_parallax_layers[0];
                } else if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.B)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_b_parallax_layers[0];
                }
                break;
            }
            case PARALLAX_TYPE.TWO: {
                if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.A)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_a_parallax_layers[1];
                } else if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.B)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_b_parallax_layers[1];
                }
                break;
            }
            case PARALLAX_TYPE.THREE: {
                if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.A)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_a_parallax_layers[2];
                } else if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.B)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_b_parallax_layers[2];
                }
                break;
            }
        }
    }

    /// <summary>
    /// Called by the relay on switch and reset events.
    /// </summary>
    public void swapToCurrentDimension() {
        pickParallaxSprite();
    }

    // Update is called once per frame
    void Update() {

    }
}
