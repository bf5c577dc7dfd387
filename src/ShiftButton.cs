/*
 * Hold-or-lock modifier button for an inventory item. CheckInput marks the button touched while it
 * is held over its area, and LateUpdate reads and clears that mark, so CheckInput must run earlier
 * in the frame. A release within LOCK_TIME of the press locks the button, and the next release
 * unlocks it. Shifted reports the item while the button is touched or locked.
 */
using UnityEngine;

public class ShiftButton : CounterIcon {

	const float LOCK_TIME = 0.45f;
	
	new public string upImage;
	new public string downImage;
	public string lockImage;
	public string disabledImage;

	public Inventory.Item item;

	bool alreadyTouched = false;
	bool currentlyTouched = false;
	float touchTime = 0.0f;
	bool locked = false;
	
	public void LateUpdate() {
		if(currentlyTouched)	{
			if(!alreadyTouched){
				alreadyTouched = true;
				touchTime = Time.time;

                // Keeps this button's own locked flag across the HUD-wide ClearShift call.
                bool saveLock = locked;
				Level.GetHudMaster().ClearShift();
                locked = saveLock;
			}
				
		} else if(!currentlyTouched && alreadyTouched){
			if(!locked){
				if(Time.time - touchTime < LOCK_TIME){
					locked = true;
				} else {
				}
			} else if (locked) {
				locked = false;
			}
			
			alreadyTouched = false;
		}
		
		UpdateLockTexture();
		
		currentlyTouched = false;
	}

	public bool CheckInput (Vector3 position, bool clicked, bool held) {
		if (hidden) {
			return false;
		}

		if (held && area.Contains(position)) {
			currentlyTouched = true;
			return true;
		}

		return false;
	}

	public Inventory.Item Shifted() {
		if(currentlyTouched || locked) {
			return item;
		}
		return Inventory.Item.None;
	}

	public void Deactivate() {
		locked = false;
	}
	
	void UpdateLockTexture() {
		if (hidden) {
			SetTexture(disabledImage);
		}
		else if(currentlyTouched){	
			SetTexture(downImage);
		} else if(locked){
			SetTexture(lockImage);
		} else {
			SetTexture(upImage);
		}
	}
}
