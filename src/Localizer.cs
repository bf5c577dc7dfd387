/*
 * The text of the menus, by key. The game reads it through Localizer.menus; a value with {0} is
 * a format string.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The class has no instance members; its only member is the static menus table, so callers reach
/// every string through the class name without creating an object.
/// </summary>
public class Localizer {
	/// <summary>
	/// The collection initializer fills the table the first time the class is used, and each key
	/// must appear once because a repeated key makes Dictionary.Add throw during that setup. Keys
	/// use the default ordinal comparer, so case matters, and reading a missing key by indexer
	/// throws KeyNotFoundException. For example, string.Format(menus["DistanceRemaining"], 42)
	/// gives "42 m to go".
	/// </summary>
	public static Dictionary<string, string> menus = new Dictionary<string, string> {
		{"AllProfilesHeader", "Profiles"},
		{"AuthorizingTwitter", "Checking your PIN with Twitter..."},
		{"BackButton", "Back"},
		{"BackToMapButton", "Map"},
		{"BlankNameError", "Please enter a name for the profile."},
		{"CantContactTwitterError", "Twitter could not be reached. Please try again later."},
		{"ChangeTwitterButton", "Change"},
		{"ConnectTwitter", "Connect to Twitter"},
		{"ContactingTwitter", "Contacting Twitter..."},
		{"CreditsButton", "Credits"},
		{"CurrentTwitterProfile", "Connected to Twitter as"},
		{"DistanceRemaining", "{0} m to go"},
		{"EnterName", "Enter a name"},
		{"EnterPin", "Enter the PIN that Twitter shows you"},
		{"ErrorAccept", "OK"},
		{"ErrorTitle", "Error"},
		{"FlipUIButton", "Flip UI"},
		{"GenericCancelButton", "Cancel"},
		{"GenericDoneButton", "Done"},
		{"ItunesButton", "Get the music"},
		{"LaunchingTwitter", "Opening Twitter..."},
		{"LaunchingTwitterInfo", "Sign in to Twitter in your browser, then come back and enter the PIN."},
		{"LevelPassed", "Level passed!"},
		{"Loading", "Loading..."},
		{"MainMenuButton", "Main Menu"},
		{"MinesScore", "Mines"},
		{"NewProfileButton", "New Profile"},
		{"NextButton", "Next"},
		{"OptionsButton", "Options"},
		{"PlayLevel", "Play"},
		{"QuitButton", "Quit"},
		{"RateAffirm", "Rate"},
		{"RateCancel", "Not now"},
		{"RatePopup", "Enjoying the game? Please rate it!"},
		{"RestartButton", "Restart"},
		{"ResumeButton", "Resume"},
		{"SendingTweet", "Sending tweet..."},
		{"SendTweetError", "The tweet could not be sent."},
		{"SentTweet", "Tweet sent!"},
		{"StoryButton", "Story"},
		{"SubmitPin", "Submit"},
		{"ToggleMusicButton", "Music"},
		{"ToggleSoundButton", "Sound"},
		{"TriesScore", "Tries"},
		{"TweetButton", "Tweet"},
		{"TwitterAuthError", "Twitter did not accept the PIN."},
		{"ZombieMultiplier", "x{0} zombies!"},
		{"ZombiesScore", "Zombies"}
	};
}
