using UnityEngine;

public class RuntimeLevelTester : MonoBehaviour
{
	[Range(1,8)]
    public int worldNumber = 1;
	[Range(1,8)]
	public int levelNumber = 1;

	public void Start()
	{
		//Ensure we go back to world A since each world dimension switches the transparency of the chunk depending on it
		DimensionSwitch.current_world_dimension_state = WORLD_DIMENSION.A;

		//Ensure we have a valid level was loaded
		if (true == SaveLoadManager.LoadLevelData(new LevelSceneData(worldNumber, levelNumber, true, false), worldNumber, levelNumber, true))
		{
			//Log successful loaded data
			ConsoleManager.Log(string.Format("Loaded Test Level Data: {0}-{1}", worldNumber, levelNumber), false);
			//Snap to start of level
			Camera.main.transform.position = GameObject.Find("LevelStart").transform.position + (Vector3.forward * -1);
		}
	}
}
