/*
 * A spinning goal marker that stays visible off screen: each frame it projects its position into
 * the viewport and, when it falls outside, pins its model to the nearest screen edge.
 */
using UnityEngine;

public class Objective : SurfaceComponent {
	
	public float rotSpeed;
	[System.NonSerialized]
	public HomeBase homeowner;
	
	public override void Start () {
		base.Start();
		
		transform.localPosition = new Vector3(0, .5f, 0);
		
		transform.Rotate(45, 45, 45);
	}
	
	// Update is called once per frame
	void Update () {
		model.transform.Rotate(0, rotSpeed * Time.deltaTime, 0, Space.Self);
		
		//Obtain this objective's position on the viewport
		Vector3 pos = Camera.mainCamera.WorldToViewportPoint(transform.position);
		bool clamped = false;
		// Viewport coordinates run from 0 to 1 on screen; clamping finds the edge point nearest
		// the goal.
		if(pos.x < 0.0f) {
			pos.x = 0.0f;
			clamped = true;
		} else if(pos.x > 1.0f) {
			pos.x = 1.0f;
			clamped = true;
		}
		
		if(pos.y < 0.0f) {
			pos.y = 0.0f;
			clamped = true;
		} else if(pos.y > 1.0f) {
			pos.y = 1.0f;
			clamped = true;
		}
		
		//If this target is off screen, it means that we'll want to draw it
		//at its viewport position (placed at 15 in the z for no good reason).
		if(clamped) {
			pos.z = 15;
			// The pinned marker sits 15 units in front of the camera.
			model.transform.position = Camera.mainCamera.ViewportToWorldPoint(pos);
		}
		//Otherwise the HomeBase is in the level and needs to spin around!
		else {
			model.transform.localPosition = Vector3.zero;
		}
	}
	
	public override void StepOn(Character character, Plot parent) {
		base.StepOn(character, parent);
		Player player = character.GetComponent<Player>();
		if(player != null) {
			// Stepping on it clears the marker from its plot.
			parent.SetSurfaceComponent(null, false);
		}
	}
}
