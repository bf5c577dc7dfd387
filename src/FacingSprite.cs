/*
 * Quad sprite that faces the main camera. Awake builds a bottom- or centre-aligned quad only when
 * no mesh is assigned, shifts the sprite to offset camera tilt and copies the camera's rotation.
 * For shadow-casting renderers it also adds or updates a DropShadow with the same dynamic flag.
 * Subclasses change the source UVs and size through SourceUVs and SourceScale.
 */
using UnityEngine;

[RequireComponent (typeof (MeshRenderer))]
public class FacingSprite : Quadmesh {
	
	public float heightOffset = 0.0f;
	public bool dynamic = false;
	public bool bottomAligned = true;

	protected override void Awake() {
		base.Awake();
		Mesh sheetMesh = meshFilter.sharedMesh;
		if (sheetMesh == null) {
			if (bottomAligned) {
				sheetMesh = Quadmesh.GetBottomAligned(new Vector2(xScale, yScale));
				kind = Quadmesh.Kind.BottomAligned;
			}
			else {
				sheetMesh = Quadmesh.GetCenterAligned(new Vector2(xScale, yScale));
				kind = Quadmesh.Kind.CenterAligned;
			}
			meshFilter.sharedMesh = sheetMesh;
			SetUVs (SourceUVs());
		}

		Vector3 camRotation = Camera.mainCamera.transform.rotation.eulerAngles;
		// The shift is tan(pitch) times heightOffset along the camera's yaw: pitch 45 and
		// heightOffset 1 give 1, and yaw 0 puts all of it on z.
		float perspCorrection = Mathf.Tan(Mathf.Deg2Rad * camRotation.x) * heightOffset;
		transform.localPosition += new Vector3(Mathf.Sin (Mathf.Deg2Rad*camRotation.y) * perspCorrection, 0.0f, Mathf.Cos (Mathf.Deg2Rad*camRotation.y) * perspCorrection);
		Size = SourceScale();
		transform.localRotation = Camera.mainCamera.transform.rotation;
		
		if (renderer.castShadows) {
			DropShadow drop = GetComponent<DropShadow>();
			if (drop == null) {
				drop = gameObject.AddComponent<DropShadow>();
			}
			drop.dynamic = dynamic;
		}
	}
	
	protected virtual Rect SourceUVs() {
		return new Rect(0,0,1,1);
	}
	
	protected virtual Vector2 SourceScale() {
		return new Vector2(1,1);
	}
}
