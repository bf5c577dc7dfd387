/*
 * The player's controller. SetTarget (called by the level every frame the field is held) stores the
 * point; the next Update paths there. The character counts as Traveling while a path is walked and
 * Idle otherwise; other states (aiming) hold it in place.
 */
using UnityEngine;

public class MouseController : PathingCharacterController {

	private Vector3 target;
	private bool newTarget;

	public void SetTarget(Vector3 point) {
		target = point;
		newTarget = true;
	}

	protected override bool NewTargetCondition() {
		return newTarget;
	}

	public override void GetNewTarget() {
		newTarget = false;
		SetPathTarget(target);
	}

	public override void Update() {
		if (character.characterState == Character.CharacterState.Traveling)
			character.characterState = Character.CharacterState.Idle;
		base.Update();
		if (character.characterState == Character.CharacterState.Idle && pathing)
			character.characterState = Character.CharacterState.Traveling;
	}
}
