/*
 * Stretches a quad across the whole HUD camera view.
 */
using UnityEngine;

public class Overlay : Quadmesh {

	protected Camera hudCam;
	
	protected override void Awake() {
		
		base.Awake();
		
		// The lookup needs the "HUDCam" object to already exist; HUDMaster.Start creates it before
		// instantiating the overlay.
		hudCam = GameObject.Find("HUDCam").GetComponent<Camera>();
		
		Mesh mesh = meshFilter.sharedMesh;
		if (mesh == null){
			// The mesh is built aspect wide and one unit tall, which matches the HUD camera's
			// view. Centring it below makes it cover that view exactly.
			mesh = GetHUD(new Vector2(1f * hudCam.aspect, 1f));
			kind = Kind.HUD;
			gameObject.GetComponent<MeshFilter>().sharedMesh = mesh;
		}
		
		transform.position = new Vector3(0.5f * hudCam.aspect, 0.5f, transform.position.z);
		
	}
	
}
