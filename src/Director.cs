/*
 * Drives a level as the player moves along it. Initialize builds chunks from the level's segments.
 * Update turns the player's depth into progress, handles a chunk's first entry and spawns zombies
 * against a density target. Zombie pressure, the summed score of live zombies, decides whether a
 * spawn is due, and a randomized timer spaces spawns out; ZombieKilled pushes that timer back.
 */
using UnityEngine;

public class Director : MonoBehaviour {
	protected const float minZombieDelay = 0.5f;
	protected const float maxZombieDelay = 2f;
	protected float nextZombieSpawnTime;
	
	protected float mineDensity = 0.1f;
	protected float zombieDensity;
	protected float zombieDifficulty;
	protected float lastZombiePressure;
	protected float lastMinePressure;
	
	protected float levelStartTime;
	
	[System.NonSerialized]
	public float progressPct;
	
	/// <summary>
	/// Zombies owed from entered chunks. One is taken off per successful forced spawn.
	/// </summary>
	public int zombiesToForceSpawn;
	
	protected bool initialized = false;
	/// <summary>
	/// Cleared once the level runs out of segments, which ends generation for good.
	/// </summary>
	public bool generating = true;

	private PathChunk lastGeneratedChunk;
	
	public void Initialize() {
		// Without level settings nothing is set up and initialized stays false, so Update keeps
		// returning early.
		if(GameSettings.l == null)
			return;
		
		levelStartTime = Time.time;
		
		Statistics.Set(FloatStat.levelLength, GameSettings.l.LevelLength());
		Level.GetComboSystem().SetStartingDistance(GameSettings.l.LevelLength());
		
		GameSettings.l.Reset();
		
		// NeedNewChunk is true while there is no player yet, so at that point the loop runs until
		// NextSegment returns null.
		while(generating && NeedNewChunk())
		{
			LevelSegment seg = GameSettings.g.level.NextSegment();
			if(seg == null)
			{
				generating = false;
				Debug.Log("TOTAL MINES GENERATED: " + Statistics.LevelGet(IntStat.minesGenerated));
				break;
			}
			
			if(seg.length <= 0)
				Debug.LogWarning("Zero length segment! Instant zombie spawn?");
			
			lastGeneratedChunk = Level.LinearField().AddChunk(seg, true, GameSettings.l.baseDifficulty);
		}

		initialized = true;
	}
	
