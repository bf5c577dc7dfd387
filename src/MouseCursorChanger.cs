/*
 * Holds cursor textures and offsets set in the inspector, and turns the system cursor back on
 * whenever this component is disabled.
 */
using UnityEngine;

public class MouseCursorChanger : MonoBehaviour {
	public Texture2D defaultCursor;
	public Texture2D lureCursor;
	public Texture2D bombCursor;
	public Texture2D flagCursor;
	public Texture2D removeCursor;
	public Vector2 defaultCursorOffset;
	public Texture2D shotgunCursor;
	public Vector2 shotgunCursorOffset;

	void Start () {
	}
	
	void OnDisable() {
		Screen.showCursor = true;
	}
	
	public void ChangeCursor (Inventory.Item c) {
	}
}
