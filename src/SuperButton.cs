/*
 * A component form of a centered texture button. Start sizes its style to the normal background,
 * and Draw centers it on a point, returning false while the component is disabled.
 */
using UnityEngine;

public class SuperButton : MonoBehaviour {
	public GUIStyle style;
	public string text;
	
	// Use this for initialization
	void Start () {
		style.fixedWidth = style.normal.background.width;
		style.fixedHeight = style.normal.background.height;
	}
	
	public bool Draw(Rect r){
		return Draw(r.x, r.y);
	}
	
	public bool Draw(float x, float y){
		if(!enabled){
			return false;
		}
		
		Rect rect = new Rect(x - style.fixedWidth * 0.5f, y - style.fixedHeight * 0.5f, style.fixedWidth, style.fixedHeight);
		
		if(GUI.Button(rect, text, style)){
			return true;
		}else{
			return false;
		}
	}
}
