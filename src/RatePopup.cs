using UnityEngine;

public class RatePopup : ResolutionIndependentMenu {
	//logo image does not scale because it needs to be a specific size to fit appropriately on screen...
	//	needs to exactly display the negative area around it
	
	public GUIStyle shadeBackground, window, stars, titleText, launchButton, cancelButton;
	
	private float starScale = 1f;
	
	protected override void Update () {
		base.Update();
		starScale = Mathf.Abs(Mathf.Sin(Time.realtimeSinceStartup * 4)) * 0.25f + 1;
	}
	
	protected override void DrawGUI () {
		GUI.depth = -40;
		
		//background shading
		GUI.DrawTexture(StretchRect(0, 0, 0, 0), shadeBackground.normal.background);
		
		//window background
		GUI.DrawTexture(RRect(0, -100, window.normal.background.width, window.normal.background.height, Alignment.MiddleCenter),
			window.normal.background);
		
		//various text and button labels
		GUI.Label(RRect(0, -150, window.normal.background.width-50, 50, Alignment.MiddleCenter), Localizer.menus["RatePopup"], titleText);
		
		//stars
		GUI.DrawTexture(RRect(0, -100, stars.normal.background.width * starScale, stars.normal.background.height * starScale, 
			Alignment.MiddleCenter),
			stars.normal.background);
		
		//launch button
		if(GUI.Button(RRect(0, -25, launchButton.normal.background.width, launchButton.normal.background.height, Alignment.MiddleCenter),
			Localizer.menus["RateAffirm"], launchButton))
		{
			if(Main.paidOrFree == Main.StoreType.Paid){
				Application.OpenURL("market://details?id=com.galnetia.zombieminesweeper.full");
			}else{
				Application.OpenURL("market://details?id=com.galnetia.zombieminesweeper.free");
			}
			Playtomic.Log.CustomMetric("RatingLaunched", "Menu");
			Playtomic.Log.ForceSend();
		}
		
		//cancel button
		if(GUI.Button(RRect(0, 150, cancelButton.normal.background.width, cancelButton.normal.background.height, Alignment.MiddleCenter),
			Localizer.menus["RateCancel"], cancelButton))
		{
			Playtomic.Log.CustomMetric("RatingRejected", "Menu");
			Destroy(this.gameObject);
		}
		
		GUI.Button(StretchRect(0, 0, 0, 0), string.Empty, new GUIStyle());
	}
}
