using UnityEngine;

public class RuntimePlatformBuilder : PlatformBuilder
{
	protected RuntimePlatformInfo[] platformInfos = new RuntimePlatformInfo[2];

	public RuntimePlatformBuilder() : base()
	{
		InitRuntimePlatformParents();
	}

	/***********************************************/
	/***** Overriding the transform structures *****/
	/***********************************************/
	protected override void BuildPlatformParent()
	{
		// Moved this to it's own function to address the issue with neutral colliders staying in A/B versions
		this.BuildDimensionTransforms();
	}

	void InitRuntimePlatformParents()
	{
		// Creation
		platformInfos[0] = new RuntimePlatformInfo(new GameObject("DIMENSION_MASTER").transform, GameObject.Find("LEVEL_PLATFORMS").transform, WORLD_DIMENSION.A);
		platformInfos[1] = new RuntimePlatformInfo(new GameObject("DIMENSION_N_MASTER").transform, GameObject.Find("LEVEL_PLATFORMS").transform, WORLD_DIMENSION.NEUTRAL);
	}

	protected override void BuildPlatformColliders()
	{
		if (this.platformDimension == WORLD_DIMENSION.NEUTRAL)
		{
			BuildPlatformCollider(this.platformParents[0], false);

			return;
		}

		// In each dimension pair one collider is solid and the other is a trigger; InitPlatform
		// then moves the trigger parent onto the Default layer.
		if (this.isRunTime && this.platformDimension == WORLD_DIMENSION.A)
		{
			BuildPlatformCollider(this.platformParents[0]);
			BuildPlatformCollider(this.platformParents[2], true);

			return;
		}

		if (this.isRunTime && this.platformDimension == WORLD_DIMENSION.B)
		{
			BuildPlatformCollider(this.platformParents[1], true);
			BuildPlatformCollider(this.platformParents[3]);

			return;
		}

	}

	protected override void BuildDimensionTransforms()
	{
		switch(dimensionObjectCount)
		{
			// This chunk is for neutral platforms, which means we just homogenise them into all runtime platforms.
			case 1:
				this.platformParents = new GameObject[] { new GameObject("DIMENSION_PARENT") };
				this.platformInfos[1].ParentTransform(platformParents[0].transform);

				break;

			// This chunk is for D3 dimension platforms, meaning they can be one or the other, not both.
			case 4:
				if (this.platformDimension == WORLD_DIMENSION.A)
				{
					this.platformParents = new GameObject[4]
					{
						new GameObject("DIMENSION_A_A"), null,
						new GameObject("DIMENSION_B_A"), null,
					};

					this.platformInfos[0].ParentTransform(platformParents[0].transform, 0);
					this.platformInfos[0].ParentTransform(platformParents[2].transform, 2);
				}
				else if (this.platformDimension == WORLD_DIMENSION.B)
				{
					this.platformParents = new GameObject[4]
					{
						null, new GameObject("DIMENSION_A_B"),
						null, new GameObject("DIMENSION_B_B"),
					};

					// B platforms put their tiles in shared slots 0 and 2 so that both dimensions
					// use the same shared parents as A platforms.
					this.platformInfos[0].ParentTransform(platformParents[1].transform, 0);
					this.platformInfos[0].ParentTransform(platformParents[3].transform, 2);
				}

				break;
		}
	}

	/***********************************************/
	/*** Overriding and rebuilding helper funcs ****/
	/***********************************************/

	protected void InitPlatform(GameObject platform)
	{
		platform.layer = LayerMask.NameToLayer("Floor");

		// Checks the collider added by BuildPlatformColliders, so InitPlatform must run after it,
		// which PostBuildEvents ensures.
		if (platform.GetComponent<BoxCollider2D>() && platform.GetComponent<BoxCollider2D>().isTrigger)
			platform.layer = LayerMask.NameToLayer("Default");

		platform.tag = "Floor";
		platform.transform.position = this.position;

		if (this.platformType == PLATFORM_TYPE.CEILING)
		{
			platform.transform.localScale = new Vector3(1, -1, 1);
		}
	}

	// Note: We only need to reorientate the parent tiles because it only orientates the GameObject it is attached
	// to, and all the children copy their rotation (not something stupid like mult).
	protected override void PostBuildEvents()
	{
		// The base call adds to platformCounts; CreatedPlatform is never assigned here, so its own
		// position and flip steps are skipped.
		base.PostBuildEvents();

		for (int i = 0; i < this.platformParents.Length; i++)
		{
			if (this.platformParents[i] == null)
				continue;

			InitPlatform(this.platformParents[i]);
		}
	}
}
