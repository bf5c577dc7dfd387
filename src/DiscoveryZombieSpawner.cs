/*
 * Zombie spawner whose waves start only once it is revealed.
 */
using UnityEngine;

public class DiscoveryZombieSpawner : ZombieSpawner {

	public override void Reveal () 
	{
		base.Reveal();
		ActivateSpawning();
	}
}
