/*
 * Store prompt overlay. The static LaunchUpsell logs a metric and sends it, then sends the player
 * to the store: in a web player by moving the top page through script, elsewhere by opening a
 * market URI. The instance draws a darkening shade, a background panel, and sell and cancel
 * buttons. Cancel calls onCloseFunction, which must be assigned before then.
 */
using UnityEngine;

#pragma warning disable 618

public class UpsellScreen : ResolutionIndependentMenu {
	
	public static void LaunchUpsell() {
		Playtomic.Log.CustomMetric("LaunchedGameStore", "Menu", true);
		// Forces the queued metric out before the player leaves for the store.
		Playtomic.Log.ForceSend();
		if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer) {
	        Application.ExternalEval(@"top.location = 'http://launch.zombieminesweeper.example/'");
		} else {
		    Application.OpenURL(@"market://details?id=com.galnetia.zombieminesweeper.full");
		}
	}
	
	public OnCloseFunction onCloseFunction;
	public delegate void OnCloseFunction();
	
	public GUIStyle shadeBackground;
	public GUIStyle background;
	public GUIStyle sellButton;
	public GUIStyle cancelButton;
	
	public GUIStyle upsell2;
	public GUIStyle sellButton2;
	
	public bool endStyle;
	
	protected override void DrawGUI() {
		// Very low depth keeps this overlay above the other menus.
		GUI.depth = -50;
		GUI.DrawTexture(StretchRect(0,0,0,0), shadeBackground.normal.background);
		
		GUI.DrawTexture(RRect(0,0,background.normal.background.width,background.normal.background.height,Alignment.MiddleCenter), background.normal.background);
		
		endStyle = false;
		
		if(!endStyle) {
		if (GUI.Button(RRect(0,150,sellButton.normal.background.width,sellButton.normal.background.height,Alignment.MiddleCenter),"",sellButton)) {
            LaunchUpsell();
		}
		if (GUI.Button(RRect(0,380,cancelButton.normal.background.width,cancelButton.normal.background.height,Alignment.MiddleCenter),"",cancelButton)) {
			onCloseFunction();
		}
		
		} else {
		if (GUI.Button(RRect(0,0,upsell2.normal.background.width,upsell2.normal.background.height,Alignment.MiddleCenter),"",upsell2)) {
            LaunchUpsell();
		}
		if (GUI.Button(RRect(150,350,sellButton2.normal.background.width,sellButton2.normal.background.height,Alignment.MiddleCenter),"",sellButton2)) {
            LaunchUpsell();
		}
		if (GUI.Button(RRect(-300,350,cancelButton.normal.background.width,cancelButton.normal.background.height,Alignment.MiddleCenter),"",cancelButton)) {
			onCloseFunction();
		}
		}
		
		
		
		//Click-through previous screens
		GUI.Button(StretchRect(0,0,0,0),"",new GUIStyle());
	}
}
