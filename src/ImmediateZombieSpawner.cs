/*
 * Zombie spawner whose waves are armed as soon as it starts.
 */
using UnityEngine;

public class ImmediateZombieSpawner : ZombieSpawner {

	public override void Start ()
	{
		base.Start();
		
		ActivateSpawning();
	}
}
