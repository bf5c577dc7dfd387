/*
 * Where a statistic is kept: for the level being played, or across all play of the profile.
 */
public enum StatTarget {
	Global,
	Level
}
