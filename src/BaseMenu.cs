/*
 * Base of the game's menus: a resolution independent menu that can play the menu click sound
 * and stretch a rectangle over the whole screen from a top-left corner.
 */
using UnityEngine;

public abstract class BaseMenu : ResolutionIndependentMenu {
	public AudioClip clickSound;
	
	public void Click() {
		AudioSource.PlayClipAtPoint(clickSound, Vector3.zero);
	}
	
	public Rect StretchRect(float left, float top) {
		return StretchRect(left, top, 0, 0);
	}
}
