using UnityEngine;
using System.Collections.Generic;

public abstract class ZombieSpawner : GroundComponent {
	
	public float firstZombieWaveDelay;
	public float subsequentZombieWaveDelay;
	
	public int[] waveSizes; //The size of each wave
	
	public float spawnDelay = 0f; //The time between zombie spawns
	
	private float countdown = 0; //The time left until the next wave begins
	
	private int currentWave = 0;
	private int waveRemaining = 0;
	
	//Certain conditions must be met before the spawner will actually start spawning.  If it's activated
	//by a spawn trigger, or if the player triggers it with a lure or whatever, then spawning will
	//become activated.  That doesn't mean that it's started spawning, it means that Update will
	//now start spawning once the countdown is over.
	private bool activated;
	
	private bool spawning = false;
	
	private bool initialized = false;
	
	protected float maxDifficulty = 10f;
	
	public override void Start ()
	{
		base.Start();
		
		countdown = firstZombieWaveDelay;
		currentWave = 0;
		waveRemaining = 0;
		
		initialized = true;
	}
	
	void Update() {
		if( ! activated ) {
			return;
		}
		
		countdown -= Time.deltaTime;
		
		//If we're not currently spawning, then check to see if it's time to start a new spawn
		if( ! spawning ) {
			if( countdown < 0 ) {
				spawning = true;
				
				//Cap the wave size list at its size
				int waveSizeIndex = Mathf.Min( currentWave, (waveSizes.Length-1) );
				waveRemaining = waveSizes[waveSizeIndex];
				
				countdown = spawnDelay;
			}
		} else { //We ARE spawning
			
			if( countdown < 0 ) {
				SpawnZombie();
				waveRemaining--;
				countdown = spawnDelay;
			}
			
			//If we've finished this wave
			if( waveRemaining == 0 ) {
				spawning = false;
				countdown = subsequentZombieWaveDelay;
				currentWave++;
				
				//If we've finished spawning our last wave
				if( currentWave >= waveSizes.Length ) {
					//No more spawning for me
					activated = false;
				}
			}
		}
	}
	
	//Start spawning at the next available opportunity
	protected void ActivateSpawning() {
		activated = true;
	}
	
	
	protected void SpawnZombie() {
		
		if( !initialized ) { return; }
		
		List<Zombie> zombiePool = new List<Zombie>();
		
		foreach(Zombie zombie in Level.GetLevelElements().zombies) {
			if( zombie.difficultyMultiplier < maxDifficulty ) {
				zombiePool.Add( zombie );
			}
		}
		
		if( zombiePool.Count == 0 ) {
			return;
		}
		
		int index = Random.Range(0,zombiePool.Count);
		Zombie selectedZombie = zombiePool[index];
		
		Instantiate(selectedZombie, this.transform.position, Quaternion.identity);
		Level.Field().NearestPlot(this.transform.position).SpawnHole();
		Statistics.Increment( IntStat.zombiesSpawned );
	}
	
	void OnDrawGizmos() {
        Gizmos.DrawWireCube(transform.position, Vector3.one);
    }
}
