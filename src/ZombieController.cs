/*
 * The zombies' controller. GetNewTarget takes the level's tastiest target (the player, or the
 * newest lure); a new one is picked whenever the old one is gone, and when the level asks all
 * zombies to retarget. Each frame the path follows the target across the field. A target within
 * attackRange is attacked: Windup, Attack, then the player takes damage if still in reach (a lure
 * takes none), then Idle. The character counts as Traveling while it walks a path.
 */
using UnityEngine;
using System.Collections;

public class ZombieController : PathingCharacterController {

	public float attackRange = 1f;
	public float windupTime = 0.5f;
	public float attackTime = 0.3f;

	private GameObject target;

	protected override bool NewTargetCondition() {
		return target == null;
	}

	public override void GetNewTarget() {
		target = Level.TastiestTarget();
	}

	public override void Update() {
		if (character.characterState == Character.CharacterState.Traveling)
			character.characterState = Character.CharacterState.Idle;
		base.Update();
		if (target == null)
			return;

		SetPathTarget(target.transform.position);
		if (character.characterState != Character.CharacterState.Idle)
			return;
		if ((target.transform.position - transform.position).sqrMagnitude < attackRange * attackRange)
			StartCoroutine(Attack());
		else if (pathing)
			character.characterState = Character.CharacterState.Traveling;
	}

	IEnumerator Attack() {
		GameObject victim = target;
		character.SetAttackTarget(victim.transform);
		character.characterState = Character.CharacterState.Windup;
		yield return new WaitForSeconds(windupTime);
		character.characterState = Character.CharacterState.Attack;
		yield return new WaitForSeconds(attackTime);
		if (victim != null && (victim.transform.position - transform.position).sqrMagnitude < attackRange * attackRange) {
			Player player = victim.GetComponent<Player>();
			if (player != null)
				player.DealDamage(transform);
		}
		character.characterState = Character.CharacterState.Idle;
	}
}
