/*
 * A director for a fixed field: it wins the level once every generated mine is cleared. It also
 * scales zombie density by a difficulty that grows with elapsed time. It overrides Update
 * entirely, with no progress, dialogue or mine-pressure handling, and relies on the inherited
 * timer and pressure fields and on Initialize having run.
 */
using UnityEngine;

public class ClassicDirector : Director {
	
	protected override void Update () {
		if(!initialized)
			return;
		if(Level.Player() == null)
			return;
		
		// If no mines were generated, 0 >= 0 holds and the level is won on the first frame.
		if(Statistics.LevelGet(IntStat.minesCleared) >= Statistics.LevelGet(IntStat.minesGenerated)) {
			Level.Win();
		}
		
		float timeSinceStart = Time.time - levelStartTime;
		// Difficulty grows linearly with time. With a base of 1 and 0.01 per second, it is 2 after
		// 100 seconds, doubling the chunk's density before the cap is applied.
		float difficulty = GameSettings.l.baseDifficulty + GameSettings.l.difficultyPerTime * timeSinceStart;
		
		PathChunk nearestChunk = Level.Field().GetNearestChunk(Level.Player().transform.position);
		
		if(nearestChunk != null) {
			zombieDensity = Mathf.Min((nearestChunk.zombieDensity + GameSettings.l.baseZombieDensity) * difficulty, GameSettings.l.maxZombieDensity);
			// Spawn headroom is density minus current pressure, capped by the maximum difficulty.
			zombieDifficulty = Mathf.Min(zombieDensity - lastZombiePressure, GameSettings.l.maxZombieDifficulty);
		
			if(!nearestChunk.hasBeenEntered) {
				zombiesToForceSpawn += nearestChunk.instantZombies;
				nearestChunk.hasBeenEntered = true;
			}
		}
		
		CalculateZombiePressure();
		
		float burst = zombieDensity * 0.3f;
		
		// The pressure spawn below is not in an else, so a forced spawn and a pressure spawn can
		// both happen in one frame.
		if(zombiesToForceSpawn > 0) {
			bool spawned = nearestChunk != null &&
				Level.Field().SpawnZombie(Mathf.Min(nearestChunk.zombieDifficulty, GameSettings.l.maxZombieDifficulty));
			if(spawned)
				zombiesToForceSpawn = Mathf.Max(zombiesToForceSpawn-1, 0);
		}
		// Spawns only while pressure is below 70 percent of density, for example under 7 when
		// density is 10.
		if(lastZombiePressure < zombieDensity - burst && Time.time > nextZombieSpawnTime) {
			Debug.Log ("Trying to spawn zombie");
			Level.Field().SpawnZombie(zombieDifficulty);
		}
		
		if(Time.time > nextZombieSpawnTime) {
			nextZombieSpawnTime = Time.time + Random.Range(minZombieDelay, maxZombieDelay);
		}
	}
	
	private void OnGUI() {
		if(!Level.DEBUGGUI)
			return;
		
		if(Level.Player() != null)
			GUI.Box(new Rect(Screen.width-100, (Screen.height*0.5f)-80, 100, 20), "prog: " + (int)(Level.Player().transform.position.z) + "/" + GameSettings.g.level.LevelLength());
		GUI.Box(new Rect(Screen.width-100, (Screen.height*0.5f)-40, 100, 20), "mD: " + mineDensity);
		GUI.Box(new Rect(Screen.width-100, (Screen.height*0.5f)-20, 100, 20), "zD: " + zombieDensity);
		GUI.Box(new Rect(Screen.width-100, (Screen.height*0.5f)+0, 100, 20), "zDiff: " + zombieDifficulty);
		GUI.Box(new Rect(Screen.width-100, (Screen.height*0.5f)+20, 100, 20), "mP: " + lastMinePressure);
		GUI.Box(new Rect(Screen.width-100, (Screen.height*0.5f)+40, 100, 20), "zP: " + lastZombiePressure);
		GUI.Box(new Rect(Screen.width-100, (Screen.height*0.5f)+100, 100, 20), "Zt: " + ((nextZombieSpawnTime-Time.time < 0)?0:(nextZombieSpawnTime-Time.time)));
		GUI.Box(new Rect(Screen.width-100, (Screen.height*0.5f)+120, 100, 20), "fZ: " + zombiesToForceSpawn);
	}
}
