/*
 * Loading scene that stamps build version info into static fields, shows a loading screen, then
 * switches to the map scene when a pending tweet is stored and to the main menu otherwise.
 */
using UnityEngine;

public class Main : ResolutionIndependentMenu {
	public enum TexturePlatform {
		Generic,
		PVR,
		DXT,
		ATC
	}
	
	public enum StoreType {
		Free,
		Paid
	}
	
	int framesDrawn;
	Texture2D loadingBackground;
	public GUIStyle loadingText;
	
	public int majorVersion;
	public int minorVersion;
	public int releaseVersion;
	public TexturePlatform platform;
	public StoreType storeType;
	
	public static string version;
	public static int versionCode;
	public static StoreType paidOrFree;
	
	
	void Start() {
		loadingBackground = GameObject.Find("TheGameSettings").GetComponent<GameSettings>().loadingBackground;
		
		string store = (storeType == StoreType.Free) ? "F" : "P";
		// E.g. 1, 2, 3 with PVR and Free gives "1.02.003 PVR F".
		version = string.Format("{0}.{1:00}.{2:000} {3} {4}", majorVersion, minorVersion, releaseVersion, platform.ToString(), store);
		// The same input gives 10000000 + 200000 + 300 + 1 = 10200301; the last term is the enum
		// index of platform.
		versionCode = (majorVersion * 10000000) +  (minorVersion * 100000) + (releaseVersion * 100) + (int)platform;
		paidOrFree = storeType;
	}
	
	protected override void Update() {
		base.Update();
		framesDrawn++;
		// The first four Updates return early so the loading screen can render before the blocking
		// level load.
		if (framesDrawn < 5) {
			return;
		}
		
		if (string.IsNullOrEmpty(Statistics.GetGlobal(StringStat.pendingTweet, string.Empty))) {
			Application.LoadLevel("mainMenu");
		} else {
			Application.LoadLevel("map");
		}
	}
	
	protected override void DrawGUI() {
		GUI.DrawTexture(RRect(0, 0, loadingBackground.width, loadingBackground.height, Alignment.MiddleCenter), loadingBackground);
		if (Localizer.menus != null) {
			GUI.Label(RRect(0,250,500,500,Alignment.MiddleCenter), Localizer.menus["Loading"], loadingText);
		}
	}
}
