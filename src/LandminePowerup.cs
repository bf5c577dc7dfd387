/*
 * A landmine pickup: the player stepping on it gets amount of Inventory.Item.Landmine and clears the plot.
 */
using UnityEngine;

public class LandminePowerup : Powerup {

	public int amount = 1;

	public override void StepOn(Character character, Plot parent) {
		if (character.GetComponent<Player>() != null) {
			Level.GetInventory().AdjustCount(Inventory.Item.Landmine, amount);
			parent.SetSurfaceComponent(null);
		}
		base.StepOn(character, parent);
	}
}
