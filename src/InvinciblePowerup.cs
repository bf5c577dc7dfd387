/*
 * Gives a stepping player one Invincible item and clears the plot. Bobbing and sound come from
 * Powerup.
 */
using UnityEngine;

public class InvinciblePowerup : Powerup {
	
	public override void Start ()
	{
		base.Start();
	}
	
	protected override void Update() {
		base.Update();
	}
	
	public override void StepOn(Character character, Plot parent) {
		if( character.GetComponent<Player>() != null ) {
			Level.GetInventory().AdjustCount(Inventory.Item.Invincible, 1);
			
			parent.SetSurfaceComponent(null);
		}
		base.StepOn(character, parent);
	}
}
