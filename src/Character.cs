/*
 * Base for moving game characters. Start sets the default facing, remembers the position and plays
 * a spawn sound. Each Update picks one of four facings from the movement since the last frame
 * while traveling, or from the attack target while winding up or attacking, then records the
 * position for the next frame. Kill leaves blood pointed away from the killer, spawns giblets,
 * plays the death sound and destroys the object.
 */
using UnityEngine;

public abstract class Character : ModelBehavior {
	public enum Direction {
		NW,
		NE,
		SW,
		SE
	}

	[System.NonSerialized]
	public Direction facing; //Which of the four directions are we currently facing?

	public enum CharacterState {
		Traveling,
		Windup,
		Attack,
		Spawning,
		Idle,
		TakeDamage
	}

	public AudioClip spawnSound;
	public AudioClip deathSound;

	[System.NonSerialized]
	public CharacterState characterState;

	public GameObject gibletsPrefab;

	Vector3 attackTarget; //Where we should point when we are attacking or preparing to attack

	protected Vector3 lastPosition; //The position last frame

	string bloodSplatter = "bloodOnGround_pma"; //what to spawn when killed

	protected CharacterControllerBase controller;

	public virtual void Kill(Transform killerLocation) {
		//Drop blood
		PlotEffect pe = Level.Field().NearestPlot(transform.position).AddEffect<PlotEffect>(bloodSplatter);
		// Blood points away from the killer, and a zero vector is replaced by random ones until
		// one is nonzero, since a zero vector gives no direction to rotate or offset by.
		Vector3 dir = transform.position - killerLocation.position;
		while (dir.sqrMagnitude == 0)
			dir = Random.insideUnitSphere;
		dir = dir.normalized * 1.5f;
		// Atan2(x, z) is the yaw measured from +z; a killer straight behind on -z gives dir (0, 0,
		// 1.5), rotation 0, and blood 1.5 units ahead in z.
		float rotation = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
		pe.rotation = Quaternion.Euler(0, rotation, 0);
		pe.position = new Vector3(dir.x, 0.02f, dir.z) + transform.position;
		pe.Init();

		//Drop giblets
		Instantiate(gibletsPrefab, transform.position, Quaternion.identity);

		//Make an audio - can't be a shared source because eventual implementation may have several deathSounds for different killings
		if (deathSound != null)
			AudioSource.PlayClipAtPoint(deathSound, transform.position);

		Destroy(gameObject);
	}

	public override void Start() {
		base.Start();
		facing = Direction.SW;
		// Copies the starting position, so the first Traveling frame measures movement from the
		// spawn point.
		lastPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z); //Record our starting position
		controller = GetComponent<CharacterControllerBase>();

		if (spawnSound != null) {
			audio.clip = spawnSound;
			audio.Play();
		}
	}

	public virtual void Update() {
		Vector3 dir;
		if (characterState == CharacterState.Traveling) {
			//Update our facing by finding the direction we need to move to get to our target
			dir = transform.position - lastPosition;
			// A character that did not move this frame keeps its previous facing.
			if (dir.sqrMagnitude > 0) {
				// Movement mostly along z (|z/x| above 0.95, or x zero) picks NE or SW by the sign
				// of z, and otherwise the sign of x picks NW or SE; dir (1, 0, 1) gives NE and
				// (-1, 0, 0.5) gives NW.
				if (dir.x == 0 || Mathf.Abs(dir.z / dir.x) > 0.95f) { //Ignore really tiny movements
					if (dir.z > 0)
						facing = Direction.NE;
					else
						facing = Direction.SW;
				} else if (dir.x < 0) {
					facing = Direction.NW;
				} else {
					facing = Direction.SE;
				}
				Debug.DrawLine(transform.position, transform.position + dir.normalized * 0.6f, new Color(0, 1, 0, 1));
			}
		} //We could also have a case for every other state, but they're all the same
		if (characterState == CharacterState.Windup || characterState == CharacterState.Attack) {
			//Update our facing by finding the direction we need to move to get to our target
			dir = attackTarget - transform.position;
			if (dir.sqrMagnitude > 0) {
				if (dir.x == 0 || Mathf.Abs(dir.z / dir.x) > 0.95f) { //Ignore really tiny movements
					if (dir.z > 0)
						facing = Direction.NE;
					else
						facing = Direction.SW;
				} else if (dir.x < 0) {
					facing = Direction.NW;
				} else {
					facing = Direction.SE;
				}
				Debug.DrawLine(transform.position, transform.position + dir.normalized * 0.6f, new Color(1, 0, 0, 1));
			}
		}

		//Show our direction
		if (facing == Direction.NE)
			Debug.DrawLine(transform.position, transform.position + new Vector3(0, 0, 0.5f), new Color(0, 0, 1, 1));
		else if (facing == Direction.NW)
			Debug.DrawLine(transform.position, transform.position + new Vector3(-0.5f, 0, 0), new Color(0, 0, 1, 1));
		else if (facing == Direction.SE)
			Debug.DrawLine(transform.position, transform.position + new Vector3(0.5f, 0, 0), new Color(0, 0, 1, 1));
		else if (facing == Direction.SW)
			Debug.DrawLine(transform.position, transform.position + new Vector3(0, 0, -0.5f), new Color(0, 0, 1, 1));

		//And record our positions
		lastPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
	}

	public void SetAttackTarget(Transform target) {
		SetAttackTarget(target.position);
	}

	public virtual void SetAttackTarget(Vector3 target) {
		attackTarget = target;
	}
}
