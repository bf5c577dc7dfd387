/*
 * Returns a Rect centred on (x, y): (100, 50, 20, 10) starts at (90, 45).
 */
using UnityEngine;

public class GUIHelper {

	public static Rect CenteredRect(float x, float y, float width, float height) {
		return new Rect(x-width*0.5f, y-height*0.5f, width, height);
	}
}
