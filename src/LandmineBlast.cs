/*
 * Short-lived blast. On each of its first six Updates it kills every zombie inside blastRadius and
 * counts them. It then records the one-bomb best and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class LandmineBlast : MonoBehaviour {
	public float blastRadius = 3f;
	
	private int ticks = 0;
	private int zombiesKilled = 0;
	
	void Update () {
		
		// Kills wait until the scan ends, so the level's zombie collection is not being iterated
		// while Kill runs.
		List<Zombie> zombiesToKill = new List<Zombie>();
		
		foreach (Zombie zombie in Level.AllZombies())
		{
			float distance = (zombie.transform.position - transform.position).sqrMagnitude;
			if (distance < blastRadius*blastRadius)
			{
				Statistics.Increment( IntStat.zombiesKilledWithBombs );
				zombiesKilled++;
				zombiesToKill.Add(zombie);
			}
		}
		
		foreach(Zombie zombie in zombiesToKill) {
			zombie.Kill(transform);
		}
		
		ticks++;
		// ticks reaches 6 on the sixth Update, which is the last one.
		if (ticks > 5)
		{
			Statistics.Max( IntStat.mostZombiesKilledWithOneBomb, zombiesKilled );
			GameObject.Destroy(this.gameObject);
		}
	}
}
