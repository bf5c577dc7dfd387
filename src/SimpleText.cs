/*
 * Positions and scales a TextMesh on the HUD camera from a pixel offset and a screen-edge
 * alignment. It uses the same reference scale as the icons, where the longer screen side spans
 * 1024.
 */
using UnityEngine;

public class SimpleText : MonoBehaviour {
    public Vector2 offset;
    public float textScale;
    public Alignment alignment;
    protected TextMesh text;
    protected Camera hudCam;


	private float nativeWidth = 1024f;


    public virtual void Awake () {
		text = GetComponent<TextMesh>();
        hudCam = GameObject.Find("HUDCam").GetComponent<Camera>();
		SetGUIText(text, offset);
	}
			
	
	protected void SetGUIText (TextMesh tex, Vector2 position) {
		
		float multiplier = (Screen.width > Screen.height) ? Screen.width/nativeWidth : Screen.height/nativeWidth;

		float xValue = position.x / Screen.width;
		xValue *= multiplier;
		float yValue = position.y / Screen.height;
		yValue *= multiplier;
		

		// Only the screen edge or centre is added; unlike the icons, no half-size shift is
		// applied.
		switch (alignment) {
		case Alignment.BottomLeft:
			
			break;
			
		case Alignment.BottomCenter:
			xValue += 0.5f;
			
			break;
			
		case Alignment.BottomRight:
			xValue += 1;
			
			break;
			
		case Alignment.MiddleLeft:
			yValue += 0.5f;
			
			break;
			
		case Alignment.MiddleCenter:
			xValue += 0.5f;
			yValue += 0.5f;
			
			break;
			
		case Alignment.MiddleRight:
			xValue += 1;
			yValue += 0.5f;
			
			break;
			
		case Alignment.TopLeft:
			yValue += 1;
			
			break;
			
		case Alignment.TopCenter:
			xValue += 0.5f;
			yValue += 1;
			
			break;
			
		case Alignment.TopRight:
			xValue += 1;
			yValue += 1;
			
			break;
		}
		
		// On 1920x1080 with textScale 0.05, a multiplier of 1.875 gives scaleWidth 0.05 and
		// scaleHeight of about 0.089. Multiplying x by the 1.78 aspect makes both about 0.089, so
		// the text keeps its proportions.
		float scaleWidth = textScale * nativeWidth / Screen.width * multiplier;
		float scaleHeight = textScale * nativeWidth / Screen.height * multiplier;
		
		tex.transform.position = new Vector3(xValue * hudCam.aspect, yValue, tex.transform.position.z);
		tex.transform.localScale = new Vector3(scaleWidth * hudCam.aspect, scaleHeight, 1);
	}
}
