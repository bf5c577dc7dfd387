/*
 * Drives a character's sprite-sheet animation from the Character component on its parent. Start
 * registers every inspector AnimationDefinition with the base sheet, keyed by the integer value of
 * its Anim, and looks up the parent's components. Each LateUpdate then turns the character's state
 * and facing into one Anim and plays it before the base update runs. Start must run before the
 * first LateUpdate, because LateUpdate reads the parent's Character.
 */
using System;
using UnityEngine;

public class CharacterAnimatedSpriteSheet : AnimatedSpriteSheet {
	
	[HideInInspector]
	public AnimationDefinition[] animDefs;
	
	[Serializable]
	public class AnimationDefinition {
		public Anim anim;
		public int startFrame;
		public int endFrame;
		public float frameRate;
		public bool flipped;
		public AnimType type;
	}
	
	public enum Anim {
		Run_NW,
		Run_NE,
		Run_SW,
		Run_SE,
		Idle_NW,
		Idle_NE,
		Idle_SW,
		Idle_SE,
		Windup_NW,
		Windup_NE,
		Windup_SW,
		Windup_SE,
		Attack_NW,
		Attack_NE,
		Attack_SW,
		Attack_SE,
		Spawn,
		TakeDamage
	}

	private Anim lastAnimation;
	private Character character;
	private CharacterControllerBase controller;
	
	protected override void Start() {
		base.Start();
		foreach (AnimationDefinition def in animDefs) {
			DefineAnimation((int)def.anim, def.startFrame, def.endFrame, def.frameRate, def.flipped, def.type);
		}
		character = transform.parent.gameObject.GetComponent<Character>();
		controller = transform.parent.gameObject.GetComponent<CharacterControllerBase>();
	}
	
	public override void LateUpdate () {
		// States are checked in a fixed priority: Spawning, TakeDamage, Attack, Windup, Idle, and
		// any other state falls through to the run animations. When facing is none of the four
		// diagonals, lastAnimation keeps the previous frame's value, so the old animation carries
		// on.
		if (character.characterState == Character.CharacterState.Spawning) {
			lastAnimation = Anim.Spawn;
		}
		else if (character.characterState == Character.CharacterState.TakeDamage) {
			lastAnimation = Anim.TakeDamage;
		}
		else if (character.characterState == Character.CharacterState.Attack) {
			if (character.facing == Character.Direction.NE) {
				lastAnimation = Anim.Attack_NE;
			}
			else if (character.facing == Character.Direction.NW) {
				lastAnimation = Anim.Attack_NW;
			}
			else if (character.facing == Character.Direction.SE) {
				lastAnimation = Anim.Attack_SE;
			}
			else if (character.facing == Character.Direction.SW) {
				lastAnimation = Anim.Attack_SW;
			}
		}
		else if (character.characterState == Character.CharacterState.Windup) {
			if (character.facing == Character.Direction.NE) {
				lastAnimation = Anim.Windup_NE;
			}
			else if (character.facing == Character.Direction.NW) {
				lastAnimation = Anim.Windup_NW;
			}
			else if (character.facing == Character.Direction.SE) {
				lastAnimation = Anim.Windup_SE;
			}
			else if (character.facing == Character.Direction.SW) {
				lastAnimation = Anim.Windup_SW;
			}
		}
		else if (character.characterState == Character.CharacterState.Idle) {
			if (character.facing == Character.Direction.NE) {
				lastAnimation = Anim.Idle_NE;
			}
			else if (character.facing == Character.Direction.NW) {
				lastAnimation = Anim.Idle_NW;
			}
			else if (character.facing == Character.Direction.SE) {
				lastAnimation = Anim.Idle_SE;
			}
			else if (character.facing == Character.Direction.SW) {
				lastAnimation = Anim.Idle_SW;
			}
		}  
		else {
			// Running:
			if (character.facing == Character.Direction.NE) {
				lastAnimation = Anim.Run_NE;
			}
			else if (character.facing == Character.Direction.NW) {
				lastAnimation = Anim.Run_NW;
			}
			else if (character.facing == Character.Direction.SE) {
				lastAnimation = Anim.Run_SE;
			}
			else if (character.facing == Character.Direction.SW) {
				lastAnimation = Anim.Run_SW;
			}
		}
		
		// The animation is chosen before base.LateUpdate, so the base update runs with this
		// frame's choice.
		PlayAnimation ((int)lastAnimation);
		base.LateUpdate();
	}
}
