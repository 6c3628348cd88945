/*
 * Holds one hat entry, which JsonUtility parses from a single line of a hat file. Position is kept
 * as x and y fields because JsonUtility writes fields, not properties.
 */
using UnityEngine;

[System.Serializable]
public class HatData
{
	/// <summary>
	/// Used for json serialization
	/// </summary>
	public float x;
	/// <summary>
	/// Used for json serialization
	/// </summary>
	public float y;


	public string name;
	public string description;
	public string asset_path;
	public bool locked;
	public int cost;

	public HatData(string name, string description, Vector2 local_position, string asset_path, bool locked, int cost)
	{
		this.x = local_position.x;
		this.y = local_position.y;
		this.name = name;
		this.description = description;
		this.asset_path = asset_path;
		this.locked = locked;
		this.cost = cost;
	}

	public Vector2 local_position => new Vector2(x, y);
}
