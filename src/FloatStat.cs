/*
 * Decimal statistics the game measures. Each name is the stat's PlayerPrefs key (through
 * Statistics), so the names must stay as they are.
 */
public enum FloatStat {
	minClosestZombieRange,
	averageClosestZombieRange,
	startTime,
	elapsedTime,
	averageElapsedTime,
	distanceTraveled,
	levelLength,
	averageHitPoints,
	secondsSinceLastBomb,
	secondsSinceLastExplore,
	secondsSinceLastFlag,
	secondsSinceLastLure,
	secondsSinceLastReveal,
	secondsSinceLastShotgun,
	averageFramerate,
	minimumFramerate,
	maximumFramerate,
	loadTime,
	averageLoadTime,
	actionsPerMinute,
	apmAtDeath,
	apmToPressureRatio,
	averagePressure,
	maxPressure
}
