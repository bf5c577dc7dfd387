/*
 * A zombie. Start joins the level's zombie list and climbs out of its hole (Spawning for spawnTime,
 * then Idle); OnDestroy leaves the list. Kill counts the kill, pays the combo for the death the
 * killer implies (the player's shotgun, a landmine blast, a mine blast, one set off under a lure,
 * or an invincible player's touch) and tells the director. difficultyMultiplier limits which dens
 * may spawn it and scales its reward; zombieScore is its share of the zombie pressure.
 */
using UnityEngine;
using System.Collections;

public class Zombie : Character {

	public float difficultyMultiplier = 1f;
	public float zombieScore = 1f;
	public float spawnTime = 1f;

	private bool killed;

	public override void Start() {
		base.Start();
		Level.AllZombies().Add(this);
		StartCoroutine(ClimbOut());
	}

	IEnumerator ClimbOut() {
		characterState = CharacterState.Spawning;
		yield return new WaitForSeconds(spawnTime);
		characterState = CharacterState.Idle;
	}

	public override void Kill(Transform killerLocation) {
		// Blasts may reach a zombie again before it is destroyed at the end of the frame.
		if (killed)
			return;
		killed = true;

		ComboSystem.ZombDeathType deathType = ComboSystem.ZombDeathType.Unknown;
		MineBlast mineBlast = killerLocation.GetComponent<MineBlast>();
		if (killerLocation.GetComponent<Player>() != null)
			deathType = ComboSystem.ZombDeathType.Shotgun;
		else if (killerLocation.GetComponent<LandmineBlast>() != null)
			deathType = ComboSystem.ZombDeathType.Bomb;
		else if (mineBlast != null)
			deathType = mineBlast.wasFromLure ? ComboSystem.ZombDeathType.Lure : ComboSystem.ZombDeathType.Mine;
		else if (killerLocation.GetComponent<Invincible>() != null)
			deathType = ComboSystem.ZombDeathType.Suicide;

		Statistics.Increment(IntStat.zombiesKilled);
		Level.GetComboSystem().ZombieKill(transform.position, deathType, difficultyMultiplier, Level.Field().NearestPlot(transform.position));
		Level.Director().ZombieKilled();
		base.Kill(killerLocation);
	}

	// Leaving the list here rather than in Kill keeps loops over AllZombies that kill valid.
	void OnDestroy() {
		Level.AllZombies().Remove(this);
	}
}
