/*
 * A radar (revealer) pickup: the player stepping on it gets amount of Inventory.Item.Revealer and clears the plot.
 */
using UnityEngine;

public class RevealerPowerup : Powerup {

	public int amount = 1;

	public override void StepOn(Character character, Plot parent) {
		if (character.GetComponent<Player>() != null) {
			Level.GetInventory().AdjustCount(Inventory.Item.Revealer, amount);
			parent.SetSurfaceComponent(null);
		}
		base.StepOn(character, parent);
	}
}
