/*
 * Switches one background tile between light and dark art, either over time or at once.
 * SwitchDimension only records a request. Update then animates the material's _Blend float toward
 * 1 or 0 when the object is named exactly "Tile", or swaps in lightTexture or darkTexture in one
 * step for any other name. SwitchDimensionImmediately sets _Blend directly and cancels a running
 * blend.
 */
using UnityEngine;

public class ParallaxTile : MonoBehaviour
{
    public Sprite lightTexture;
    public Sprite darkTexture;
    private SpriteRenderer sprite_renderer;
    private float min_lerp;
    private float time_lerp;
    private bool can_switch;
    private bool to_light;
    private float max_lerp = 1f;
    private float lerp_speed = 4f;

    // Start is called before the first frame update
    void Start()
    {
        sprite_renderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (can_switch)
        {
            if (gameObject.name.Equals("Tile"))
            {
                if (GetComponent<SpriteRenderer>().material.HasProperty("_Blend"))
                {
                    // The value written lags one step behind time_lerp, and at lerp_speed 4 a full
                    // blend takes about 0.25 seconds. The step that carries time_lerp past 1, for
                    // example 0.98 plus 0.067, is written, read back above max_lerp, and then
                    // replaced by exactly 1.
                    GetComponent<SpriteRenderer>().material.SetFloat("_Blend", time_lerp);
                    if (to_light) {
                        if(GetComponent<SpriteRenderer>().material.GetFloat("_Blend") <= max_lerp) {
                            time_lerp += lerp_speed * Time.deltaTime;
                        }
                        else {
                            GetComponent<SpriteRenderer>().material.SetFloat("_Blend", 1f);
                            can_switch = false;
                            time_lerp = 1f;
                        }
                    }
                    else {
                        if(GetComponent<SpriteRenderer>().material.GetFloat("_Blend") >= min_lerp) {
                            time_lerp -= lerp_speed * Time.deltaTime;
                        }
                        else {
                            GetComponent<SpriteRenderer>().material.SetFloat("_Blend", 0f);
                            can_switch = false;
                            time_lerp = 0f;
                        }
                    }
                }
                else
                {
                    // Without _Blend the request is dropped and logged once, so the error does not
                    // repeat every frame.
                    can_switch = false;
                    ConsoleManager.LogError("Material does not have _Blend property. Shader - " + GetComponent<SpriteRenderer>().material.shader.name + 
                        " name - " + this.gameObject.name, false);
                }
            }
            else
            {
                can_switch = false;
                if (to_light) {
                    sprite_renderer.sprite = lightTexture;
                }
                else {
                    sprite_renderer.sprite = darkTexture;
                }
            }
        }
    }

    public void SwitchDimension(bool toLight) {
        can_switch = true;
        to_light = toLight;
    }

    public void SwitchDimensionImmediately(bool toLight) {
        // Tiles without _Blend are left unchanged, including tiles that swap sprites.
        if (GetComponent<SpriteRenderer>().material.HasProperty("_Blend")) {
            can_switch = false;
            time_lerp = toLight ? 1 : 0;
            GetComponent<SpriteRenderer>().material.SetFloat("_Blend", time_lerp);
        }
    }
}
