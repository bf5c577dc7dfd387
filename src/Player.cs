/*
 * The character the player steers. Start registers it with the level and steps on the plot it
 * spawned on, revealing around it. DealDamage takes one health from the inventory and kills at
 * none left; Kill counts the death and tells the level. While invincible (for hitRecoveryTime
 * after a spawn or a hit, or in god mode until toggled off) neither hurts.
 * Remove takes the player off the field without dying, when the victory girl takes its place.
 * SetAttackTarget makes it aim (Windup) and ClearAttackTarget lets it walk on.
 */
using UnityEngine;

public class Player : Character {
	public enum InvincibilityType {
		HitRecovery,
		GodMode
	}

	public float hitRecoveryTime = 2f;

	private float invincibleUntil;
	private bool godMode;

	public override void Start() {
		base.Start();
		characterState = CharacterState.Idle;
		Level.SetPlayer(this);
		Level.Field().StepOnNearestPlot(this, true);
	}

	bool IsInvincible() {
		return godMode || Time.time < invincibleUntil;
	}

	public void MakeInvincible(InvincibilityType type) {
		if (type == InvincibilityType.GodMode)
			godMode = true;
		else
			invincibleUntil = Time.time + hitRecoveryTime;
	}

	public void ToggleGodMode() {
		godMode = !godMode;
	}

	public void DealDamage(Transform attacker) {
		if (IsInvincible())
			return;
		Statistics.Increment(IntStat.hits);
		Inventory inventory = Level.GetInventory();
		inventory.AdjustCount(Inventory.Item.Health, -1);
		if (inventory.counts[Inventory.Item.Health] == 0)
			Kill(attacker);
		else
			MakeInvincible(InvincibilityType.HitRecovery);
	}

	public override void Kill(Transform killerLocation) {
		if (IsInvincible())
			return;
		Statistics.Increment(IntStat.deaths);
		Level.PlayerDied();
		Level.RemoveZombieTarget(gameObject);
		base.Kill(killerLocation);
	}

	public void Remove() {
		Level.RemoveZombieTarget(gameObject);
		Destroy(gameObject);
	}

	public override void SetAttackTarget(Vector3 target) {
		base.SetAttackTarget(target);
		if (characterState == CharacterState.Idle || characterState == CharacterState.Traveling)
			characterState = CharacterState.Windup;
	}

	public void ClearAttackTarget() {
		if (characterState == CharacterState.Windup)
			characterState = CharacterState.Idle;
	}
}
