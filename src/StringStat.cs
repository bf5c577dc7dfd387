/*
 * Text values kept for the current profile: saved progress, the pending tweet and the Twitter
 * link. allProfiles and currentProfile are PlayerPrefs keys themselves; the rest go through
 * Statistics.GetLocalKey.
 */
public enum StringStat {
	currentProfile,
	currentLevel,
	allProfiles,
	pendingTweet,
	requestTokenToken,
	requestTokenSecret,
	twitterTokenScreenName,
	twitterTokenToken,
	twitterTokenSecret,
	twitterTokenUserID
}
