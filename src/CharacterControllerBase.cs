/*
 * Base for character controllers: Start caches the sibling Character, and subclasses implement
 * GetNewTarget and set the pathing flag that IsPathing reports.
 */
using UnityEngine;

[RequireComponent(typeof(GroundRules))]
public abstract class CharacterControllerBase : MonoBehaviour {

	protected bool pathing;
	protected Character character;

	public virtual void Start() {
		character = GetComponent<Character>();
	}

	public abstract void GetNewTarget();

	public bool IsPathing() {
		return pathing;
	}

}
