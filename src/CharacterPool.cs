/*
 * Keeps one persistent pool of character rigs, looked up by a short key, that dialogue code lends
 * out by parenting a rig under a given transform and takes back by reparenting it under the pool
 * and hiding it. Awake replaces any earlier instance and starts Init, which fills the key table
 * from charInfos and, one frame later, hides every rig. GetCharacter sets the animation and skin
 * on every call, but only moves and shows the rig when its parent changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterPool : MonoBehaviour {

    private Dictionary<string, CharacterInfo> characters = new Dictionary<string, CharacterInfo>();

    public static CharacterPool instance;
    public CharacterInfo[] charInfos;
    
    void Awake()
    {
        // The newest pool wins: the earlier instance's object is destroyed, not this one.
        if (instance != null) {
            Destroy(instance.gameObject);
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        // charInfos must hold at least three entries in this order; each key is added once per
        // instance, and adding the same key again would throw.
        characters.Add("prof", charInfos[0]);
        characters.Add("otis", charInfos[1]);
        characters.Add("sker", charInfos[2]);

        yield return null;
        
        DisableAllCharacters();
    }

    public void GetCharacter(string character, int animation, Transform parent, int animationSkin = -1)
    {
        // A key not added in Init throws KeyNotFoundException.
        CharacterInfo info = characters[character];
        info.renderer.BlendToAnimation(info.animations[animation]);
        if (info.animationSkins.Length != 0) {
            // With animationSkin left at -1 the skin index follows the animation index, so
            // animation 2 reads animationSkins[2]; an empty entry leaves the current skin in
            // place.
            if (!string.IsNullOrEmpty(info.animationSkins[animationSkin == -1 ? animation : animationSkin])) {
                info.renderer.EnableSkinSwap(info.animationSkins[animationSkin == -1 ? animation : animationSkin], true);
            }
        }
        // If the rig is already under this parent, the animation and skin above still apply, but
        // its position, scale and active state are left as they are.
        if (info.transform.parent == parent) {
            return;
        }
        info.transform.gameObject.SetActive(true);
        info.transform.SetParent(parent);
        info.transform.localPosition = info.localOffset;
        info.transform.localScale = info.localScale;
    }

    //if dialogue is interrupted while there was a text in progress, the character may still be out during the next dialogue and need to be disabled, we
    //don't want to do this if the character is still in the dialogue though, otherwise we get flickering
    public void DisableAllCharacters()
    {
        for(int i = 0; i < charInfos.Length; i++) {
            charInfos[i].transform.gameObject.SetActive(false);
        }
    }

    public void ReturnCharacter(string character)
    {
        if (String.IsNullOrEmpty(character)) {
            return;
        }
        CharacterInfo info = characters[character];
        // Unlike DisableAllCharacters, this also moves the rig back under the pool, so the next
        // GetCharacter call re-applies offset and scale.
        info.transform.SetParent(transform);
        info.transform.gameObject.SetActive(false);
    }

    public void ReturnAllCharacters()
    {
        for (int i = 0; i < charInfos.Length; i++) {
            charInfos[i].transform.SetParent(transform);
            charInfos[i].transform.gameObject.SetActive(false);
        }
    }
    
    public static void CheckDestroy() {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
    }
}
