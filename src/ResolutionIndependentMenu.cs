/*
 * Base for immediate-mode menus laid out on a virtual screen 1024 units tall whose width follows
 * the device aspect ratio. Awake and Update derive scale factors from the screen size minus any
 * showing ad banner. OnGUI applies the smaller factor uniformly before calling the subclass's
 * DrawGUI, and RRect places rectangles relative to anchors on that virtual screen.
 */
using UnityEngine;

public abstract class ResolutionIndependentMenu : MonoBehaviour {
	
	protected int halfwidth;
	protected int halfheight;
	
	//helpful resolution independent stuffs
	protected static int NATIVE_WIDTH = 683;
	protected static int NATIVE_HEIGHT = 1024;
	
	[System.NonSerialized]
	public Color tint = new Color(1,1,1,1);
	
	protected int guiDepth;
	
	protected bool widescreen = true;
	
	protected float xRatio = 1;
	protected float yRatio = 1;
	protected float screenRatio = 1;

	protected virtual void Awake () {	
		//keep native ratio height consistent
		
		float ratio = (float)Screen.width/(float)Screen.height;
		
		// For a 1536 by 2048 screen, a ratio of 0.75 gives a native width of 768, so xRatio and
		// yRatio are both 2.
		NATIVE_WIDTH = Mathf.RoundToInt(ratio*1024);
		NATIVE_HEIGHT = 1024;
		
		xRatio = EScreenWidth()/NATIVE_WIDTH;
		yRatio = EScreenHeight()/NATIVE_HEIGHT;
		
		// Taking the smaller factor keeps the 1024-high canvas on screen. When a banner shrinks
		// the height, yRatio is the smaller one and the spare width appears as xRatio over
		// screenRatio above 1.
		screenRatio = Mathf.Min(xRatio, yRatio);
		
		widescreen = xRatio >= yRatio;
	}
	
	protected virtual void Update () {
		xRatio = EScreenWidth()/NATIVE_WIDTH;
		yRatio = EScreenHeight()/NATIVE_HEIGHT;
		
		screenRatio = Mathf.Min(xRatio, yRatio);
		
		widescreen = xRatio >= yRatio;
	}
	
	void OnGUI () {
		GUI.depth = guiDepth;
	
		GUIUtility.ScaleAroundPivot(new Vector2(screenRatio, screenRatio), Vector2.zero);
		GUI.color = tint;
		DrawGUI();
	}
	
	protected abstract void DrawGUI ();
	
	public Rect StretchRect(float left, float top, float right, float bottom){
		// NATIVE_WIDTH times xRatio over screenRatio is the real screen width in virtual units.
		// Left and top are not used, and right and bottom shrink the rectangle from the origin.
		return new Rect(0, 0, NATIVE_WIDTH*xRatio/screenRatio - right, NATIVE_HEIGHT*yRatio/screenRatio - bottom);
	}
	
	public Rect RRect(Rect rectangle, Alignment anchor){
		return RRect(rectangle.x, rectangle.y, rectangle.width, rectangle.height, anchor, anchor);
	}
	
	public Rect RRect(Rect rectangle, Alignment anchor, Alignment pivot){
		return RRect(rectangle.x, rectangle.y, rectangle.width, rectangle.height, anchor, pivot);
	}
	
	public Rect RRect(float x, float y, float width, float height, Alignment anchor){
		return RRect(x, y, width, height, anchor, anchor);
	}
	
	public Rect RRect(float x, float y, float width, float height, Alignment anchor, Alignment pivot){
		// The anchor moves x and y to that point of the virtual screen, then the pivot subtracts
		// part of the size so that the same point of the rectangle lands there. Anchors not listed
		// leave the values unchanged. On a 768 by 1024 canvas with equal ratios, a 100 by 50
		// MiddleCenter rectangle at 0,0 becomes x 334, y 487.
		switch(anchor){
		case Alignment.TopCenter:
			x += NATIVE_WIDTH*0.5f*xRatio/screenRatio;
			break;
		case Alignment.TopRight:
			x += NATIVE_WIDTH*xRatio/screenRatio;
			break;
		case Alignment.MiddleLeft:
			y += NATIVE_HEIGHT*0.5f*yRatio/screenRatio;
			break;
		case Alignment.MiddleCenter:
			x += NATIVE_WIDTH*0.5f*xRatio/screenRatio;
			y += NATIVE_HEIGHT*0.5f*yRatio/screenRatio;
			break;
		case Alignment.MiddleRight:
			x += NATIVE_WIDTH*xRatio/screenRatio;
			y += NATIVE_HEIGHT*0.5f*yRatio/screenRatio;
			break;
		case Alignment.BottomLeft:
			y += NATIVE_HEIGHT*yRatio/screenRatio;
			break;
		case Alignment.BottomCenter:
			x += NATIVE_WIDTH*0.5f*xRatio/screenRatio;
			y += NATIVE_HEIGHT*yRatio/screenRatio;
			break;
		case Alignment.BottomRight:
			x += NATIVE_WIDTH*xRatio/screenRatio;
			y += NATIVE_HEIGHT*yRatio/screenRatio;
			break;
		}
		
		switch(pivot){
		case Alignment.TopCenter:
			x -= width*0.5f;
			break;
		case Alignment.TopRight:
			x -= width;
			break;
		case Alignment.MiddleLeft:
			y -= height*0.5f;
			break;
		case Alignment.MiddleCenter:
			x -= width*0.5f;
			y -= height*0.5f;
			break;
		case Alignment.MiddleRight:
			x -= width;
			y -= height*0.5f;
			break;
		case Alignment.BottomLeft:
			y -= height;
			break;
		case Alignment.BottomCenter:
			x -= width*0.5f;
			y -= height;
			break;
		case Alignment.BottomRight:
			x -= width;
			y -= height;
			break;
		}
		
		return new Rect(x, y, width, height);
	}
	
	public float EScreenWidth(){
        return Screen.width;
    }

    /*
    The effective height of the screen area not including the iOS ad banner.
    */
    public float EScreenHeight()
    {
        // The banner height is mapped through the inverse GUI matrix into the GUI's current
        // coordinate space before it is subtracted.
        float adHeight = GUI.matrix.inverse.MultiplyPoint3x4(new Vector3(0, MobclixManager.adHeight)).y;

        if (MobclixManager.bannerShowing)
        {
            return Screen.height - adHeight;
        }
        else
        {
            return Screen.height;
        }
    }
}
