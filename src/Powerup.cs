/*
 * Base for pickups. The model bobs about height 0.5, and a player who steps on it hears
 * pickupSound if one is set.
 */
using UnityEngine;

public abstract class Powerup : SurfaceComponent {
	
	public AudioClip pickupSound;
	
	public override void Start ()
	{
		base.Start ();
	}
	
	protected virtual void Update() {
		// Sine times 0.25 plus 0.5 keeps the model between 0.25 and 0.75 in local height.
		model.transform.localPosition = new Vector3(0, Mathf.Sin( Time.time * 1.9f ) * 0.25f + 0.5f, 0);
	}
	
	public override void StepOn(Character character, Plot parent) {
		if( character.GetComponent<Player>() != null && pickupSound != null ) {
			AudioSource.PlayClipAtPoint(pickupSound, transform.position);
		}
		base.StepOn(character, parent);
	}
}
