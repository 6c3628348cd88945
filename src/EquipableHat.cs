/*
 * Puts a hat sprite on this object's SpriteRenderer. The constructor lists the hat file names.
 * Start parses each file into hat_lookup, then chooses an entry from either the override pair set
 * in the inspector or the active profile's equipped pair. Both routes end in LoadHatFromData,
 * which loads and assigns the sprite. In debug mode, pressing H steps the override pair through
 * every entry.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EquipableHat : MonoBehaviour
{
	public bool isMenu;
	Sprite hat_sprite;
	public string hat_name;
	string hat_description;
	SpriteRenderer hat_sprite_renderer;
	/// <summary>
	/// The outer index follows the order of the hats list (0 = generic, 1 to 4 = world files). The
	/// inner index is the position among the entries of that file that parsed.
	/// </summary>
	public List<List<HatData>> hat_lookup;
	/// <summary>
	/// The constructor sets both overrides to -1. Start uses them only when both are zero or more.
	/// </summary>
	public int worldHatOverride;
	public int hatIndexOverride;
	public bool useOffsetOverride;
	public Vector3 offsetOverride;
	public bool debugMode;
	List<string> hats;
	// Use this for initialization
	void Start()
	{
		foreach (var hat in hats)
		{
			hat_lookup.Add(HatLoader.LoadHatData(hat));
		}
		//Don't apply hats to playtest levels
		if (PlayerPrefs.HasKey("LevelPlaytest")) return;
		hat_sprite_renderer = GetComponent<SpriteRenderer>();
		if (null == hat_sprite_renderer) return;

		// Outside menus the hat stays hidden until an override or the profile picks an entry,
		// which enables the renderer again.
		if(false == isMenu)
		{
			//ensure we arent wearing placeholder god forbid
			hat_sprite_renderer.enabled = false;
		}
		

		if (worldHatOverride >= 0 && hatIndexOverride >= 0)
		{
			LoadOverrideHat();
		}
		else
		{
			if (null != PlayerProfile.activeProfile)
			{
				LoadHatFromProfile(PlayerProfile.activeProfile, PlayerProfile.activeProfile.ProfileName);
			}			
		}
	}

	void LoadOverrideHat()
	{
		Debug.Log("Name of hat in current hat = " + hat_lookup[worldHatOverride][hatIndexOverride].name);
		HatData data = hat_lookup[worldHatOverride][hatIndexOverride];
		hat_sprite_renderer.enabled = true;
		LoadHatFromData(data);
	}

	string LookupHat(int hat_num)
	{
		return "";
	}

	public void LoadHatFromData(HatData data)
	{
		if(null == data)
		{
			Debug.LogError("HatData object provided is null!");
			return;
		}

		// If the sprite fails to load, the name and description are still updated but the previous
		// sprite stays shown.
		hat_sprite = Resources.Load<Sprite>("ItemShop/hats/assets/" + data.asset_path);
		hat_description = data.description;
		hat_name = data.name;
		if (null == hat_sprite)
		{
			Debug.LogError("Failed to load Sprite: " + data.asset_path);
			return;
		}

		// The renderer is fetched again because this public method can run before Start has set
		// it.
		hat_sprite_renderer = this.gameObject.GetComponent<SpriteRenderer>();
		if (null == hat_sprite_renderer)
			hat_sprite_renderer = this.gameObject.AddComponent<SpriteRenderer>();
		hat_sprite_renderer.sprite = hat_sprite;
	}

	public void LoadHatFromProfile(PlayerProfile player_profile, string profile_name = "Default_Player")
	{
		try
		{
			PlayerProfile profile = null;

			//if we lack a valid player profile
			if (PlayerProfile.activeProfile == null)
			{
				profile = new PlayerProfile();
				SaveLoad.LoadPlayerProfile(ref profile, profile_name);
			}
			//simplify our syntax
			else
			{
				profile = PlayerProfile.activeProfile;
			}

			// These values index hat_lookup directly, so world 0 selects the list from the generic
			// file.
			int hat_world = profile.CurrentWorldHatEquipped; //world 1 = index 0
			int hat_index = profile.CurrentHatEquipped; 

			
			//if both are 0 or either < 0 that means we have no worlds worth of hats 
			//or no hat is equiped
			//Yep this is the failsafe
			if (hat_world < 0 || hat_index < 0 ||
				hat_world == 0 && hat_index == 0)
			{
				// The pair (0,0) counts as no hat, so the first generic entry can't be worn from a
				// profile. The sprite is cleared rather than the renderer disabled.
				hat_sprite_renderer = GetComponent<SpriteRenderer>();
				if (null == hat_sprite_renderer)
					hat_sprite_renderer = this.gameObject.AddComponent<SpriteRenderer>();
				hat_sprite_renderer.sprite = null;
				return;
			}


			// An out-of-range pair throws here and is only logged below, so the current sprite is
			// kept.
			HatData hat = hat_lookup[hat_world][hat_index];
			hat_sprite_renderer.enabled = true;
			LoadHatFromData(hat);

		}
		catch (System.Exception ex)
		{
			//Exception gets thrown during level select 
			Debug.Log(ex.Message + ex.StackTrace);
		}
	}

	void Update()
	{
		if (false == debugMode) return;

		if (Input.GetKeyDown(KeyCode.H))
		{
			ChangeHat();
		}
	}

	void ChangeHat()
	{
		// Example: both overrides start at -1. The world becomes 0 and the index becomes 0, so the
		// first press shows generic entry 0. At the end of a list the index moves to the next
		// file, and past the last file it wraps to 0.
		if (worldHatOverride < 0) worldHatOverride = 0;
		hatIndexOverride += 1;
		if (hatIndexOverride >= hat_lookup[worldHatOverride].Count)
		{
			hatIndexOverride = 0;
			worldHatOverride += 1;
			if (worldHatOverride >= hat_lookup.Count)
			{
				worldHatOverride = 0;
			}
		}
		LoadOverrideHat();
	}

	public EquipableHat()
	{
		hat_name = "";
		hat_description = "";
		hat_lookup = new List<List<HatData>>();
		worldHatOverride = -1;
		hatIndexOverride = -1;

		hats = new List<string>();
		hats.Add("generic");
		hats.Add("world_1");
		hats.Add("world_2");
		hats.Add("world_3");
		hats.Add("world_4");
    }
}
