/*
 * Slides a button between its normal offset and hiddenOffset, and refuses input while it is
 * hidden. Hide and UnHide only set flags; the movement happens over later Update calls.
 */
using UnityEngine;

public class HidingButton : SimpleButton {

	public Vector2 hiddenOffset;
	
	private bool animating = false;
	protected Vector2 currentPosition;
	private Vector3 currentVelocity;
	protected bool hidden = true;
	
	public virtual void Start(){
		
		// Starts at the hidden position, so the first UnHide slides the button in from there.
		currentPosition = hiddenOffset;
		
	}
	
	public override void Update(){
		
		// The base update runs first, so the animated position set below wins for this frame.
		base.Update();
		
		if (animating){
			
			Vector2 target;
			
			if (hidden){
				target = hiddenOffset;
			}else{
				target = offset;
			}
			
			// SmoothDamp eases towards the target in about a quarter second. The velocity persists
			// across calls, so reversing direction midway keeps the current momentum.
			currentPosition = Vector3.SmoothDamp(currentPosition, target, ref currentVelocity, 0.25f);
			// A squared distance under 0.001 means within about 0.03 units. At that point the
			// button snaps onto the target and the animation stops.
			if ((target - currentPosition).sqrMagnitude < 0.001){
				currentPosition = target;
				animating = false;
			}
			
			SetGUITexture(currentPosition);
			
		}
		
	}
	
	public override bool CheckInput(Vector3 position, bool clicked, bool held){
		// The flag changes as soon as Hide or UnHide is called, so the button accepts input while
		// sliding in but not while sliding out.
		if (hidden){
			return false;
		}else{
			return base.CheckInput(position, clicked, held);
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
