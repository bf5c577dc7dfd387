/*
 * Slides an icon between offset and endOffset according to a progress value.
 */
using UnityEngine;

public class ProgressIndicator : SimpleIcon {
	
	public Vector2 endOffset;
	
	public void setProgress(float percent){
		
		// Lerp clamps percent to the range 0 to 1. A value of 0.5 sits halfway, and 50 lands on
		// endOffset.
		Vector2 pos = Vector2.Lerp(offset, endOffset, percent);
		
		SetGUITexture(pos);
		
	}
	
}
