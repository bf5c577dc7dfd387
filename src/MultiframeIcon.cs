/*
 * Switches an icon between textures named in frames. An index outside the array throws.
 */
using UnityEngine;

public class MultiframeIcon : SimpleIcon {

	public string[] frames;
	
	public void SetFrame(int frame){
		SetTexture(frames[frame]);
	}
	
}
