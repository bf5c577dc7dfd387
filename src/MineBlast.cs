/*
 * Mine explosion that runs for six Updates. Each one kills zombies within blastRadius, counting
 * mine and lure kills. A player in range is killed if they triggered the mine and damaged
 * otherwise. The last Update records the one-lure best and destroys the blast.
 */
using UnityEngine;
using System.Collections.Generic;

public class MineBlast : MonoBehaviour {
	
	public float blastRadius = 2f;
	
	private int ticks = 0;
	private int zombiesKilled = 0;
	/// <summary>
	/// Mine.Detonate sets both flags right after instantiating, before the first Update reads them.
	/// </summary>
	public bool wasFromLure = false;
	public bool wasTriggeredByPlayer = false;
	
	void Update () {
		
		// Kills wait until the scan ends, so the zombie collection is not iterated during Kill.
		List<Zombie> zombiesToKill = new List<Zombie>();
		
		foreach (Zombie zombie in Level.AllZombies())
		{
			float distance = (zombie.transform.position - transform.position).sqrMagnitude;
			if (distance < blastRadius*blastRadius)
			{
				Statistics.Increment( IntStat.zombiesKilledByMines );
				if( wasFromLure ) { Statistics.Increment( IntStat.zombiesKilledWithLure ); }
				zombiesKilled++;
				zombiesToKill.Add(zombie);
			}
		}
		
		foreach(Zombie zombie in zombiesToKill) {
			zombie.Kill(transform);
		}
		
		Player player = Level.Player();
		if( player != null ) {
			float distance = (player.transform.position - transform.position).sqrMagnitude;
			if( distance < blastRadius*blastRadius ) {
				if( wasTriggeredByPlayer ) {
					player.Kill(transform);
				} else {
					player.DealDamage(transform);
				}
			}
		}
		
		ticks++;
		if (ticks > 5)
		{
			if( wasFromLure ) {
				Statistics.Max( IntStat.mostZombiesKilledWithOneLure, zombiesKilled );
			}
			Destroy(this.gameObject);
		}
	}
}
