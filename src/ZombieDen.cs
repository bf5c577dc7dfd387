/*
 * Spawner run from outside rather than by waves. Awake zeroes the inherited wave settings and
 * Start adds it to the level's den list. SpawnScore rates the den, and Activate spawns one zombie
 * under a difficulty cap and starts a 4 s cooldown.
 */
using UnityEngine;

public class ZombieDen : ZombieSpawner {
	private float nextZombieSpawnTime = 0.0f;
	
	private float minSpawnDelay = 4f;
	private float MAXLEADING = 4f;
	private float MINDISTANCESQ = 4f;
	
	public override void Awake ()
	{
		base.Awake();
		
		firstZombieWaveDelay = 0;
		subsequentZombieWaveDelay = 0;
		waveSizes = new int[]{1};
		spawnDelay = 0;
	}
	
	public override void Start()
	{	
		base.Start();
		Level.AllZombieDens().Add(this);
	}
	
	public float SpawnScore() {
		
		// -1 means not eligible: still cooling down, more than 4 units ahead of the player in z,
		// or closer than 2 units (squared 4). Otherwise closer dens score higher; a squared
		// distance of 16 gives 0.0625.
		if( Time.time < nextZombieSpawnTime ) { return -1f; }
		if( transform.position.z > Level.Player().transform.position.z + MAXLEADING ) { return -1f; }
		float distance = (this.transform.position - Level.Player().transform.position).sqrMagnitude;
		if( distance < MINDISTANCESQ ) { return -1f; }
	
		return 1f/distance;
	}
	
	public void Activate(float maxDifficulty) {
		
		nextZombieSpawnTime = Time.time + minSpawnDelay;
		this.maxDifficulty = maxDifficulty;
		SpawnZombie();
	}
}
