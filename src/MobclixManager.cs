/*
 * Static wrapper around the Android Mobclix plugin for banner and fullscreen ads. Every call is
 * skipped when MobclixAndroid.ADS_ENABLED is false, and bannerShowing is updated both by these
 * calls and by the plugin's load and fail events. A persistent instance scales the banner size by
 * screen density in Awake and subscribes to plugin events in Start, recording the latest event
 * with its Time.time in errorMessage.
 */
using UnityEngine;

public class MobclixManager : MonoBehaviour {
	/// <summary>
	/// Sizes before density scaling; Awake multiplies them.
	/// </summary>
	static public float adHeight = 50f;
	static public float adWidth = 320f;
	
	static public MobclixAdPlacement placement = MobclixAdPlacement.BottomCenter;
	static public bool bannerShowing = false;
	
	public string errorMessage = "Ready";
	
	static public void CreateBanner() {
		if (!MobclixAndroid.ADS_ENABLED) { return; }
		MobclixAndroid.createBanner(MobclixAndroidAd.Banner, placement);
	}
	
	static public void DestroyBanner() {
		if (!MobclixAndroid.ADS_ENABLED) { return; }
		Debug.Log("About to destroy banner");
		MobclixAndroid.destroyBanner();
		bannerShowing = false;
		Debug.Log("Banner destroyed");
	}
	
	static public void ShowBanner() {
		if (!MobclixAndroid.ADS_ENABLED) { return; }
		Debug.Log("About to show banner");
		// The plugin shows a banner by un-hiding it with hideBanner(false).
		MobclixAndroid.hideBanner(false);
		bannerShowing = true;
		Debug.Log("Banner shown");
	}
	
	static public void HideBanner() {
		if (!MobclixAndroid.ADS_ENABLED) { return; }
		Debug.Log("About to hide banner");
		MobclixAndroid.hideBanner(true);
		bannerShowing = false;
		Debug.Log("Banner hidden");
	}
	
	static public void LoadFullscreenAd() {
		if (!MobclixAndroid.ADS_ENABLED) { return; }
		Debug.Log("About to request fullscreen ad");
		MobclixAndroid.requestFullScreenAd();
		Debug.Log("Fullscreen ad requested");
	}
	
	static public void DisplayFullscreenAd() {
		if (!MobclixAndroid.ADS_ENABLED) { return; }
		Debug.Log("About to display fullscreen ad");
		MobclixAndroid.displayFullScreenAd();
		Debug.Log("Fullscreen ad displayed");
	}
	
	void Awake() {
		name = GetType().ToString();
		// Survives scene loads so the event handlers stay attached.
		DontDestroyOnLoad(this);
		
		bannerShowing = false;
		
		adHeight *= DisplayMetricsAndroid.Density;
		adWidth *= DisplayMetricsAndroid.Density;
		// A density of zero would leave zero sizes, so the defaults are restored.
		if (adHeight == 0) adHeight = 50;
		if (adWidth == 0) adWidth = 320;
	}
	
	void Start () {
		Debug.LogWarning("### MOBCLIX FNARGL MOBCLIX ###");
		
		// Handlers are added in Start, and errorMessage keeps only the latest event.
		MobclixAndroidManager.adDidFailEvent += (string error) => {
			Debug.LogError("Ad Did Fail: " + error);
			errorMessage = Time.time + " Ad Did Fail: " + error;
			bannerShowing = false;
		};		
		
		// A loaded banner counts as showing even without a ShowBanner call.
		MobclixAndroidManager.adDidLoadEvent += () => {
			Debug.LogWarning("Ad Did Load! ");
			errorMessage = Time.time + " Ad Did Load!";
			bannerShowing = true;
		};
		
		MobclixAndroidManager.adWasClickedEvent += () => {
			Debug.LogWarning("Ad Was Clicked! ");
			errorMessage = Time.time + " Ad Was Clicked!";
		};
		
		MobclixAndroidManager.fullScreenAdDidFailEvent += (string error) => {
			Debug.LogError("Fullscreen Ad Did Fail: " + error);
			errorMessage = Time.time + " Fullscreen Ad Did Fail: " + error;
		};
		
		MobclixAndroidManager.fullScreenAdDidLoadEvent += () => {
			Debug.LogWarning("Fullscreen Ad Did Load! ");
			errorMessage = Time.time + " Fullscreen Ad Did Load!";
		};
		
		MobclixAndroidManager.fullScreenAdDismissedEvent += () => {
			Debug.LogWarning("Fullscreen Ad Dismissed! ");
			errorMessage = Time.time + " Fullscreen Ad Dismissed!";
		};
		
		MobclixAndroidManager.fullScreenAdShownEvent += () => {
			Debug.LogWarning("Fullscreen Ad Shown! ");
			errorMessage = Time.time + " Fullscreen Ad Shown!";
		};
		
		MobclixAndroidManager.openAllocationLoadedEvent += () => {
			Debug.LogWarning("Open Allocation Loaded! ");
			errorMessage = Time.time + " Open Allocation Loaded!";
		};
	}
}
