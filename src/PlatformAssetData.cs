/*
 * Finds and loads the three tile sprites (corner, edge, fill) for one platform in one pairing of
 * world dimension and tile dimension. The constructor turns both dimension numbers into letters
 * and builds the folder path. LoadAssetData must then run to fill sprites. Corner and Edge pick
 * the file names from the platform type and height.
 */
using UnityEngine;

public class PlatformAssetData
{
	public Sprite[] sprites;
	private string tilesPath;
	private char platformDim;
	private PLATFORM_TYPE platformType;
	private int platformHeight;

	public PlatformAssetData(
		PLATFORM_TYPE platformType, int worldDimension, int dimension, int worldNumber, int platformHeight)
	{
		this.platformHeight = platformHeight;
		this.platformType = platformType;

		// Maps 2 to 'n', 0 to 'a' and any other value to 'b'; e.g. worldDimension 1 gives
		// "dimension_b".
		char worldDim = worldDimension == 2 ? 'n' : worldDimension == 0 ? 'a' : 'b';
		this.platformDim = dimension == 2 ? 'n' : dimension == 0 ? 'a' : 'b';

		this.tilesPath = string.Format("tiles/world_{0}/dimension_{1}/", worldNumber, worldDim);
	}


	public bool LoadAssetData()
	{
		this.sprites = new Sprite[3];

		this.sprites[PlatformBuilder.CORNER_TILE] = Resources.Load<Sprite>(this.Corner());
		this.sprites[PlatformBuilder.EDGE_TILE] = Resources.Load<Sprite>(this.Edge());
		// The fill sprite comes from one fixed path for every world and dimension.
		this.sprites[PlatformBuilder.FILL_TILE] = Resources.Load<Sprite>("tiles/white"); // Fill tile

		return true;
	}

	private string Corner()
	{
		switch (this.platformType)
		{
			case PLATFORM_TYPE.HORIZONTAL:
				return tilesPath + "edge_" + this.platformDim;
			case PLATFORM_TYPE.CEILING:
				return tilesPath + "edge_" + this.platformDim;
			case PLATFORM_TYPE.BLOCK:
				// Height-1 blocks use thin sprites; e.g. height 1 with dimension 0 gives tilesPath
				// + "thin_end_a".
				return tilesPath + (this.platformHeight == 1 ? "thin_end_" : "edge_") + this.platformDim;
		}

		// Any other platform type gets an empty path.
		return "";
	}

	private string Edge()
	{
		switch (this.platformType)
		{
			case PLATFORM_TYPE.HORIZONTAL:
				return tilesPath + "wall_" + this.platformDim;
			case PLATFORM_TYPE.CEILING:
				return tilesPath + "wall_" + this.platformDim;
			case PLATFORM_TYPE.BLOCK:
				return tilesPath + (this.platformHeight == 1 ? "thin_middle_" : "wall_") + this.platformDim;
		}

		return "";
	}
}