	protected virtual void Update() {
		if(!initialized)
			return;
		if(Level.Player() == null)
			return;
		if(lastGeneratedChunk == null)
			lastGeneratedChunk = Level.Field().GetNearestChunk(new Vector3(0f, 0f, -2f));
		
		float pos_z = Level.Player().transform.position.z;
		Level.GetComboSystem().DistanceRemainingProgress((int)(GameSettings.l.LevelLength() - pos_z));
		// The ratio is capped at 1 but not floored at 0. For a length of 1000 and z of 250 it is
		// 0.25, and the combo system is told 750 remain.
		progressPct = System.Math.Min(pos_z/GameSettings.l.LevelLength(), 1f);
		Level.GetComboSystem().PercentProgress(progressPct);
		Statistics.Max(FloatStat.distanceTraveled, pos_z);
		
		PathChunk nearestChunk = Level.Field().GetNearestChunk(Level.Player().transform.position);
		
		if(nearestChunk != null) {
			zombieDensity = Mathf.Min(nearestChunk.zombieDensity + GameSettings.l.baseZombieDensity, GameSettings.l.maxZombieDensity);
			// The spawn difficulty is the lowest of the headroom over current pressure, the
			// chunk's own difficulty and the global cap.
			zombieDifficulty = Mathf.Min(zombieDensity - lastZombiePressure, nearestChunk.zombieDifficulty, GameSettings.l.maxZombieDifficulty);
			
			// Applied on first entry only, so owed zombies, dialogue and the item award happen
			// once per chunk.
			if(!nearestChunk.hasBeenEntered) {
				nearestChunk.hasBeenEntered = true;
				zombiesToForceSpawn += nearestChunk.instantZombies;
				// Display the chunk's dialogue, if it has any
				if(nearestChunk.dialogue != null) {
					Level.DisplayDialogue(nearestChunk.dialogue);
				}
				
				if(nearestChunk.awardedItem != Inventory.Item.None) {
					Level.GetInventory().AdjustCount(nearestChunk.awardedItem, nearestChunk.awardedItemAmount);
				}
			}
		}
		
		CalculateZombiePressure();
		CalculateMinePressure();
		
		// Density spawns happen only while pressure is under 70 percent of density, for example
		// below 14 when density is 20.
		float burst = zombieDensity * 0.3f;

		// Forced spawns take priority, and density spawns wait until none are owed. A failed
		// forced spawn keeps the debt for the next frame.
		if(zombiesToForceSpawn > 0) {
			bool spawned = nearestChunk != null && Level.Field().SpawnZombie(Mathf.Min(nearestChunk.zombieDifficulty,
			                                    GameSettings.l.maxZombieDifficulty));
			if(spawned)
				zombiesToForceSpawn = Mathf.Max(zombiesToForceSpawn-1, 0);
		}
		else if(lastZombiePressure < zombieDensity - burst && Time.time > nextZombieSpawnTime) {
			Level.Field().SpawnZombie(zombieDifficulty);
		}
		
		// The timer is rearmed only after it has passed, to a random 0.5 to 2 seconds ahead.
		if(Time.time > nextZombieSpawnTime) {
			nextZombieSpawnTime = Time.time + Random.Range(minZombieDelay, maxZombieDelay);
		}
	}
	
	bool NeedNewChunk()
	{
		// True when nothing has been generated yet or there is no player. Otherwise it is true
		// while the player's x,z lies within 800 units of the last chunk's bounding rect on any
		// side.
		if(lastGeneratedChunk == null || Level.Player() == null)
			return true;
		var playerpos = new Vector2(Level.Player().transform.position.x, Level.Player().transform.position.z);
		int overlaprange = 800;
		var extendedbounds = new Rect(lastGeneratedChunk.boundingRect.x - overlaprange, lastGeneratedChunk.boundingRect.y - overlaprange,
			lastGeneratedChunk.boundingRect.width + overlaprange*2, lastGeneratedChunk.boundingRect.height + overlaprange*2);
		if(extendedbounds.Contains(playerpos))
			return true;
		return false;
	}
	
	public void ZombieKilled() {
		// Each kill delays the next spawn by a random 1 to 4 seconds.
		nextZombieSpawnTime += Random.Range(minZombieDelay, maxZombieDelay) * 2;
	}
	
	protected void CalculateZombiePressure() {
		if(Level.Player() == null)
			return;
		
		int count = 0;
		float af = 0;
		foreach(Zombie z in Level.AllZombies()) {
			count++;
			af += z.zombieScore;
		}
		
		// Count has weight zero, so pressure equals the summed zombieScore of all zombies.
		float countPressure = count * 0f;
		float afPressure = af * 1f;
		
		float totalPressure = countPressure + afPressure;
		lastZombiePressure = totalPressure;
	}
	
	private void CalculateMinePressure() {
		if(Level.Player() == null)
			return;
		PathChunk nearestChunk = Level.Field().GetNearestChunk(Level.Player().transform.position);
		
		float dist = 0;
		float density = 0;
		
		// Length-weighted mean mine ratio from the nearest chunk forward. Heights 100 and 300 with
		// ratios 0.2 and 0.1 give (20 + 30) / 400 = 0.125.
		while(nearestChunk != null) {
			dist += nearestChunk.boundingRect.height;
			density += nearestChunk.MineRatio() * nearestChunk.boundingRect.height;
			nearestChunk = Level.Field().GetForwardChunk(nearestChunk);
		}
		
		density /= dist;
		
		float totalPressure = density * 1f;
		lastMinePressure = totalPressure;
	}
}
