/*
 * Shows a background sprite loaded from the dimension A and dimension B folders. Unless the type
 * is FILLER, Start picks one of five slots at random. swapToCurrentDimension later keeps that slot
 * and only changes which dimension's array supplies the sprite. The slot is the enum position:
 * PLAIN uses element 0 and FOUR uses element 4.
 */
using UnityEngine;

public class LevelBackground : MonoBehaviour {

    /// <summary>
    /// FILLER is never randomised and has no sprite case, so a FILLER background keeps whatever
    /// sprite its renderer already has.
    /// </summary>
    public enum BACKGROUND_TYPE { PLAIN, ONE, TWO, THREE, FOUR, FILLER };
    public BACKGROUND_TYPE background_type;

    struct BackgroundSpriteData {
        public Sprite[] background_sprites;
    }

    /// <summary>
    /// One set of sprites per dimension; both arrays are indexed by the same slot number.
    /// </summary>
    BackgroundSpriteData dimension_a_background_sprites;
    BackgroundSpriteData dimension_b_background_sprites;

    // Start is called before the first frame update
    void Start() {

        // pickBackgroundSprite reads indexes 0 to 4 of each array in the order LoadAll returns
        // them, so each folder needs at least five sprites.
        dimension_a_background_sprites.background_sprites = Resources.LoadAll<Sprite>("sprites/backgrounds/dimension_a/backgrounds");
        dimension_b_background_sprites.background_sprites = Resources.LoadAll<Sprite>("sprites/backgrounds/dimension_b/backgrounds");

        if (!background_type.Equals(BACKGROUND_TYPE.FILLER)) {
            // The integer Random.Range excludes its upper bound, so rolls run from 0 to 5. A roll
            // of 5 matches no case and keeps the type set in the inspector. For example, a
            // background set to TWO stays TWO about one time in six, on top of its normal
            // one-in-six chance of rolling TWO.
            switch (Random.Range(0, 6)) {
                case 0: {
                    background_type = BACKGROUND_TYPE.PLAIN;
                    break;
                }
                case 1: {
                    background_type = BACKGROUND_TYPE.ONE;
                    break;
                }
                case 2: {
                    background_type = BACKGROUND_TYPE.TWO;
                    break;
                }
                case 3: {
                    background_type = BACKGROUND_TYPE.THREE;
                    break;
                }
                case 4: {
                    background_type = BACKGROUND_TYPE.FOUR;
                    break;
                }
            }
        }

        pickBackgroundSprite();
    }

    void pickBackgroundSprite() {

        // For a world state that is neither A nor B, every case falls through without changing the
        // sprite.
        switch (background_type) {
            case BACKGROUND_TYPE.PLAIN: {
                if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.A)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_a_background_sprites.background_sprites[0];
                } else if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.B)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_b_background_sprites.background_sprites[0];
                }
                break;
            }
            case BACKGROUND_TYPE.ONE: {
                if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.A)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_a_background_sprites.background_sprites[1];
                } else if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.B)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_b_background_sprites.background_sprites[1];
                }
                break;
            }
            case BACKGROUND_TYPE.TWO: {
                if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.A)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_a_background_sprites.background_sprites[2];
                } else if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.B)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_b_background_sprites.background_sprites[2];
                }
                break;
            }
            case BACKGROUND_TYPE.THREE: {
                if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.A)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_a_background_sprites.background_sprites[3];
                } else if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.B)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_b_background_sprites.background_sprites[3];
                }
                break;
            }
            case BACKGROUND_TYPE.FOUR: {
                if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.A)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_a_background_sprites.background_sprites[4];
                } else if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.B)) {
                    GetComponent<SpriteRenderer>().sprite = dimension_b_background_sprites.background_sprites[4];
                }
                break;
            }
            default: {
                break;
            }
        }
    }

    /// <summary>
    /// Called on switch and reset events; it keeps the slot picked in Start and only swaps the
    /// dimension array.
    /// </summary>
    public void swapToCurrentDimension() {
        pickBackgroundSprite();
    }

    // Update is called once per frame
    void Update() {

    }
}
