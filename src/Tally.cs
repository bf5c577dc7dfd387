/*
 * Icon whose texture is picked from counts by frame index.
 */
using UnityEngine;

public class Tally : SimpleIcon {
	
	public string[] counts;
	
	public void SetFrame (int frame) {
		SetTexture(counts[frame]);
	}
}
