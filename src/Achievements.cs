/*
 * Grants achievements by reading play statistics and recording each id in a shared static
 * dictionary, so a guarded check skips ids already recorded. CheckLevelEndAchievements makes one
 * pass that mixes saved totals, per-level values and a walk over the level chain to count medals.
 * CheckDuringLevelAchievements is an endless coroutine that spreads its checks over successive
 * frames. Either may run first, so each creates the dictionary if it is missing. Unlock is the
 * only writer and records nothing in the demo version, so there every check passes its guard again
 * on each call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Achievements {
	//Just a simple log to keep track of which achievements have been unlocked, so that we don't unlock duplicates
	//There is a problem: if the same achievements are unlocked twice on the KongLink, their order of importance is switched
	//This prevents the higher-numbered achievement from unlocking, though, so don't repeatedly submit achievements to kong
	static Dictionary<int, int> unlocked;

	//Level-end achievements, checked at the end of every level
	public static void CheckLevelEndAchievements() {
		// Created lazily here and in the coroutine because either entry point may be the first to
		// touch it.
		if (unlocked == null)
			unlocked = new Dictionary<int, int>();
		
		if (!unlocked.ContainsKey(1030022) && //Honeymoon
		    Statistics.GetSavedStat(IntStat.levelCompleted, StatTarget.Global, StatMixType.Sum, 0) > 0)
			Unlock(1030022);
		
		// Passes only when every zombie killed this level died to a mine, or none died at all; for
		// example, 6 kills with 6 by mines gives 0.
		if (!unlocked.ContainsKey(1043282) && //Vigilante
		    Statistics.LevelGet(IntStat.levelCompleted) == 1 &&
		    (Statistics.LevelGet(IntStat.zombiesKilled) - Statistics.LevelGet(IntStat.zombiesKilledByMines)) == 0)
			Unlock(1043282);
		
		if (!unlocked.ContainsKey(1043292) && //Deathless
		    Statistics.LevelGet(IntStat.levelCompleted) == 1 && Statistics.LevelGet(IntStat.deaths) == 0)
			Unlock(1043292);
		
		// Needs every generated mine cleared with no wrong guesses, so 12 cleared of 12 generated
		// with one bad guess still fails.
		if (!unlocked.ContainsKey(1043302) && //So this is a hobby for you?
		    Statistics.LevelGet(IntStat.levelCompleted) == 1 &&
		    Statistics.LevelGet(IntStat.minesCleared) == Statistics.LevelGet(IntStat.minesGenerated) &&
		    Statistics.LevelGet(IntStat.minesIncorrectlyGuessed) == 0)
			Unlock(1043302);
		
		if (!unlocked.ContainsKey(1043322) && //The Natural
		    Statistics.LevelGet(IntStat.levelCompleted) == 1 &&
		    Statistics.LevelGet(IntStat.powerupsUsed) == 0)
			Unlock(1043322);
		
		// These checks read each named level's saved best completion, so they unlock once that
		// level has ever been completed, not only when it is the level just played.
		if (!unlocked.ContainsKey(1043342) && //Cathedral Clearer
		    Statistics.GetSavedStat(IntStat.levelCompleted, "SuburbsStore", StatTarget.Level, StatMixType.Max, 0) == 1)
			Unlock(1043342);
		
		if (!unlocked.ContainsKey(1043352) && //Bridge Builder
		    Statistics.GetSavedStat(IntStat.levelCompleted, "Bridge", StatTarget.Level, StatMixType.Max, 0) == 1)
			Unlock(1043352);
		
		if (!unlocked.ContainsKey(1043362) && //The Country Cop
		    Statistics.GetSavedStat(IntStat.levelCompleted, "Fields2", StatTarget.Level, StatMixType.Max, 0) == 1)
			Unlock(1043362);
		
		if (!unlocked.ContainsKey(1043372) && //Rumble in the Jungle
		    Statistics.GetSavedStat(IntStat.levelCompleted, "Mausoleum", StatTarget.Level, StatMixType.Max, 0) == 1)
			Unlock(1043372);
		
		if (!unlocked.ContainsKey(1043382) && //Paper Planes
		    Statistics.GetSavedStat(IntStat.levelCompleted, "Stream", StatTarget.Level, StatMixType.Max, 0) == 1)
			Unlock(1043382);
		
		if (!unlocked.ContainsKey(1043392) && //Home Clear Home
		    Statistics.GetSavedStat(IntStat.levelCompleted, "Cabin", StatTarget.Level, StatMixType.Max, 0) == 1)
			Unlock(1043392);

		// Medals are tallied over every level in the chain: gotAMedal counts single medals, up to
		// three per level, and gotASuperMedal counts levels that hold all three.
		int gotAMedal = 0;
		int gotASuperMedal = 0;
		int totalLevels = 0;
		//Now a complicated one: Let's loop through the levels
		string levelId = "SuburbsStart";
		// Walks the chain from the first level through each NEXT link until it is null, so
		// totalLevels ends as the chain length.
		while (levelId != null) {
			LevelSettings curLevel = GameSettings.g.GetLevel(levelId);
			totalLevels++;
			// A medal counts only when its saved best value equals exactly 3.
			bool gotDeathMedal = Statistics.GetSavedStat(IntStat.medalLevelDeaths, levelId, StatTarget.Level, StatMixType.Max, 0) == 3;
			bool gotMineMedal = Statistics.GetSavedStat(IntStat.medalLevelMines, levelId, StatTarget.Level, StatMixType.Max, 0) == 3;
			bool gotZombieMedal = Statistics.GetSavedStat(IntStat.medalLevelZombies, levelId, StatTarget.Level, StatMixType.Max, 0) == 3;

			if (gotDeathMedal)
				gotAMedal++;
			if (gotMineMedal)
				gotAMedal++;
			if (gotZombieMedal)
				gotAMedal++;

			if (gotDeathMedal && gotMineMedal && gotZombieMedal)
				gotASuperMedal++;

			levelId = curLevel.NEXT;
		}

		if (!unlocked.ContainsKey(1043572) && gotAMedal >= 1) //Trinkets and Treasures
			Unlock(1043572);
		if (!unlocked.ContainsKey(1043582) && gotASuperMedal >= 1) //Town Reclaimer
			Unlock(1043582);

		if (!unlocked.ContainsKey(1043592) && gotAMedal >= 40) //Completionist
			Unlock(1043592);
		if (!unlocked.ContainsKey(1043602) && gotASuperMedal >= 10) //Noble Exploits
			Unlock(1043602);
		// Requires a full set on every level: with a chain of 5 levels, 5 full sets unlock it and
		// 4 do not.
		if (!unlocked.ContainsKey(1043612) && gotASuperMedal == totalLevels) //All Hail the Blue-Eyed Kingsman!
			Unlock(1043612);
	}

	//Various achievements that need to be checked during the level - done in a coroutine
	public static IEnumerator CheckDuringLevelAchievements() {
		if (unlocked == null)
			unlocked = new Dictionary<int, int>();
		
		// Runs until the coroutine is stopped or its host object is destroyed, and each pass of
		// checks spans 15 frames because of the yields between groups.
		while(true) {
			if (!unlocked.ContainsKey(1043312) && Statistics.LevelGet(IntStat.zombiesKilled) >= 15) //Adrenaline Junkie
				Unlock(1043312);

			yield return null;
			// Counts how many of the four powerup kinds were used at least once this level, and
			// any three qualify.
			int uniquePowerups = 0;
			if (Statistics.LevelGet(IntStat.shotgunUsed) > 0)
				uniquePowerups++;
			if (Statistics.LevelGet(IntStat.revealerUsed) > 0)
				uniquePowerups++;
			if (Statistics.LevelGet(IntStat.bombUsed) > 0)
				uniquePowerups++;
			if (Statistics.LevelGet(IntStat.lureUsed) > 0)
				uniquePowerups++;
			if (!unlocked.ContainsKey(1043332) && uniquePowerups >= 3) //Smoke Clears Everything
				Unlock(1043332);

			yield return null;
			// Adds the level in progress to the saved global sum so thresholds can be crossed
			// mid-level; 95 saved plus 5 now gives 100, which unlocks both Zombie Hunter and
			// Zombie Slayer in the same pass.
			int currentZombieKills = 
				Statistics.GetSavedStat(IntStat.zombiesKilled, StatTarget.Global, StatMixType.Sum, 0) +
					Statistics.LevelGet(IntStat.zombiesKilled);
			if (!unlocked.ContainsKey(1043402) && currentZombieKills >= 10) //Zombie Hunter
				Unlock(1043402);
			if (!unlocked.ContainsKey(1043412) && currentZombieKills >= 100) //Zombie Slayer
				Unlock(1043412);
			if (!unlocked.ContainsKey(1043422) && currentZombieKills >= 400) //Zombie Destroyer
				Unlock(1043422);
			if (!unlocked.ContainsKey(1043432) && currentZombieKills >= 1000) //Too Many Zombies
				Unlock(1043432);

			yield return null;
			int currentMinesFlagged = 
					Statistics.GetSavedStat(IntStat.minesCleared, StatTarget.Global, StatMixType.Sum, 0) +
					Statistics.LevelGet(IntStat.minesCleared);
			if (!unlocked.ContainsKey(1043442) && currentMinesFlagged >= 10) //Spade Jockey
				Unlock(1043442);
			if (!unlocked.ContainsKey(1043452) && currentMinesFlagged >= 100) //Minesweeper
				Unlock(1043452);
			if (!unlocked.ContainsKey(1043462) && currentMinesFlagged >= 400) //Minesweepest
				Unlock(1043462);
			if (!unlocked.ContainsKey(1043472) && currentMinesFlagged >= 1000) //Oopsweeper
				Unlock(1043472);

			yield return null;
			if (!unlocked.ContainsKey(1043482) && //What Cost Glory?
			    Statistics.LevelGet(IntStat.mostZombiesKilledWithOneBomb) >= 4)
				Unlock(1043482);

			yield return null;
			if (!unlocked.ContainsKey(1043492) && //Shotgun Combo God
			    Statistics.LevelGet(IntStat.highestShotgunCombo) >= 5)
				Unlock(1043492);

			yield return null;
			if (!unlocked.ContainsKey(1043502) && //Living Bait
			    Statistics.LevelGet(IntStat.zombiesKilledWithLure) > 0)
				Unlock(1043502);

			yield return null;
			if (!unlocked.ContainsKey(1054582) && //Worms Wriggle Out!
			    Statistics.LevelGet(IntStat.mostZombiesKilledWithOneLure) >= 3)
				Unlock(1054582);

			yield return null;
			if (!unlocked.ContainsKey(1043512) && // Challenge your expectations 
			    Statistics.LevelGet(IntStat.mostMinesRevealedWithOneRevealer) >= 10)
				Unlock(1043512);

			yield return null;
			// Combines saved and current-level shotgun kills, as the kill and mine totals do.
			if (!unlocked.ContainsKey(1043522) && //Pump Action Hero
			    Statistics.GetSavedStat(IntStat.zombiesKilledWithShotgun, StatTarget.Global, StatMixType.Sum, 0) +
			    	Statistics.LevelGet(IntStat.zombiesKilledWithShotgun) >= 100)
				Unlock(1043522);

			yield return null;
			if (!unlocked.ContainsKey(1043532) && //What Shotgun?
			    Statistics.LevelGet(IntStat.shotgunCollected) > 0)
				Unlock(1043532);
			yield return null;
			if (!unlocked.ContainsKey(1043542) && //What Revealer?
			    Statistics.LevelGet(IntStat.revealerCollected) > 0)
				Unlock(1043542);
			yield return null;
			if (!unlocked.ContainsKey(1043552) && //What Lure?
			    Statistics.LevelGet(IntStat.lureCollected) > 0)
				Unlock(1043552);

			yield return null;
			// Treats revealing at least as many tiles as were generated this level as a full
			// clear.
			if (!unlocked.ContainsKey(1043562) && //Babies' First Clear
			    Statistics.LevelGet(IntStat.tilesRevealed) >= Statistics.LevelGet(IntStat.tilesGenerated))
				Unlock(1043562);

			yield return null;
			// Tweet counts are read from the global stat only, with 0 as the fallback.
			if (!unlocked.ContainsKey(1043622) && Statistics.GetGlobal(IntStat.tweetsSent, 0) >= 1)
				Unlock(1043622);

			yield return null;
			if (!unlocked.ContainsKey(1043632) && Statistics.GetGlobal(IntStat.tweetsSent, 0) >= 10)
				Unlock(1043632);
		}
	}

	//Actually UNLOCK the darned thing
	//To avoid duplicates, there's our Dictionary of previously obtained gains
	static void Unlock(int id) {
		//Achievements are only recorded outside the demo version
		if (!DemoMaster.DEMO_VERSION)
			unlocked[id] = 1;
	}
}
