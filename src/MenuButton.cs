/*
 * Wraps a borderless GUIStyle built from up, hover and pressed textures, and draws it as a button
 * centered on a point and sized to the up texture.
 */
using UnityEngine;

public class MenuButton {
	private GUIStyle style;
	
	public MenuButton(Texture2D up, Texture2D over, Texture2D down){
		style = new GUIStyle();
		style.normal.background = up;
		style.hover.background = over;
		style.active.background = down;
		
		style.fixedWidth = up.width;
		style.fixedHeight = up.height;
	}
	
	public bool Draw(Rect r){
		return Draw(r.x, r.y);
	}
	
	public bool Draw(float x, float y){
		Rect rect = new Rect(x - style.fixedWidth * 0.5f, y - style.fixedHeight * 0.5f, style.fixedWidth, style.fixedHeight);
		
		if(GUI.Button(rect, string.Empty, style)){
			return true;
		}else{
			return false;
		}
	}
}
