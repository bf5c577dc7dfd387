// Stand-in for the Mobclix Android ad plug-in: a device where every ad loads at once and the player closes a
// full-screen ad at once; nothing is drawn, each call prints one line of what the device would show, and the
// plug-in's events are raised (only when they have handlers).
using System;
using UnityEngine;

public enum MobclixAndroidAd { Banner }

public enum MobclixAdPlacement { BottomCenter }

public static class MobclixAndroid {
	public static bool ADS_ENABLED = true;
	static bool bannerCreated, bannerHidden, fullScreenAdReady;

	public static void createBanner(MobclixAndroidAd ad, MobclixAdPlacement placement) {
		bannerCreated = true;
		bannerHidden = false;
		Debug.Log("Mobclix stand-in: " + ad + " ad shown at " + placement);
		MobclixAndroidManager.RaiseAdDidLoad();
	}

	public static void destroyBanner() {
		Debug.Log(bannerCreated ? "Mobclix stand-in: banner removed" : "Mobclix stand-in: no banner to remove");
		bannerCreated = false;
	}

	public static void hideBanner(bool hide) {
		if (bannerCreated) bannerHidden = hide;
		Debug.Log(!bannerCreated ? "Mobclix stand-in: no banner to " + (hide ? "hide" : "show")
			: "Mobclix stand-in: banner " + (hide ? "hidden" : "shown"));
	}

	// A device with a full-screen ad already loaded loads no other.
	public static void requestFullScreenAd() {
		if (fullScreenAdReady) return;
		fullScreenAdReady = true;
		Debug.Log("Mobclix stand-in: full-screen ad loaded");
		MobclixAndroidManager.RaiseFullScreenAdDidLoad();
	}

	public static bool isFullScreenAdReady() {
		return fullScreenAdReady;
	}

	public static void displayFullScreenAd() {
		if (!fullScreenAdReady) {
			Debug.Log("Mobclix stand-in: no full-screen ad ready to show");
			return;
		}
		fullScreenAdReady = false;
		Debug.Log("Mobclix stand-in: full-screen ad shown, closed by the player");
		MobclixAndroidManager.RaiseFullScreenAdShown();
		MobclixAndroidManager.RaiseFullScreenAdDismissed();
	}
}

public static class MobclixAndroidManager {
	// Failures, clicks and open allocations never happen on this device, so those events are never raised.
#pragma warning disable 67
	public static event Action<string> adDidFailEvent;
	public static event Action adDidLoadEvent;
	public static event Action adWasClickedEvent;
	public static event Action<string> fullScreenAdDidFailEvent;
	public static event Action fullScreenAdDidLoadEvent;
	public static event Action fullScreenAdDismissedEvent;
	public static event Action fullScreenAdShownEvent;
	public static event Action openAllocationLoadedEvent;
#pragma warning restore 67

	internal static void RaiseAdDidLoad() { if (adDidLoadEvent != null) adDidLoadEvent(); }
	internal static void RaiseFullScreenAdDidLoad() { if (fullScreenAdDidLoadEvent != null) fullScreenAdDidLoadEvent(); }
	internal static void RaiseFullScreenAdShown() { if (fullScreenAdShownEvent != null) fullScreenAdShownEvent(); }
	internal static void RaiseFullScreenAdDismissed() { if (fullScreenAdDismissedEvent != null) fullScreenAdDismissedEvent(); }
}
