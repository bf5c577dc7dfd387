/*
 * Does the same hide-and-slide animation for a plain icon, which takes no input. The base update
 * runs only when no animation is in progress.
 */
using UnityEngine;

public class HidingIcon : SimpleIcon {

	public Vector2 hiddenOffset;
	
	private bool animating = false;
	protected Vector2 currentPosition;
	private Vector3 currentVelocity;
	protected bool hidden = true;
	
	public void Start(){
		
		// Starts from the hidden offset, so an UnHide slides the icon in from there.
		currentPosition = hiddenOffset;
		
	}
	
	public override void Update(){
		
		if (animating){
			
			Vector2 target;
			
			if (hidden){
				target = hiddenOffset;
			}else{
				target = offset;
			}
			
			
			
			// The movement eases over about 0.25 seconds. It snaps to the target once the squared
			// distance is under 0.001, which ends the animation.
			currentPosition = Vector3.SmoothDamp(currentPosition, target, ref currentVelocity, 0.25f);
			if ((target - currentPosition).sqrMagnitude < 0.001){
				currentPosition = target;
				animating = false;
			}
			
			SetGUITexture(currentPosition);
			
		}else{
			// The base update is skipped while animating, so it cannot overwrite the animated
			// position.
			base.Update();
		}
		
	}
	
	public void Hide(){
		hidden = true;
		animating = true;
	}

	public void UnHide(){
		hidden = false;
		animating = true;
	}

}
