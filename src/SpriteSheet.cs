/*
 * Shows one frame of a sprite sheet on the object's mesh. The texture holds frames cells in rows
 * of columns cells, read left to right from the top row; frame 0 is the top-left cell. A flipped
 * frame is mirrored horizontally. Match copies another sheet's layout and frame, for shadows.
 */
using UnityEngine;

public class SpriteSheet : MonoBehaviour {

	public int frames = 1;
	public int columns = 1;
	public float defaultFrameRate = 10f;		// Frames per second

	public int currentFrame;
	public bool currentFlipped;

	TweakableMesh mesh;

	public virtual void Awake() {
		mesh = GetComponent<TweakableMesh>();
	}

	protected virtual void Start() {
		SetFrame(currentFrame, currentFlipped);
	}

	public void SetFrame(int frame, bool flipped) {
		currentFrame = frame;
		currentFlipped = flipped;
		if (mesh == null) {
			return;
		}
		int rows = (frames + columns - 1) / columns;
		float w = 1f / columns, h = 1f / rows;
		Rect uv = new Rect((frame % columns) * w, 1f - (frame / columns + 1) * h, w, h);
		if (flipped) {
			uv.x += w;
			uv.width = -w;
		}
		mesh.SetUVs(uv);
	}

	public void Match(SpriteSheet other) {
		frames = other.frames;
		columns = other.columns;
		defaultFrameRate = other.defaultFrameRate;
		currentFrame = other.currentFrame;
		currentFlipped = other.currentFlipped;
	}
}
