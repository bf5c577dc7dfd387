/*
 * Collects gameplay statistics for one level at a time and persists selected values through
 * Unity's PlayerPrefs. Each Statistics instance maps the IntStat and FloatStat values it registers
 * to named StatInt/StatFloat objects seeded with defaults, and some of these carry target and
 * mix-type registrations. BeginLevel replaces the static Level instance, the static mutators (Set,
 * Increment, Add, Average, Max, Min) read and write that instance, and EndLevel derives stars,
 * per-level records and a bucketed clear percentage before calling FinalSubmit on every stat and
 * flushing the Playtomic log. The Global helpers skip the instance and work on PlayerPrefs
 * directly, using keys that GetLocalKey builds from the current profile, the target and the mix
 * type. A level is expected to run BeginLevel, then the mutators, then EndLevel once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class Statistics {
	/// <summary>
	/// Set to true only as the last step of EndLevel, and BeginLevel checks it on the outgoing
	/// instance. It stays false if EndLevel was never called or threw before finishing, and the
	/// next BeginLevel then logs an error.
	/// </summary>
	private bool accounted;
	/// <summary>
	/// Holds one entry per IntStat registered in the constructor. Every static accessor indexes
	/// this dictionary directly, so a stat that was never added there throws KeyNotFoundException
	/// on first use instead of reading as a default.
	/// </summary>
	private Dictionary<IntStat, StatInt> intStats;
	/// <summary>
	/// Float counterpart of intStats. EndLevel calls FinalSubmit on every value in both
	/// dictionaries.
	/// </summary>
	private Dictionary<FloatStat, StatFloat> floatStats;
	/// <summary>
	/// BeginLevel replaces this whole instance. LevelGet and every level mutator dereference it, so
	/// calling them before the first BeginLevel throws NullReferenceException.
	/// </summary>
	public static Statistics Level;          // stats for current level being played
	public static Statistics Global;
	
	/// <summary>
	/// Each stat's name comes from Enum.GetName, so it is the enum identifier itself, and
	/// GetLocalKey builds saved keys from these names; renaming an enum member moves where its
	/// value is stored. Add and AddFinal return a StatInt, and that return value is what gets
	/// stored, which is why several target/mix registrations can chain onto one stat.
	/// </summary>
	public Statistics(){
		intStats = new Dictionary<IntStat, StatInt>();
		floatStats = new Dictionary<FloatStat, StatFloat>();

		// initialize all stats to a default value
		intStats[IntStat.ticks] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.ticks), 0);

		// tutorials
		intStats[IntStat.bombTutorialCompleted] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.bombTutorialCompleted), 0).Add(StatTarget.Global, StatMixType.Set, true);
		intStats[IntStat.exploreTutorialCompleted] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.exploreTutorialCompleted), 0).Add(StatTarget.Global, StatMixType.Set, true);
		intStats[IntStat.flagTutorialCompleted] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.flagTutorialCompleted), 0).Add(StatTarget.Global, StatMixType.Set, true);
		intStats[IntStat.lureTutorialCompleted] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.lureTutorialCompleted), 0).Add(StatTarget.Global, StatMixType.Set, true);
		intStats[IntStat.revealerTutorialCompleted] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.revealerTutorialCompleted), 0).Add(StatTarget.Global, StatMixType.Set, true);
		intStats[IntStat.shotgunTutorialCompleted] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.shotgunTutorialCompleted), 0).Add(StatTarget.Global, StatMixType.Set, true);

		// zombie stats
		intStats[IntStat.zombiesSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.zombiesSpawned), 0);
		intStats[IntStat.rabbitsSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.rabbitsSpawned), 0);
		intStats[IntStat.foxesSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.foxesSpawned), 0);
		intStats[IntStat.wolvesSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.wolvesSpawned), 0);
		intStats[IntStat.snailsSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.snailsSpawned), 0);
		intStats[IntStat.bearsSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.bearsSpawned), 0);
		intStats[IntStat.mushroomsSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.mushroomsSpawned), 0);
		intStats[IntStat.treesSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.treesSpawned), 0);

		// Two chained AddFinal calls register two target/mix pairs on the same stat: a per-level
		// Max and a Global Sum.
		intStats[IntStat.zombiesKilled] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.zombiesKilled), 0)
			.AddFinal(StatTarget.Level, StatMixType.Max, true)
			.AddFinal(StatTarget.Global, StatMixType.Sum, true);
		intStats[IntStat.zombiesKilledInARow] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.zombiesKilledInARow), 0);
		intStats[IntStat.rabbitsKilled] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.rabbitsKilled), 0);
		intStats[IntStat.foxesKilled] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.foxesKilled), 0);
		intStats[IntStat.wolvesKilled] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.wolvesKilled), 0);
		intStats[IntStat.snailsKilled] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.snailsKilled), 0);
		intStats[IntStat.bearsKilled] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.bearsKilled), 0);
		intStats[IntStat.mushroomsKilled] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.mushroomsKilled), 0);
		intStats[IntStat.treesKilled] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.treesKilled), 0);
		intStats[IntStat.zombiesKilledByMines] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.zombiesKilledByMines), 0);

		// Stats tracked with Min start very high (this one, minHitPoints and minimumFramerate), so
		// the first Min call always replaces the default. The -1 defaults on the average stats
		// disappear on the first Average call made with count 0, because -1 × 0 contributes
		// nothing to the mean.
		floatStats[FloatStat.minClosestZombieRange] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.minClosestZombieRange), 100000000);
		floatStats[FloatStat.averageClosestZombieRange] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.averageClosestZombieRange), -1);

		// mine stats
		intStats[IntStat.minesGenerated] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.minesGenerated), 0)
			.AddFinal(StatTarget.Level, StatMixType.Set, true);
		intStats[IntStat.minesFlagged] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.minesFlagged), 0);
		intStats[IntStat.minesDetonated] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.minesDetonated), 0);
		intStats[IntStat.minesRevealed] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.minesRevealed), 0);
		intStats[IntStat.minesCleared] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.minesCleared), 0)
			.AddFinal(StatTarget.Level, StatMixType.Max, true)
			.AddFinal(StatTarget.Global, StatMixType.Sum, true);
		intStats[IntStat.minesIncorrectlyGuessed] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.minesIncorrectlyGuessed), 0)
			.AddFinal(StatTarget.Level, StatMixType.Min, true);
		intStats[IntStat.minesClearedOrGuessed] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.minesClearedOrGuessed), 0);
		intStats[IntStat.highestNumberSolved] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.highestNumberSolved), 0);

		// powerup stats
		intStats[IntStat.powerupsSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.powerupsSpawned), 0);
		intStats[IntStat.powerupsCollected] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.powerupsCollected), 0);
		intStats[IntStat.powerupsUsed] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.powerupsUsed), 0);

		intStats[IntStat.shotgunSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.shotgunSpawned), 0);
		intStats[IntStat.shotgunCollected] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.shotgunCollected), 0);
		intStats[IntStat.shotgunUsed] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.shotgunUsed), 0);
		intStats[IntStat.zombiesKilledWithShotgun] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.zombiesKilledWithShotgun), 0)
			.AddFinal(StatTarget.Global, StatMixType.Sum, true);
		intStats[IntStat.highestShotgunCombo] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.highestShotgunCombo), 0);
		intStats[IntStat.mostZombiesKilledWithOneShotgun] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.mostZombiesKilledWithOneShotgun), 0);

		intStats[IntStat.lureSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.lureSpawned), 0);
		intStats[IntStat.lureCollected] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.lureCollected), 0);
		intStats[IntStat.lureUsed] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.lureUsed), 0);
		intStats[IntStat.zombiesKilledWithLure] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.zombiesKilledWithLure), 0);
		intStats[IntStat.highestLureCombo] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.highestLureCombo), 0);
		intStats[IntStat.mostZombiesKilledWithOneLure] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.mostZombiesKilledWithOneLure), 0);

		intStats[IntStat.revealerSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.revealerSpawned), 0);
		intStats[IntStat.revealerCollected] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.revealerCollected), 0);
		intStats[IntStat.revealerUsed] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.revealerUsed), 0);
		intStats[IntStat.mostMinesRevealedWithOneRevealer] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.mostMinesRevealedWithOneRevealer), 0);

		intStats[IntStat.invincibleSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.invincibleSpawned), 0);
		intStats[IntStat.invincibleCollected] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.invincibleCollected), 0);
		intStats[IntStat.invincibleUsed] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.invincibleUsed), 0);
		intStats[IntStat.zombiesKilledWithInvincible] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.zombiesKilledWithInvincible), 0);
		intStats[IntStat.mostZombiesKilledWithOneInvincible] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.mostZombiesKilledWithOneInvincible), 0);

		intStats[IntStat.bombSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.bombSpawned), 0);
		intStats[IntStat.bombCollected] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.bombCollected), 0);
		intStats[IntStat.bombUsed] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.bombUsed), 0);
		intStats[IntStat.zombiesKilledWithBombs] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.zombiesKilledWithBombs), 0);
		intStats[IntStat.highestBombCombo] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.highestBombCombo), 0);
		intStats[IntStat.mostZombiesKilledWithOneBomb] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.mostZombiesKilledWithOneBomb), 0);
		intStats[IntStat.minesDetonatedWithBombs] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.minesDetonatedWithBombs), 0);
		intStats[IntStat.highestMineCombo] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.highestMineCombo), 0);


		intStats[IntStat.healthSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.healthSpawned), 0);
		intStats[IntStat.healthCollected] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.healthCollected), 0);
		intStats[IntStat.healthUsed] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.healthUsed), 0);

		// time stats
		floatStats[FloatStat.startTime] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.startTime), 0);
		// elapsedTime divided by levelLength gives the speed star ratio. levelLength also divides
		// distanceTraveled for roundedPercentCleared, so it must be set before EndLevel.
		floatStats[FloatStat.elapsedTime] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.elapsedTime), 0);
		floatStats[FloatStat.averageElapsedTime] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.averageElapsedTime), -1);
		floatStats[FloatStat.distanceTraveled] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.distanceTraveled), 0);
		floatStats[FloatStat.levelLength] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.levelLength), 0);
		intStats[IntStat.highestMineMultiplier] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.highestMineMultiplier), 0);
		intStats[IntStat.highestZombieMultiplier] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.highestZombieMultiplier), 0);
		intStats[IntStat.tilesGenerated] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.tilesGenerated), 0);
		intStats[IntStat.tilesRevealed] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.tilesRevealed), 0);

		// player stats
		intStats[IntStat.minHitPoints] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.minHitPoints), 999999);
		floatStats[FloatStat.averageHitPoints] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.averageHitPoints), -1);
		intStats[IntStat.hits] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.hits), 0);
		intStats[IntStat.hitsByZombie] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.hitsByZombie), 0);
		intStats[IntStat.hitsByMine] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.hitsByMine), 0);
		intStats[IntStat.hitsByMineRadius] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.hitsByMineRadius), 0);
		intStats[IntStat.hitsByBomb] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.hitsByBomb), 0);
		intStats[IntStat.hitsByRabbit] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.hitsByRabbit), 0);
		intStats[IntStat.hitsBySnail] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.hitsBySnail), 0);
		intStats[IntStat.hitsByBear] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.hitsByBear), 0);
		intStats[IntStat.hitsByFox] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.hitsByFox), 0);
		intStats[IntStat.hitsByWolf] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.hitsByWolf), 0);
		intStats[IntStat.hitsByMushroom] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.hitsByMushroom), 0);
		intStats[IntStat.hitsByTree] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.hitsByTree), 0);
		intStats[IntStat.solvedMineSteppedOn] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.solvedMineSteppedOn), 0);

		floatStats[FloatStat.secondsSinceLastBomb] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.secondsSinceLastBomb), 0);
		floatStats[FloatStat.secondsSinceLastExplore] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.secondsSinceLastExplore), 0);
		floatStats[FloatStat.secondsSinceLastFlag] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.secondsSinceLastFlag), 0);
		floatStats[FloatStat.secondsSinceLastLure] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.secondsSinceLastLure), 0);
		floatStats[FloatStat.secondsSinceLastReveal] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.secondsSinceLastReveal), 0);
		floatStats[FloatStat.secondsSinceLastShotgun] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.secondsSinceLastShotgun), 0);

		// death stats
		intStats[IntStat.deaths] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.deaths), 0)
			.AddFinal(StatTarget.Level, StatMixType.Min, true);
		intStats[IntStat.zombieDeathsHoldingBomb] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.zombieDeathsHoldingBomb), 0);;
		intStats[IntStat.zombieDeathsHoldingLure] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.zombieDeathsHoldingLure), 0);;
		intStats[IntStat.mineDeathsHoldingRevealer] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.mineDeathsHoldingRevealer), 0);;
		intStats[IntStat.zombieDeathsHoldingShotgun] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.zombieDeathsHoldingShotgun), 0);;

		intStats[IntStat.deathsByZombie] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.deathsByZombie), 0);
		intStats[IntStat.deathsByMine] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.deathsByMine), 0);
		intStats[IntStat.deathsByMineRadius] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.deathsByMineRadius), 0);
		intStats[IntStat.deathsByBomb] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.deathsByBomb), 0);
		intStats[IntStat.deathsByRabbit] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.deathsByRabbit), 0);
		intStats[IntStat.deathsBySnail] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.deathsBySnail), 0);
		intStats[IntStat.deathsByBear] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.deathsByBear), 0);
		intStats[IntStat.deathsByFox] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.deathsByFox), 0);
		intStats[IntStat.deathsByWolf] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.deathsByWolf), 0);
		intStats[IntStat.deathsByMushroom] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.deathsByMushroom), 0);
		intStats[IntStat.deathsByTree] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.deathsByTree), 0);
		
		// framerate/performance stats
		floatStats[FloatStat.averageFramerate] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.averageFramerate), -1);
		floatStats[FloatStat.minimumFramerate] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.minimumFramerate), 1000000000);
		// Stats tracked with Max start at 0, so the first positive sample replaces the default.
		floatStats[FloatStat.maximumFramerate] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.maximumFramerate), 0);
		intStats[IntStat.slowFrames] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.slowFrames), 0);
		intStats[IntStat.totalFrames] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.totalFrames), 0);
		intStats[IntStat.levelLoaded] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.levelLoaded), 0);
		floatStats[FloatStat.loadTime] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.loadTime), 0);
		floatStats[FloatStat.averageLoadTime] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.averageLoadTime), -1);

		// overall stats
		intStats[IntStat.levelStarted] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.levelStarted), 0)
			.Add(StatTarget.Level, StatMixType.Max, true);
		intStats[IntStat.levelEnded] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.levelEnded), 0)
			.Add(StatTarget.Level, StatMixType.Max, true);
		intStats[IntStat.levelCompleted] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.levelCompleted), 0)
			.Add(StatTarget.Level, StatMixType.Max, true)
			.AddFinal(StatTarget.Global, StatMixType.Sum, true);
		intStats[IntStat.totalActions] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.totalActions), 0);
		floatStats[FloatStat.actionsPerMinute] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.actionsPerMinute), 0);
		floatStats[FloatStat.apmAtDeath] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.apmAtDeath), 0);
		floatStats[FloatStat.apmToPressureRatio] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.apmToPressureRatio), 0);
		floatStats[FloatStat.averagePressure] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.averagePressure), -1);
		floatStats[FloatStat.maxPressure] = new StatFloat(Enum.GetName(typeof(FloatStat), FloatStat.maxPressure), 0);
		intStats[IntStat.objectivesSpawned] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.objectivesSpawned), 0);
		intStats[IntStat.objectivesCollected] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.objectivesCollected), 0);;
		intStats[IntStat.nearbyMinesAtDeath] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.nearbyMinesAtDeath), 0);;
		intStats[IntStat.nearbyZombiesAtDeath] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.nearbyZombiesAtDeath), 0);;
		intStats[IntStat.nearbyFoxesAtDeath] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.nearbyFoxesAtDeath), 0);;
		intStats[IntStat.nearbyRabbitsAtDeath] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.nearbyRabbitsAtDeath), 0);;
		intStats[IntStat.nearbyWolvesAtDeath] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.nearbyWolvesAtDeath), 0);;
		intStats[IntStat.nearbyBearsAtDeath] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.nearbyBearsAtDeath), 0);;
		intStats[IntStat.nearbyMushroomsAtDeath] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.nearbyMushroomsAtDeath), 0);;
		intStats[IntStat.nearbySnailsAtDeath] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.nearbySnailsAtDeath), 0);;
		intStats[IntStat.nearbyTreesAtDeath] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.nearbyTreesAtDeath), 0);;
		intStats[IntStat.pathWidthAtDeath] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.pathWidthAtDeath), 0);
		// EndLevel sums the saved Level/Max value of this stat over the chain of levels, looking
		// it up with the per-level key form.
		intStats[IntStat.totalScoreAttained] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.totalScoreAttained), 0)
			.AddFinal(StatTarget.Level, StatMixType.Max, true);
		intStats[IntStat.highestScoreAttained] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.highestScoreAttained), 0);
		// EndLevel writes a value from 1 to 5 here before submission. A completed level that is
		// neither Puzzle nor Speed keeps whatever value it already has, which is 0 unless it was
		// set during the level.
		intStats[IntStat.stars] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.stars), 0);
		intStats[IntStat.stars].Add(StatTarget.Level, StatMixType.Max, true);

		// After EndLevel this holds one of 11, 22, 33, 44, 55, 66, 77, 88, 99 or 100.
		intStats[IntStat.roundedPercentCleared] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.roundedPercentCleared), 0);
		intStats[IntStat.roundedPercentCleared].Add(StatTarget.Level, StatMixType.Max, true);

		// EndLevel counts one of these three medals for a level only when its saved Level/Max
		// value equals exactly 3.
		intStats[IntStat.medalLevelDeaths] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.medalLevelDeaths), 0)
			.AddFinal(StatTarget.Level, StatMixType.Max, true);
		intStats[IntStat.medalLevelMines] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.medalLevelMines), 0)
			.AddFinal(StatTarget.Level, StatMixType.Max, true);
		intStats[IntStat.medalLevelZombies] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.medalLevelZombies), 0)
			.AddFinal(StatTarget.Level, StatMixType.Max, true);

		intStats[IntStat.uniqueLevelsCompleted] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.uniqueLevelsCompleted), 0);

		intStats[IntStat.farthestLevelStarted] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.farthestLevelStarted), 0);
		intStats[IntStat.farthestLevelFinish] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.farthestLevelFinish), 0);

		intStats[IntStat.farthestLevelStartedOnEasy] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.farthestLevelStartedOnEasy), 0);
		intStats[IntStat.farthestLevelReachedOnEasy] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.farthestLevelReachedOnEasy), 0);
		intStats[IntStat.farthestLevelStartedOnMedium] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.farthestLevelStartedOnMedium), 0);
		intStats[IntStat.farthestLevelReachedOnMedium] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.farthestLevelReachedOnMedium), 0);
		intStats[IntStat.farthestLevelStartedOnHard] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.farthestLevelStartedOnHard), 0);
		intStats[IntStat.farthestLevelReachedOnHard] = new StatInt(Enum.GetName(typeof(IntStat), IntStat.farthestLevelReachedOnHard), 0);

		// puzzle and speed level records, levelP1Completed through levelS4BestTime
		for (IntStat stat = IntStat.levelP1Completed; stat <= IntStat.levelS4BestTime; stat++) {
			intStats[stat] = new StatInt(Enum.GetName(typeof(IntStat), stat), 0);
		}
	}
	
	/// <summary>
	/// The check for an unfinished previous level only logs. It does not stop anything, so the old
	/// instance is replaced without this class calling FinalSubmit on it. The Playtomic play event
	/// is logged only after the new Level exists.
	/// </summary>
	public static void BeginLevel() {
		if (Level != null && !Level.accounted) {
			Debug.LogError("New level started before the old one was closed!!");
		}
		Level = new Statistics();

		Playtomic.Log.Play();
	}
	
	/// <summary>
	/// The order of steps matters. Stars and roundedPercentCleared are written into Level before
	/// the FinalSubmit loops, so the submitted values include them. ForceSend follows the
	/// submissions, and accounted is set last. The method requires an earlier BeginLevel and a
	/// GameSettings.l that describes the level just played.
	/// </summary>
	public static void EndLevel() {
		if (Statistics.LevelGet(IntStat.levelCompleted) == 1) {
			if (GameSettings.l.kind == LevelSettings.Kind.Puzzle) {
				// Puzzle stars come from the fraction of generated mines that were cleared,
				// combined with a limit on hits, and the first tier that matches wins. Example: 18
				// of 20 mines is 0.9, which fails the 0.99 tier; with 2 hits it passes the 0.6
				// tier, giving 4 stars. With 0 mines generated and 0 cleared the ratio is NaN,
				// every comparison is false, and the result is 2 stars.
				if (Statistics.LevelGet(IntStat.minesCleared) / (float) Statistics.LevelGet(IntStat.minesGenerated) > 0.99f && Statistics.LevelGet(IntStat.hits) <= 1) {
					Statistics.Set(IntStat.stars, 5);
				} else if (Statistics.LevelGet(IntStat.minesCleared) / (float) Statistics.LevelGet(IntStat.minesGenerated) > 0.6f && Statistics.LevelGet(IntStat.hits) <= 3) {
					Statistics.Set(IntStat.stars, 4);
				} else if (Statistics.LevelGet(IntStat.minesCleared) / (float) Statistics.LevelGet(IntStat.minesGenerated) > 0.3f && Statistics.LevelGet(IntStat.hits) <= 6) {
					Statistics.Set(IntStat.stars, 3);
				} else {
					Statistics.Set(IntStat.stars, 2);
				}
			} else if (GameSettings.l.kind == LevelSettings.Kind.Speed) {
				// Speed stars use elapsed time as a multiple of levelLength, so lower is better.
				// Example: 100 s on a level of length 60 is 1.67, which fails the 1.1 tier and
				// passes the 2.0 tier if there were at most 3 hits, giving 4 stars. Any completed
				// run that matches no tier still gets 2 stars.
				if (Statistics.LevelGet(FloatStat.elapsedTime) / Statistics.LevelGet(FloatStat.levelLength) < 1.1f && Statistics.LevelGet(IntStat.hits) <= 1) {
					Statistics.Set(IntStat.stars, 5);
				} else if (Statistics.LevelGet(FloatStat.elapsedTime) / Statistics.LevelGet(FloatStat.levelLength) < 2.0f && Statistics.LevelGet(IntStat.hits) <= 3) {
					Statistics.Set(IntStat.stars, 4);
				} else if (Statistics.LevelGet(FloatStat.elapsedTime) / Statistics.LevelGet(FloatStat.levelLength) < 4.0f && Statistics.LevelGet(IntStat.hits) <= 6) {
					Statistics.Set(IntStat.stars, 3);
				} else {
					Statistics.Set(IntStat.stars, 2);
				}
			}
		} else {
			// Any level that is not completed gets exactly 1 star, whatever its kind.
			Statistics.Set(IntStat.stars, 1);
		}

		if (Statistics.LevelGet(IntStat.levelCompleted) == 1) {
			// Only the IDs P1–P4 and S1–S4 have record stats; any other LEVELID falls to default
			// and records nothing. The calls act on the current Level instance, which is fresh for
			// each BeginLevel. Increment therefore takes the completion count from 0 to 1 unless
			// it was changed earlier, and the Best stats receive this run's stars and mines or
			// time.
			switch (GameSettings.l.LEVELID) {
			case "P1":
				Statistics.Increment(IntStat.levelP1Completed);
				Statistics.Set(IntStat.levelP1BestStars, Statistics.LevelGet(IntStat.stars));
				Statistics.Set(IntStat.levelP1BestMines, Statistics.LevelGet(IntStat.minesCleared));
				Debug.Log(string.Format("{0} completed. BestStars: {1} BestMines: {2}", Statistics.LevelGet(IntStat.levelP1Completed), Statistics.LevelGet(IntStat.levelP1BestStars), Statistics.LevelGet(IntStat.levelP1BestMines)));
				break;

			case "P2":
				Statistics.Increment(IntStat.levelP2Completed);
				Statistics.Set(IntStat.levelP2BestStars, Statistics.LevelGet(IntStat.stars));
				Statistics.Set(IntStat.levelP2BestMines, Statistics.LevelGet(IntStat.minesCleared));
				Debug.Log(string.Format("{0} completed. BestStars: {1} BestMines: {2}", Statistics.LevelGet(IntStat.levelP2Completed), Statistics.LevelGet(IntStat.levelP2BestStars), Statistics.LevelGet(IntStat.levelP2BestMines)));
				break;

			case "P3":
				Statistics.Increment(IntStat.levelP3Completed);
				Statistics.Set(IntStat.levelP3BestStars, Statistics.LevelGet(IntStat.stars));
				Statistics.Set(IntStat.levelP3BestMines, Statistics.LevelGet(IntStat.minesCleared));
				Debug.Log(string.Format("{0} completed. BestStars: {1} BestMines: {2}", Statistics.LevelGet(IntStat.levelP3Completed), Statistics.LevelGet(IntStat.levelP3BestStars), Statistics.LevelGet(IntStat.levelP3BestMines)));
				break;

			case "P4":
				Statistics.Increment(IntStat.levelP4Completed);
				Statistics.Set(IntStat.levelP4BestStars, Statistics.LevelGet(IntStat.stars));
				Statistics.Set(IntStat.levelP4BestMines, Statistics.LevelGet(IntStat.minesCleared));
				Debug.Log(string.Format("{0} completed. BestStars: {1} BestMines: {2}", Statistics.LevelGet(IntStat.levelP4Completed), Statistics.LevelGet(IntStat.levelP4BestStars), Statistics.LevelGet(IntStat.levelP4BestMines)));
				break;
			
			case "S1":
				Statistics.Increment(IntStat.levelS1Completed);
				Statistics.Set(IntStat.levelS1BestStars, Statistics.LevelGet(IntStat.stars));
				// Speed times are rounded to the nearest whole second with Mathf.RoundToInt
				// because the record stats are integers; for example, 83.4 s is stored as 83.
				Statistics.Set(IntStat.levelS1BestTime, Mathf.RoundToInt(Statistics.LevelGet(FloatStat.elapsedTime)));
				Debug.Log(string.Format("{0} completed. BestStars: {1} BestTime: {2}", Statistics.LevelGet(IntStat.levelS1Completed), Statistics.LevelGet(IntStat.levelS1BestStars), Statistics.LevelGet(IntStat.levelS1BestTime)));
				break;
			
			case "S2":
				Statistics.Increment(IntStat.levelS2Completed);
				Statistics.Set(IntStat.levelS2BestStars, Statistics.LevelGet(IntStat.stars));
				Statistics.Set(IntStat.levelS2BestTime, Mathf.RoundToInt(Statistics.LevelGet(FloatStat.elapsedTime)));
				Debug.Log(string.Format("{0} completed. BestStars: {1} BestTime: {2}", Statistics.LevelGet(IntStat.levelS2Completed), Statistics.LevelGet(IntStat.levelS2BestStars), Statistics.LevelGet(IntStat.levelS2BestTime)));
				break;
			
			case "S3":
				Statistics.Increment(IntStat.levelS3Completed);
				Statistics.Set(IntStat.levelS3BestStars, Statistics.LevelGet(IntStat.stars));
				Statistics.Set(IntStat.levelS3BestTime, Mathf.RoundToInt(Statistics.LevelGet(FloatStat.elapsedTime)));
				Debug.Log(string.Format("{0} completed. BestStars: {1} BestTime: {2}", Statistics.LevelGet(IntStat.levelS3Completed), Statistics.LevelGet(IntStat.levelS3BestStars), Statistics.LevelGet(IntStat.levelS3BestTime)));
				break;
			
			case "S4":
				Statistics.Increment(IntStat.levelS4Completed);
				Statistics.Set(IntStat.levelS4BestStars, Statistics.LevelGet(IntStat.stars));
				Statistics.Set(IntStat.levelS4BestTime, Mathf.RoundToInt(Statistics.LevelGet(FloatStat.elapsedTime)));
				Debug.Log(string.Format("{0} completed. BestStars: {1} BestTime: {2}", Statistics.LevelGet(IntStat.levelS4Completed), Statistics.LevelGet(IntStat.levelS4BestStars), Statistics.LevelGet(IntStat.levelS4BestTime)));
				break;
			
			default:
				break;
			}
		}

		// The cleared share of the level is rounded to a whole percent and capped at 100. Example:
		// distance 47.3 on length 100 gives 47.
		int percentCleared = Mathf.RoundToInt(Statistics.LevelGet(FloatStat.distanceTraveled) / Statistics.LevelGet(FloatStat.levelLength) * 100);
		percentCleared = Mathf.Min(percentCleared, 100);
		// Each percentage is rounded up to the next multiple of 11, up to 99. Example: 47 becomes
		// 55, and 0 or a negative value becomes 11, so the lowest reported value is 11.
		if (percentCleared <= 11) {
			percentCleared = 11;
		} else if (percentCleared <= 22) {
			percentCleared = 22;
		} else if (percentCleared <= 33) {
			percentCleared = 33;
		} else if (percentCleared <= 44) {
			percentCleared = 44;
		} else if (percentCleared <= 55) {
			percentCleared = 55;
		} else if (percentCleared <= 66) {
			percentCleared = 66;
		} else if (percentCleared <= 77) {
			percentCleared = 77;
		} else if (percentCleared <= 88) {
			percentCleared = 88;
		} else if (percentCleared <= 99) {
			percentCleared = 99;
		} else if (percentCleared >= 100) {
			percentCleared = 100;
		}

		Statistics.Set(IntStat.roundedPercentCleared, percentCleared);

		// Every registered stat gets FinalSubmit, including ones with no AddFinal registration.
		// Any stat written after this loop is not part of the submission.
		foreach (StatInt intStat in Statistics.Level.intStats.Values) {
			intStat.FinalSubmit();
		}
		foreach (StatFloat floatStat in Statistics.Level.floatStats.Values) {
			floatStat.FinalSubmit();
		}

		// The flush runs after all stats have had FinalSubmit, so the Playtomic send happens after
		// the submissions.
		Playtomic.Log.ForceSend();

		int numberOfLevelsCompleted = 0;
		int numberOfMedalsAttained = 0;
		int totalScore = 0;
		string level = "SuburbsStart";
		// Walks the level chain from "SuburbsStart" through each LevelSettings.NEXT until it is
		// null. At each level it reads saved values with the per-level key form of GetLocalKey and
		// the Level target with the Max mix type, defaulting to 0 when a key is absent.
		while (level != null) {
			LevelSettings levelInfo = GameSettings.g.GetLevel(level);
			if (Statistics.GetSavedStat(IntStat.levelCompleted, level, StatTarget.Level, StatMixType.Max, 0) == 1) {
				numberOfLevelsCompleted++;
			}

			bool deathsMedal = Statistics.GetSavedStat(IntStat.medalLevelDeaths, level, StatTarget.Level, StatMixType.Max, 0) == 3;
			bool minesMedal = Statistics.GetSavedStat(IntStat.medalLevelMines, level, StatTarget.Level, StatMixType.Max, 0) == 3;
			bool zombiesMedal = Statistics.GetSavedStat(IntStat.medalLevelZombies, level, StatTarget.Level, StatMixType.Max, 0) == 3;
			if (deathsMedal) {
				numberOfMedalsAttained++;
			}
			if (minesMedal) {
				numberOfMedalsAttained++;
			}
			if (zombiesMedal) {
				numberOfMedalsAttained++;
			}

			totalScore += Statistics.GetSavedStat(IntStat.totalScoreAttained, level, StatTarget.Level, StatMixType.Max, 0);
			level = levelInfo.NEXT;
		}

		// Marks the instance as closed. This is the flag BeginLevel checks to decide whether to
		// log an error about an unfinished level.
		Statistics.Level.accounted = true;
	}
	
	/// <summary>
	/// Reads the current level's in-memory value rather than anything saved.
	/// </summary>
	public static int LevelGet(IntStat stat){
		return Level.intStats[stat].Get();
	}
	
	public static float LevelGet(FloatStat stat){
		return Level.floatStats[stat].Get();
	}
	
	// sets stat in the current level
	public static void Set(IntStat stat, int val) {
		// Overwrites the current level's value through Put. This is the write path that every
		// level mutator below ends in.
		Level.intStats[stat].Put(val);
	}

	public static void Set(FloatStat stat, float val) {
		Level.floatStats[stat].Put(val);
	}

	/// <summary>
	/// Writes straight to PlayerPrefs under the Global/Set key, without touching Level. For
	/// example, with profile "main" and stat deaths the key is "main::Global/Set&gt;&gt;deaths".
	/// GetGlobal and GetSavedStat(stat, Global, Set, …) read the same key.
	/// </summary>
	public static void SetGlobal(IntStat stat, int val) {
		UnityEngine.PlayerPrefs.SetInt(GetLocalKey(Enum.GetName(typeof(IntStat), stat), StatTarget.Global, StatMixType.Set), val);
	}

	public static void SetGlobal(FloatStat stat, float val) {
		UnityEngine.PlayerPrefs.SetFloat(GetLocalKey(Enum.GetName(typeof(FloatStat), stat), StatTarget.Global, StatMixType.Set), val);
	}

	public static void SetGlobal(StringStat stat, string val) {
		UnityEngine.PlayerPrefs.SetString(GetLocalKey(Enum.GetName(typeof(StringStat), stat), StatTarget.Global, StatMixType.Set), val);
	}

	/// <summary>
	/// An absent key reads as 0, so the first call stores 1. This is a read-modify-write on
	/// PlayerPrefs and does not involve Level.
	/// </summary>
	public static void IncrementGlobal(IntStat stat) {
		string localKey = GetLocalKey(Enum.GetName(typeof(IntStat), stat), StatTarget.Global, StatMixType.Set);
		UnityEngine.PlayerPrefs.SetInt(localKey, UnityEngine.PlayerPrefs.GetInt(localKey, 0) + 1);
	}

	/// <summary>
	/// Returns defaultVal when no value has been saved under the current profile's Global/Set key.
	/// Switching profiles therefore reads a different value.
	/// </summary>
	public static int GetGlobal(IntStat stat, int defaultVal) {
		return UnityEngine.PlayerPrefs.GetInt(GetLocalKey(Enum.GetName(typeof(IntStat), stat), StatTarget.Global, StatMixType.Set), defaultVal);
	}

	public static float GetGlobal(FloatStat stat, float defaultVal) {
		return UnityEngine.PlayerPrefs.GetFloat(GetLocalKey(Enum.GetName(typeof(FloatStat), stat), StatTarget.Global, StatMixType.Set), defaultVal);
	}

	public static string GetGlobal(StringStat stat, string defaultVal) {
		return UnityEngine.PlayerPrefs.GetString(GetLocalKey(Enum.GetName(typeof(StringStat), stat), StatTarget.Global, StatMixType.Set), defaultVal);
	}

	// increments stat in the current level
	public static void Increment(IntStat stat) {
		// A read-modify-write through Get and Put on the current level. Nothing clamps or checks
		// for overflow.
		Level.intStats[stat].Put(Level.intStats[stat].Get() + 1);
	}
	
	// decrements stat in the current level
	public static void Decrement(IntStat stat) {
		// Nothing clamps the result, so repeated calls can take the value below 0.
		Level.intStats[stat].Put(Level.intStats[stat].Get() - 1);
	}
	
	// adds to stat in the current level
	public static void Add(IntStat stat, int amount) {
		// A negative amount subtracts. Like Increment, this adds to whatever value is already in
		// the current Level.
		Level.intStats[stat].Put(Level.intStats[stat].Get() + amount);
	}
	
	public static void Add(FloatStat stat, float amount) {
		Level.floatStats[stat].Put(Level.floatStats[stat].Get() + amount);
	}
	
	// averages stat in the current level
	public static void Average(FloatStat stat, float val, float count) {
		// Running mean, where count is the number of samples already in the stored average.
		// Example: a stored 10 over 3 samples plus a new value of 14 gives (30 + 14) / 4 = 11.
		// With count 0 the stored value is ignored, so the -1 defaults are replaced by the first
		// sample.
		Level.floatStats[stat].Put(((Level.floatStats[stat].Get()*count) + val) / (count + 1));
	}
	
	// maximizes stat in the current level
	public static void Max(IntStat stat, int val) {
		// Keeps the larger of the stored value and val, so a value below the stored one changes
		// nothing.
		Level.intStats[stat].Put(Mathf.Max(Level.intStats[stat].Get(), val));
	}
	
	public static void Max(FloatStat stat, float val) {
		Level.floatStats[stat].Put(Mathf.Max(Level.floatStats[stat].Get(), val));
	}
	
	// minimizes stat in the current level
	public static void Min(IntStat stat, int val) {
		// Keeps the smaller of the stored value and val, which is why Min-tracked stats start at
		// very large defaults.
		Level.intStats[stat].Put(Mathf.Min(Level.intStats[stat].Get(), val));
	}
	
	public static void Min(FloatStat stat, float val) {
		Level.floatStats[stat].Put(Mathf.Min(Level.floatStats[stat].Get(), val));
	}
	
	/// <summary>
	/// Builds the key as "&lt;profile&gt;::&lt;target&gt;/&lt;mixType&gt;&gt;&gt;&lt;name&gt;",
	/// with the profile read from PlayerPrefs on every call. Example: profile "main", Level, Min,
	/// "deaths" gives "main::Level/Min&gt;&gt;deaths". If no profile is saved, the key starts with
	/// "::". Changing this format leaves values saved under the old keys unread.
	/// </summary>
	public static string GetLocalKey(string name, StatTarget target, StatMixType mixType) {
		string currentProfile = UnityEngine.PlayerPrefs.GetString(Enum.GetName(typeof(StringStat), StringStat.currentProfile), string.Empty);
		string key = string.Empty;
		key += currentProfile + "::";
		key += Enum.GetName(typeof(StatTarget), target) + "/";
		key += Enum.GetName(typeof(StatMixType), mixType) + ">>";
		key += name;
		return key;
	}
	
	/// <summary>
	/// Per-level form that inserts "&lt;level&gt;_" before the name. Example:
	/// "main::Level/Max&gt;&gt;SuburbsStart_levelCompleted". EndLevel's walk over the level chain
	/// reads keys built this way.
	/// </summary>
	public static string GetLocalKey(string name, string level, StatTarget target, StatMixType mixType) {
		string currentProfile = UnityEngine.PlayerPrefs.GetString(Enum.GetName(typeof(StringStat), StringStat.currentProfile), string.Empty);
		string key = string.Empty;
		key += currentProfile + "::";
		key += Enum.GetName(typeof(StatTarget), target) + "/";
		key += Enum.GetName(typeof(StatMixType), mixType) + ">>";
		key += level + "_";
		key += name;
		return key;
	}
	
	// get saved stat with user-defined target, mixType, and default value
	public static int GetSavedStat(IntStat stat, StatTarget target, StatMixType mixType, int defaultValue) {
		string name = Enum.GetName(typeof(IntStat), stat);
		return UnityEngine.PlayerPrefs.GetInt(GetLocalKey(name, target, mixType), defaultValue);
	}

	/// <summary>
	/// Per-level variant. The level string must match exactly the ID used when the value was saved.
	/// </summary>
	public static int GetSavedStat(IntStat stat, string level, StatTarget target, StatMixType mixType, int defaultValue) {
		string name = Enum.GetName(typeof(IntStat), stat);
		return UnityEngine.PlayerPrefs.GetInt(GetLocalKey(name, level, target, mixType), defaultValue);
	}

	// get saved stat with user-defined target, mixType, and default value
	public static float GetSavedStat(FloatStat stat, StatTarget target, StatMixType mixType, float defaultValue) {
		string name = Enum.GetName(typeof(FloatStat), stat);
		return UnityEngine.PlayerPrefs.GetFloat(GetLocalKey(name, target, mixType), defaultValue);
	}

	/// <summary>
	/// Float per-level variant. EndLevel's walk reads only int values, so this overload is used by
	/// callers that look up float stats per level.
	/// </summary>
	public static float GetSavedStat(FloatStat stat, string level, StatTarget target, StatMixType mixType, float defaultValue) {
		string name = Enum.GetName(typeof(FloatStat), stat);
		return UnityEngine.PlayerPrefs.GetFloat(GetLocalKey(name, level, target, mixType), defaultValue);
	}
}
