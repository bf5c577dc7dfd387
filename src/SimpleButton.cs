using UnityEngine;


// Drop this script into any gameobject to turn it into a button icon
public class SimpleButton : SimpleIcon {

	public string upImage;
	public string overImage;
	public string downImage;
	
	private bool wasPressed;
	private bool isPressed;
	
	//////////////////////////////////
	//		Inherited Methods

	
	public override void Update() {
		
		if(wasPressed && !isPressed) {
			OnPress();
			SetTexture(upImage);
			wasPressed = false;
		}
		
		isPressed = false;
		base.Update();
	}
	
	//////////////////////////////////
	//		Custom Methods

	
	// This happens once per button click
	public virtual void OnPress() {
	}
	
	// This is meant to be called by GuiControl every frame during any touch event
	// Returns true if this button is touched with this particular touch input
	public virtual bool CheckInput(Vector3 position, bool clicked, bool held) {
		if(area.Contains(position)) {
			if(held) {
				SetTexture(downImage);
				wasPressed = true;
				isPressed = true;
			} else {
				SetTexture(overImage);
			}
			return true;
		}
		
		SetTexture(upImage);
		wasPressed = false;
		
		return false;
	}
}
