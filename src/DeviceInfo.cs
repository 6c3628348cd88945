/*
 * Locks the screen to portrait and, in Awake, stores the main camera's pixel size, horizontal
 * midpoint and aspect, the device model and name, and whether the device is mobile or desktop.
 * Input code reads the static fields.
 */
using UnityEngine;
using UnityEngine.Events;

public class DeviceInfo : MonoBehaviour {
	public enum PLATFORM { MOBILE, DESKTOP };
	public enum MOBILE_TYPE { ANDROID, IOS };
	public static PLATFORM platform;
	public MOBILE_TYPE mobile_type;

	public static float screen_width, screen_height, center_point;
	public float aspect_ratio;

	public string device_model;
	public string device_name;
	// Use this for initialization
	void Awake () {
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToPortrait = true;
		screen_width = Camera.main.pixelWidth;
		screen_height = Camera.main.pixelHeight;
		// For example, a camera 1080 px wide gives center_point 540, the line that splits left and
		// right touches.
		center_point = screen_width / 2f;
		aspect_ratio = Camera.main.aspect;

		device_model = SystemInfo.deviceModel;
		device_name = SystemInfo.deviceName;

		// Any other device type leaves platform at its previous value, which is MOBILE, the enum
		// default, on first load.
		switch (SystemInfo.deviceType) {
			case DeviceType.Handheld:
				platform = PLATFORM.MOBILE;
				break;
			case DeviceType.Desktop:
				platform = PLATFORM.DESKTOP;
				break;
		}
	}	
	
	// Update is called once per frame
	void Update () {
		
	}
}
