/*
 * Surface flag that plays its place sound when enabled and stays in the level's flag list while
 * enabled. It reports the Flag ground kind and answers true to UnexploredOnly.
 */
using UnityEngine;

public class Flag : SurfaceComponent {
	
	public override void Start ()
	{
		base.Start();
	}
	
	public AudioClip placeSound;
	public AudioClip removeSound;
	
	public void OnEnable() {
		if (placeSound != null) {
			AudioSource.PlayClipAtPoint( placeSound, transform.position );
		}
		
		Level.AllFlags().Add(this);
	}
	
	public void OnDisable() {
		
		Level.AllFlags().Remove(this);
	}
	
	void Update() {
	}
	
	public override bool UnexploredOnly () {
		return true;
	}
	
	public override GroundRules.Kind Kind() {
		return GroundRules.Kind.Flag;
	}
}
