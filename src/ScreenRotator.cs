/*
 * Keeps one persistent object that matches the main camera to the screen's orientation. Awake
 * claims a fixed object name so that later copies destroy themselves, then fills per-orientation
 * tables of roll angles and fields of view and picks a device-based zoom factor. Update forces
 * portrait layouts from the device sensor, and when the orientation changes it runs
 * ReorientCamera. That coroutine spins the camera from the old angle back to its base pose over a
 * quarter second. The orienting flag keeps Update from starting a second spin or touching the
 * field of view while one is running.
 */
using UnityEngine;
using System.Collections;

public class ScreenRotator : MonoBehaviour
{
    private float[] cameraRotations;
    private float[] cameraFOVs;
    private ScreenOrientation lastOrientation;
    private bool orienting;
    public static float fovMultiplier;

    private void Awake()
    {
        // The rename comes before the lookup so Find cannot match this same object when a scene
        // copy already carries the claimed name.
        this.gameObject.name = "NewScreenRotator";
        if (GameObject.Find("TheScreenRotator") != null)
        {
            Destroy(this.gameObject);
            return;
        }
        this.gameObject.name = "TheScreenRotator";
        DontDestroyOnLoad(this.gameObject);
        // Both tables are indexed by casting a ScreenOrientation to int.
        this.cameraRotations = new float[5];
        this.cameraFOVs = new float[5];
        this.cameraRotations[(int)ScreenOrientation.Portrait] = 0;
        this.cameraRotations[(int)ScreenOrientation.LandscapeLeft] = -90;
        this.cameraRotations[(int)ScreenOrientation.Landscape] = -90;
        this.cameraRotations[(int)ScreenOrientation.LandscapeRight] = 90;
        this.cameraRotations[(int)ScreenOrientation.PortraitUpsideDown] = 180;
        this.cameraRotations[(int)ScreenOrientation.Unknown] = 0;
        ScreenRotator.fovMultiplier = 1f;
        this.cameraFOVs[(int)ScreenOrientation.Portrait] = 28;
        this.cameraFOVs[(int)ScreenOrientation.LandscapeLeft] = 21;
        this.cameraFOVs[(int)ScreenOrientation.Landscape] = 21;
        this.cameraFOVs[(int)ScreenOrientation.LandscapeRight] = 21;
        this.cameraFOVs[(int)ScreenOrientation.PortraitUpsideDown] = 28;
        this.cameraFOVs[(int)ScreenOrientation.Unknown] = 28;
        this.lastOrientation = ScreenOrientation.Unknown;
    
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Debug.Log ("iPhone Model: "+SystemInfo.deviceModel);
			if (SystemInfo.deviceModel.Contains("iPhone") || SystemInfo.deviceModel.Contains("iPod"))
			{
				// iPhone and iPod models see a narrower view, so portrait's 28 becomes 21 and
				// landscape's 21 becomes 15.75; other iOS devices keep 1.
				ScreenRotator.fovMultiplier = 0.75f;
			}
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			DisplayMetricsAndroid.PopulateMetrics();
			string info = string.Format("resolution: {0}x{1}\n", DisplayMetricsAndroid.WidthPixels, DisplayMetricsAndroid.HeightPixels);
			info += string.Format("dpi: {0}x{1}\n", DisplayMetricsAndroid.XDPI, DisplayMetricsAndroid.YDPI);
			// Physical size in inches is pixels divided by dots per inch, e.g. 1080 px at 540 dpi
			// is 2 inches; the result is only logged.
			Vector2 screenSize = new Vector2((float)DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.XDPI, (float)DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI);
			float diagonal = Mathf.Sqrt(screenSize.x * screenSize.x + screenSize.y * screenSize.y);
			info += string.Format("Screen size: {0}\"x{1}\"\n", screenSize.x, screenSize.y);
			info += string.Format("Screen diagonal: {0}\"\n", diagonal);
			Debug.Log(info);
		}
    }
	
	private void Update ()
    {
		// Only the two portrait poses are forced here.
		if (Input.deviceOrientation == DeviceOrientation.Portrait)
        {
			Screen.orientation = ScreenOrientation.Portrait;
        }
		else if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
        {
			Screen.orientation = ScreenOrientation.PortraitUpsideDown;
		}
        if (!this.orienting && Screen.orientation != this.lastOrientation)
        {
            base.StartCoroutine(this.ReorientCamera(Screen.orientation, this.lastOrientation));
            // Returning skips the field-of-view line for this frame; the coroutine sets it
            // instead.
            return;
        }
        if (!this.orienting)
        {
            Camera.mainCamera.fov = this.cameraFOVs[(int)Screen.orientation] * ScreenRotator.fovMultiplier;
        }
    }

    private IEnumerator ReorientCamera(ScreenOrientation start, ScreenOrientation end)
    {
        this.orienting = true;

        float transitionTime = 0.25f;
        float startTime = Time.time;

        // During the spin the field of view belongs to the previous orientation; Update sets the
        // new one once orienting clears.
        Camera.mainCamera.fov = this.cameraFOVs[(int)end] * ScreenRotator.fovMultiplier;
        while (Time.time - startTime < transitionTime)
        {
            float ratio = (Time.time - startTime) / transitionTime;  // 0 to 1
            // From Portrait to LandscapeLeft, start is -90 and end is 0, so angle runs from -90
            // through -45 at ratio 0.5 toward 0.
            float angle = Mathf.LerpAngle(this.cameraRotations[(int)start], this.cameraRotations[(int)end], ratio) - this.cameraRotations[(int)end]; // Start at end, go towards relative-to-end start, reach destination plus negative angle.
            Camera.mainCamera.transform.rotation = Quaternion.Euler(48,337,0); // Go back to the base rotation.
            Camera.mainCamera.transform.Rotate(new Vector3(0, 0, angle)); // Spin the camera around the player's view as needed.

            yield return null;
        }
        Camera.mainCamera.transform.rotation = Quaternion.Euler(48,337,0); // Go back to the base rotation.

        // Update passes the new orientation as start, so storing it makes Update see no change on
        // the next frame.
        this.lastOrientation = start;
        this.orienting = false;
    }
}
