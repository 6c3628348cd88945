using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class HatLoader
{
	public string hat_data_path => Application.dataPath + "/Resources/ItemShop/hats/";
	public string hat_asset_path => hat_data_path + "/assets/";

	/// <summary>
	/// Returns hat data object loaded from a hat file with the provided hat name from;
	/// "Resources/ItemShop/hats/<hat_file>""
	/// </summary>
	/// <param name="hat_file">txt file holding all json serialized data for hats of this type</param>
	/// <param name="hat_name">the actual name, could be unique or could be the same for different major types</param>
	/// <returns></returns>
	public static HatData LoadHat(string hat_file, string hat_name)
	{
		var data_file = Resources.Load<TextAsset>("ItemShop/hats/" + hat_file);

		//if the file requested doesn't exist bail
		if (null == data_file) return null;

		List<string> lines = data_file.text.Split('\n').ToList();

		//it's looking good since were not opening an empty file
		if (lines.Count.Equals(0)) return null;

		HatData data = null;
		// The first line whose name field equals hat_name matches.
		string line = lines.Find(x => JsonUtility.FromJson<HatData>(x)?.name == hat_name);
		if(string.IsNullOrEmpty(line))
		{
			Debug.LogError("no entry for: " + hat_name + " available");
			return null;
		}
		
		data = JsonUtility.FromJson<HatData>(line);
		if (data == null) Debug.LogError("Failed to load: " + hat_name + " from JSON: " + line);

		return data;
	}

	/// <summary>
	/// Returns a generic list of hats from the provided hat file name which should at path;
	/// "Resources/ItemShop/hats/<hat_file>""
	/// </summary>
	/// <param name="hat_file"></param>
	/// <returns></returns>
	public static List<HatData> LoadHatData(string hat_file)
	{
		var data_file = Resources.Load<TextAsset>("ItemShop/hats/" + hat_file);
		var data_set = new List<HatData>();

		//if the file requested doesn't exist bail
		if (null == data_file) return null;

		// Lines ending in "\r" keep it; JsonUtility tolerates trailing whitespace after the
		// object.
		string[] lines = data_file.text.Split('\n');
		int line_count = lines.Length;

		//it's looking good since were not opening an empty file
		if (line_count.Equals(0)) return null;

		foreach (var el in lines)
		{
			// Blank lines parse to an object or are skipped; a line that is not valid JSON throws
			// from JsonUtility rather than returning null.
			HatData data = JsonUtility.FromJson<HatData>(el);
			if (data != null) data_set.Add(data);
		}

		return data_set;
	}
}
