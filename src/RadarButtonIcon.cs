/*
 * A radar button that triggers the revealer once a hold ends and shows up, over, down or disabled
 * images. CheckInput records the hold, and Update fires the press on the first frame with no hold.
 */
using UnityEngine;

public class RadarButtonIcon : CounterIcon {
	
	public string upImage;
	public string overImage;
	public string downImage;
	
	public string disabledImage;

	/// <summary>
	/// wasPressed remembers a hold until it is acted on. isPressed is cleared at the end of every
	/// Update, so it means "held since the last Update".
	/// </summary>
	bool wasPressed, isPressed;
	
	
	public override void Update(){
		base.Update();	
		if (hidden){
			SetTexture(disabledImage);
		}else if (wasPressed & !isPressed){
			OnPress();
			SetTexture(upImage);
			wasPressed = false;
		}	
		
		
		// CheckInput must report a hold before every Update, or this reset counts as a release.
		isPressed = false;
	}
	
	public bool CheckInput(Vector3 position, bool clicked, bool held){
	
		if (hidden){
			return false;
		}
	
		if (area.Contains(position)){
			if (held){
				SetTexture(downImage);
				wasPressed = true;
				isPressed = true;
			}else{
				SetTexture(overImage);
			}
			return true;
		}else{
			SetTexture(upImage);
			return false;
		}
	}

	/// <summary>
	/// Each press fires the revealer and adds one to the total actions count.
	/// </summary>
	public void OnPress(){

		//trigger the area bomb
		Level.GetInventory().TriggerRevealer();
		
		Statistics.Increment(IntStat.totalActions);
		
	}

}
