/*
 * Health pack that adds itself to the level's count on Start. A player stepping on it gains one
 * health item, clears the plot's surface and removes it from the count.
 */
using UnityEngine;

public class HealthpackPowerup : Powerup {
	
	public override void Start ()
	{
		base.Start ();
		
		Level.AddHealthPack();
	}
	
	public override void StepOn(Character character, Plot parent) {
		
		if( character.GetComponent<Player>() != null ) {
			Level.GetInventory().AdjustCount(Inventory.Item.Health, 1);
			
			parent.SetSurfaceComponent(null);
			
			Level.RemoveHealthPack();
		}
		base.StepOn(character, parent);
	}
}
