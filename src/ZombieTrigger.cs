/*
 * Ground piece that asks the field to spawn rear zombies, but only on its first reveal.
 */
using UnityEngine;

public class ZombieTrigger : GroundComponent {
	
	private bool triggered = false;
	
	public override void Reveal() {
		
		base.Reveal ();
		
		if( ! triggered ) {
			Level.Field().SpawnRearZombies(this);
		}
		
		triggered = true;
	}
}
