/*
 * Runs one persistent IMGUI overlay that keeps local player profiles and links a Twitter account
 * in three steps: request token, PIN from the browser, then access token. It then posts messages
 * for the game. DrawGUI picks what to draw from loginState on each GUI pass. The Twitter.API
 * coroutines report back through callbacks, which change that state and the two token fields.
 * SendTweet starts a coroutine that waits in the Sending state until an access token exists, then
 * posts and hands the result to OnPostTweet. Profile names are stored in PlayerPrefs as one
 * tab-joined string, and tokens are saved and loaded through Statistics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginMenu : ResolutionIndependentMenu
{
    const string consumer_key = "YOUR_TWITTER_CONSUMER_KEY";
    const string consumer_secret = "YOUR_TWITTER_CONSUMER_SECRET";

	public GUIStyle boxStyle;
	public GUIStyle boxLabelStyle;
	public GUIStyle boxTweetLabelStyle;
	public GUIStyle boxDescriptionStyle;
	public GUIStyle boxMaintextStyle;
	public GUIStyle boxMaintextStyleNoBG;
	public GUIStyle boxButtonStyle;
	public GUIStyle boxInputStyle;
	public GUIStyle tweetConnectStyle;
	
	public GUIStyle listNameButtonStyle;
	public GUIStyle listDeleteButtonStyle;
	public GUIStyle listScrollbarStyle;
	public GUIStyle confirmBoxStyle;
	public GUIStyle confirmTitleStyle;
	public GUIStyle confirmMessageStyle;
	public GUIStyle doneButtonStyle;

    [System.NonSerialized]
    public string currentProfile;
    /// <summary>
    /// Kept in the same order as the tab-joined PlayerPrefs string; every change to it is written
    /// back at once by CreateNewProfile or DeleteProfile.
    /// </summary>
    List<string> allProfiles;
	
	enum LoginState
	{
		None,
		CreateProfile,
		ManageProfile,
		AllProfiles,
		Error,
        Success,
        Sending,
        TweetSent,
    }
	
	/// <summary>
	/// Selects the screen DrawGUI draws; None draws nothing, so the menu stays hidden until
	/// something sets another state.
	/// </summary>
	LoginState loginState;
	string currentError;
	/// <summary>
	/// The state restored when the player accepts the error screen.
	/// </summary>
	LoginState errorContinueState;

    string inputUsername = string.Empty;

    /// <summary>
    /// A pending request token means the browser step has started and the menu is waiting for the
    /// player's PIN; a non-null access token means an account is linked.
    /// </summary>
    Twitter.RequestTokenResponse m_RequestTokenResponse;
    Twitter.AccessTokenResponse m_AccessTokenResponse;
    string inputTwitterpin = string.Empty;
	
	public Vector2 buttonPosition;
	
	Vector2 profileChooserScrollPosition;

    float tweetFadeTime = 1;
    float tweetSentFade;

    public delegate void TweetCallback();
    /// <summary>
    /// Called at most once and then cleared, either when the sent screen first draws or when an
    /// error is accepted, so the caller hears back whether or not the post succeeded.
    /// </summary>
    TweetCallback tweetCallback;

    /// <summary>
    /// These flags hide the buttons while a token request is in flight, so a second click can't
    /// start a duplicate coroutine.
    /// </summary>
    bool requestingRequestToken = false;
    bool requestingAccessToken = false;
    const float browserLaunchDelay = 5f;
    /// <summary>
    /// Each frame while a request token is being fetched, this is pushed forward to now plus
    /// browserLaunchDelay. The "launching" message therefore stays up for up to 5 seconds after the
    /// callback before the PIN entry appears.
    /// </summary>
    float browserLaunchTime = 0f;
	
	protected override void Awake()
	{
		// Renamed first so the Find below can only match an instance that already survived. The
		// first instance keeps the name TheLoginMenu and persists across scenes. Later copies are
		// destroyed before base.Awake runs.
		name = "LoginMenuWannabe";
        if (GameObject.Find("TheLoginMenu") != null)
        {
            Debug.Log("Found a login menu, destroying this new one.");
            GameObject.Destroy(gameObject);
            return;
        }
        Debug.Log("Login Menu loaded!!");
        name = "TheLoginMenu";
        DontDestroyOnLoad(gameObject);
		base.Awake();
	}

	void Start ()
	{
		loginState = LoginState.None;
		
		// The empty check comes first because splitting an empty string would yield one blank
		// entry and show a nameless profile.
		if(string.IsNullOrEmpty(PlayerPrefs.GetString(System.Enum.GetName(typeof(StringStat), StringStat.allProfiles), string.Empty)))
		{
			allProfiles = new List<string>();
		}
		else
		{
			allProfiles = new List<string>();
			foreach(string s in PlayerPrefs.GetString(System.Enum.GetName(typeof(StringStat), StringStat.allProfiles), string.Empty).Split('\t'))
			{
				allProfiles.Add(s);
			}	
		}
		
		// currentProfile is not serialized, so it is normally empty here. On a first run with
		// nothing saved, a profile named "default" is created and selected.
		if(string.IsNullOrEmpty(currentProfile))
		{
			if(string.IsNullOrEmpty(PlayerPrefs.GetString(System.Enum.GetName(typeof(StringStat), StringStat.currentProfile), string.Empty)))
			{
				CreateNewProfile("default");
			}
			else
			{
				currentProfile = PlayerPrefs.GetString(System.Enum.GetName(typeof(StringStat), StringStat.currentProfile), string.Empty);
                LoadAuthData();
			}
		}
		else
		{
            LoadAuthData();
		}
	}
	
	public void ShowProfileManager()
	{
		loginState = LoginState.ManageProfile;
	}
	
	void ShowError(string message, LoginState continueState)
	{
		loginState = LoginState.Error;
		currentError = message;
		errorContinueState = continueState;
	}
	
	/// <summary>
	/// A name already in the list is appended again as a separate entry. The whole list is rejoined
	/// with tabs and saved before the new name becomes current.
	/// </summary>
	void CreateNewProfile(string newProfileName)
	{
		allProfiles.Add(newProfileName);
		
		string fullProfilesString = string.Join("\t", allProfiles.ToArray());
		PlayerPrefs.SetString(System.Enum.GetName(typeof(StringStat), StringStat.allProfiles), fullProfilesString);
		
		SetCurrentProfile(newProfileName);
	}
	
	void SetCurrentProfile(string profileName)
	{
		currentProfile = profileName;
		PlayerPrefs.SetString(System.Enum.GetName(typeof(StringStat), StringStat.currentProfile), profileName);
        LoadAuthData();
	}

	/// <summary>
	/// Removes only the first matching entry. If the deleted profile was current, currentProfile
	/// becomes empty, which hides the Cancel button in the chooser until another profile is picked.
	/// </summary>
	void DeleteProfile(string profileName)
	{
		allProfiles.Remove(profileName);
		
		string fullProfilesString = string.Join("\t", allProfiles.ToArray());
		PlayerPrefs.SetString(System.Enum.GetName(typeof(StringStat), StringStat.allProfiles), fullProfilesString);
		
		if(currentProfile == profileName)
		{
			currentProfile = string.Empty;
		}
	}
	
	void DrawError()
	{
		// The box is sized to its background texture and centred, with the accept button drawn 70
		// units below centre.
		GUILayout.BeginArea(RRect(0, 0, confirmBoxStyle.normal.background.width, confirmBoxStyle.normal.background.height, Alignment.MiddleCenter), confirmBoxStyle);
		GUILayout.Label(Localizer.menus["ErrorTitle"], confirmTitleStyle);
		GUILayout.Label(currentError, confirmMessageStyle);
		GUILayout.EndArea();
		
		// Accepting returns to errorContinueState and runs any pending tweet callback, so a failed
		// post still reaches its caller once.
		if(GUI.Button(RRect(0, 70, doneButtonStyle.normal.background.width, doneButtonStyle.normal.background.height, Alignment.MiddleCenter), Localizer.menus["ErrorAccept"], doneButtonStyle))
		{
			loginState = errorContinueState;
		    if(tweetCallback != null)
            {
                tweetCallback();
                tweetCallback = null;
            }
        }
	}

	void DrawNewProfileCreator()
	{
		GUILayout.BeginArea(RRect(0, 0, boxStyle.normal.background.width, boxStyle.normal.background.height, Alignment.MiddleCenter), boxStyle);
		GUILayout.Label(Localizer.menus["EnterName"], boxLabelStyle);
		inputUsername = GUILayout.TextField(inputUsername, boxInputStyle);
		GUILayout.EndArea();
		
		if(GUI.Button(RRect(145, 170, doneButtonStyle.normal.background.width, doneButtonStyle.normal.background.height, Alignment.MiddleCenter), Localizer.menus["GenericDoneButton"], doneButtonStyle))
		{
			// Only an empty name is refused; the error screen then returns the player to this
			// creator.
			if(inputUsername.Length < 1)
			{
				ShowError(Localizer.menus["BlankNameError"], LoginState.CreateProfile);
			}
			else
			{
				CreateNewProfile(inputUsername);
				loginState = LoginState.ManageProfile;
                inputUsername = string.Empty;
			}
		}
	}
	
	void DrawProfileManager()
	{
		GUILayout.BeginArea(RRect(0, 0, boxStyle.normal.background.width, boxStyle.normal.background.height, Alignment.MiddleCenter), boxStyle);
        TwitterLoginSegment();
        GUILayout.EndArea();
		if (GUI.Button(RRect(-155, 170, doneButtonStyle.normal.background.width, doneButtonStyle.normal.background.height, Alignment.MiddleCenter), Localizer.menus["AllProfilesHeader"], doneButtonStyle)) loginState = LoginState.AllProfiles;
	}
	
    void DrawProfileChooser()
	{
		GUILayout.BeginArea(RRect(0, 0, boxStyle.normal.background.width, boxStyle.normal.background.height, Alignment.MiddleCenter), boxStyle);
		GUILayout.Label(Localizer.menus["AllProfilesHeader"], boxLabelStyle);
		
		profileChooserScrollPosition = GUILayout.BeginScrollView(profileChooserScrollPosition, listScrollbarStyle);
		// Deletion is deferred until the loop ends, because removing from allProfiles during the
		// foreach would break the enumeration.
		string markedForDeletion = null;
		foreach(string s in allProfiles)
		{
			GUILayout.BeginHorizontal();
			if(GUILayout.Button(s, listNameButtonStyle))
			{
				// Picking a name makes it current and reloads the saved auth data before returning
				// to the manager screen.
				SetCurrentProfile(s);
				loginState = LoginState.ManageProfile;
			}
			if(GUILayout.Button("X", listDeleteButtonStyle))
			{
				markedForDeletion = s;
			}
			GUILayout.EndHorizontal();
		}
		
		if(markedForDeletion != null)
		{
			DeleteProfile(markedForDeletion);
		}
		GUILayout.EndScrollView();
		
		GUILayout.EndArea();
		
		
        if (!string.IsNullOrEmpty(currentProfile) && GUI.Button(RRect(-155, 170, doneButtonStyle.normal.background.width, doneButtonStyle.normal.background.height, Alignment.MiddleCenter), Localizer.menus["GenericCancelButton"], doneButtonStyle))
        {
            loginState = LoginState.ManageProfile;
        }

        if (GUI.Button(RRect(145, 170, doneButtonStyle.normal.background.width, doneButtonStyle.normal.background.height, Alignment.MiddleCenter), Localizer.menus["NewProfileButton"], doneButtonStyle))
        {
            loginState = LoginState.CreateProfile;
        }
    }


    protected void DrawTweeting()
    {
        // Until an account is linked, the send screen shows the same login segment as the profile
        // manager, and SendTweetProcess waits.
        if (m_AccessTokenResponse == null)
        {
            GUILayout.BeginArea(RRect(0, 0, boxStyle.normal.background.width, boxStyle.normal.background.height, Alignment.MiddleCenter), boxStyle);
            TwitterLoginSegment();
            GUILayout.EndArea();
        }
        else
        {
            GUILayout.BeginArea(RRect(0, 0, boxStyle.normal.background.width, boxStyle.normal.background.height, Alignment.MiddleCenter), boxStyle);
            GUILayout.Label(Localizer.menus["SendingTweet"], confirmMessageStyle);
            GUILayout.EndArea();
        }
    }

    protected void DrawTweetSent()
    {
        // tweetSentFade starts at 1 in OnPostTweet. With tweetFadeTime 1, a repaint with a deltaTime
        // of 0.5 s lowers it to 0.5, so the overlay fades out over about one second of frame time
        // and then closes itself; the other GUI events of a frame leave it.
        if (Event.current.type == EventType.Repaint)
            tweetSentFade -= Time.deltaTime / tweetFadeTime;
        GUI.color = new Color(0.5f, 0.5f, 0.5f, tweetSentFade);
        if (tweetSentFade <= 0)
        {
            loginState = LoginState.None;
        }

        GUILayout.BeginArea(RRect(0, 0, boxStyle.normal.background.width, boxStyle.normal.background.height, Alignment.MiddleCenter), boxStyle);
        GUILayout.Label(Localizer.menus["SentTweet"], confirmMessageStyle);
        GUILayout.EndArea();

        // Runs on the first pass of the sent screen, while the overlay is still fading.
        if (tweetCallback != null)
        {
            tweetCallback();
            tweetCallback = null;
        }
    }

	protected override void DrawGUI() 
	{
		// A negative depth draws this menu above GUI drawn at higher depths.
		GUI.depth = -20;

        switch (loginState)
        {
            // None and TweetSent return early, so the click-catching button below is drawn only
            // for the interactive screens.
            case LoginState.None:
                return;
            case LoginState.TweetSent:
                DrawTweetSent();
                return;
            case LoginState.CreateProfile:
                DrawNewProfileCreator();
                break;
            case LoginState.ManageProfile:
                DrawProfileManager();
                break;
            case LoginState.AllProfiles:
                DrawProfileChooser();
                break;
            case LoginState.Error:
                DrawError();
                break;
            case LoginState.Sending:
                DrawTweeting();
                break;
        }
		
		//this is a dummy button, only used to force a dummy control to receive the clicks before anything else does, that way the buttons don't pass through beyond.

		GUIStyle dummy = new GUIStyle();
		GUI.Button(StretchRect(0, 0, 0, 0), string.Empty, dummy);
	}

    /// <summary>
    /// The message is stored as pending before posting starts; OnPostTweet and the Done buttons
    /// clear it.
    /// </summary>
    public void SendTweet(string tweet, TweetCallback callback)
    {
        tweetCallback = callback;
        Statistics.SetGlobal(StringStat.pendingTweet, tweet);
        StartCoroutine(SendTweetProcess(tweet));
    }

    public IEnumerator SendTweetProcess(string tweet)
    {
        loginState = LoginState.Sending;
        // Yields one frame at a time until an access token appears or the player leaves the
        // Sending state, for example with Done, which sets None.
        while (m_AccessTokenResponse == null && loginState == LoginState.Sending)
        {
            yield return null;
        }

        // Posts only if a token exists and the state is still Sending, so leaving the screen
        // cancels the post without calling OnPostTweet.
        if (m_AccessTokenResponse != null && loginState == LoginState.Sending)
        {
            StartCoroutine(Twitter.API.PostTweet(tweet, consumer_key, consumer_secret, m_AccessTokenResponse, OnPostTweet));
        }
    }

    /// <summary>
    /// A saved request token takes priority: the method returns early, so the menu resumes at PIN
    /// entry and m_AccessTokenResponse keeps whatever value it already had. Otherwise the access
    /// token is loaded only when all four fields are non-empty, and set to null if any is missing.
    /// </summary>
    void LoadAuthData()
    {
        Twitter.RequestTokenResponse requestData = new Twitter.RequestTokenResponse();
        requestData.Token = Statistics.GetGlobal(StringStat.requestTokenToken, string.Empty);
        requestData.TokenSecret = Statistics.GetGlobal(StringStat.requestTokenSecret, string.Empty);

        Twitter.AccessTokenResponse accessData = new Twitter.AccessTokenResponse();
        accessData.ScreenName = Statistics.GetGlobal(StringStat.twitterTokenScreenName, string.Empty);
        accessData.Token = Statistics.GetGlobal(StringStat.twitterTokenToken, string.Empty);
        accessData.TokenSecret = Statistics.GetGlobal(StringStat.twitterTokenSecret, string.Empty);
        accessData.UserId = Statistics.GetGlobal(StringStat.twitterTokenUserID, string.Empty);

        if (string.IsNullOrEmpty(requestData.Token) || string.IsNullOrEmpty(requestData.TokenSecret))
        {
            print("No saved request token.");
            m_RequestTokenResponse = null;
        }
        else
        {
            print("Current user has a pending twitter auth.");
            m_RequestTokenResponse = requestData;
            return;
        }

        if (string.IsNullOrEmpty(accessData.ScreenName) || string.IsNullOrEmpty(accessData.Token) || string.IsNullOrEmpty(accessData.TokenSecret) || string.IsNullOrEmpty(accessData.UserId))
        {
            print("No saved userdata.");
            m_AccessTokenResponse = null;
            return;
        }
        print(string.Format("Loading saved userdata for user {0}", accessData.ScreenName));
        m_AccessTokenResponse = accessData;
    }

    /// <summary>
    /// Writes empty strings for whichever token is null, so LoadAuthData later sees that token as
    /// absent.
    /// </summary>
    void SaveAuthData()
    {
        if (m_RequestTokenResponse != null)
        {
            Statistics.SetGlobal(StringStat.requestTokenToken, m_RequestTokenResponse.Token);
            Statistics.SetGlobal(StringStat.requestTokenSecret, m_RequestTokenResponse.TokenSecret);
        }
        else
        {
            Statistics.SetGlobal(StringStat.requestTokenToken, string.Empty);
            Statistics.SetGlobal(StringStat.requestTokenSecret, string.Empty);
        }

        if (m_AccessTokenResponse != null)
        {
            Statistics.SetGlobal(StringStat.twitterTokenScreenName, m_AccessTokenResponse.ScreenName);
            Statistics.SetGlobal(StringStat.twitterTokenToken, m_AccessTokenResponse.Token);
            Statistics.SetGlobal(StringStat.twitterTokenSecret, m_AccessTokenResponse.TokenSecret);
            Statistics.SetGlobal(StringStat.twitterTokenUserID, m_AccessTokenResponse.UserId);
        }
        else
        {
            Statistics.SetGlobal(StringStat.twitterTokenScreenName, string.Empty);
            Statistics.SetGlobal(StringStat.twitterTokenToken, string.Empty);
            Statistics.SetGlobal(StringStat.twitterTokenSecret, string.Empty);
            Statistics.SetGlobal(StringStat.twitterTokenUserID, string.Empty);
        }
    }

    private void TwitterLoginSegment()
    {
        // Branches form a sequence: connect prompt, launching notice, PIN entry, linked account.
        // The launching check comes before the token checks, so the notice hides PIN entry until
        // browserLaunchTime passes.
        if (m_AccessTokenResponse == null && m_RequestTokenResponse == null)
        {
            if (!requestingRequestToken)
            {
                GUILayout.Label(Localizer.menus["ConnectTwitter"], boxLabelStyle);

                if (GUILayout.Button(string.Empty, tweetConnectStyle))
                {
                    requestingRequestToken = true;
                    StartCoroutine(Twitter.API.GetRequestToken(consumer_key, consumer_secret, OnRequestTokenCallback));
                }

                // This Rect is inside the layout area opened by the caller, so 320, 340 is
                // measured from the box's corner, not the screen's.
                if (GUI.Button(new Rect(320, 340, doneButtonStyle.normal.background.width, doneButtonStyle.normal.background.height), Localizer.menus["GenericDoneButton"], doneButtonStyle))
                {
                    Statistics.SetGlobal(StringStat.pendingTweet, string.Empty);
                    loginState = LoginState.None;
                }
            }
            else
            {
                GUILayout.Label(Localizer.menus["ContactingTwitter"], boxMaintextStyleNoBG);
                // Set every frame while waiting, so the timer counts from the last waiting frame.
                browserLaunchTime = Time.realtimeSinceStartup + browserLaunchDelay;
            }

        }
        else if (browserLaunchTime > Time.realtimeSinceStartup)
        {
            GUILayout.Label(Localizer.menus["LaunchingTwitter"], boxMaintextStyleNoBG);
            GUILayout.Label(Localizer.menus["LaunchingTwitterInfo"], boxLabelStyle);
        }
        else if (m_AccessTokenResponse == null && m_RequestTokenResponse != null)
        {
            if (!requestingAccessToken)
            {
                GUILayout.BeginVertical();
                GUILayout.Label(string.Empty, boxTweetLabelStyle);
                GUILayout.Label(Localizer.menus["EnterPin"], boxLabelStyle);
                GUILayout.EndVertical();

                inputTwitterpin = GUILayout.TextField(inputTwitterpin, boxInputStyle);

                if (GUILayout.Button(Localizer.menus["SubmitPin"], boxButtonStyle))
                {
                    requestingAccessToken = true;
                    StartCoroutine(Twitter.API.GetAccessToken(consumer_key,
                                                              consumer_secret,
                                                              m_RequestTokenResponse.Token,
                                                              inputTwitterpin,
                                                              OnAccessTokenCallback
                                                              )
                        );
                }

                if (GUI.Button(new Rect(320, 340, doneButtonStyle.normal.background.width, doneButtonStyle.normal.background.height), Localizer.menus["GenericCancelButton"], doneButtonStyle))
                {
                    // Cancelling drops the pending request token and saves that, returning the
                    // segment to the connect prompt.
                    m_RequestTokenResponse = null;
                    SaveAuthData();
                }
            }
            else
            {
                GUILayout.Label(Localizer.menus["AuthorizingTwitter"], boxLabelStyle);
            }
        }
        else if (m_AccessTokenResponse != null)
        {
            GUILayout.BeginVertical();
            GUILayout.Label(string.Empty, boxTweetLabelStyle);
            GUILayout.Label(Localizer.menus["CurrentTwitterProfile"], boxLabelStyle);
            GUILayout.EndVertical();

            GUILayout.Label(string.Format("@{0}", m_AccessTokenResponse.ScreenName), boxMaintextStyleNoBG);

            if (GUILayout.Button(Localizer.menus["ChangeTwitterButton"], boxButtonStyle))
            {
                // A freshly built response with no fields assigned is saved over the stored
                // account. The field is then set to null, so the connect prompt shows on the next
                // pass.
                m_AccessTokenResponse = new Twitter.AccessTokenResponse();
                SaveAuthData();
                m_AccessTokenResponse = null;
            }

            if (GUI.Button(new Rect(320, 340, doneButtonStyle.normal.background.width, doneButtonStyle.normal.background.height), Localizer.menus["GenericDoneButton"], doneButtonStyle))
            {
                loginState = LoginState.None;
                Statistics.SetGlobal(StringStat.pendingTweet, string.Empty);
            }
        }
    }

    private void OnRequestTokenCallback(bool success, Twitter.RequestTokenResponse response)
    {
        // Cleared before the success check, so the connect button comes back if the request fails.
        requestingRequestToken = false;
        if (success)
        {
            string dump = "OnRequestTokenCallback - succeeded";
            print(dump);

            // Saved at once, so a restart while the browser is open still resumes at PIN entry
            // through LoadAuthData.
            m_RequestTokenResponse = response;
            SaveAuthData();
            Twitter.API.OpenAuthorizationPage(response.Token);

        }
        else
        {
            print("OnRequestTokenCallback - failed.");
            ShowError(Localizer.menus["CantContactTwitterError"], LoginState.ManageProfile);
        }
    }

    private void OnAccessTokenCallback(bool success, Twitter.AccessTokenResponse response)
    {
        requestingAccessToken = false;
        if (success)
        {
            string dump = "OnAccessTokenCallback - succeeded";
            dump += "\n    UserId : " + response.UserId;
            dump += "\n    ScreenName : " + response.ScreenName;
            print(dump);

            m_AccessTokenResponse = response;
            // The request token is spent once exchanged. Clearing it and saving leaves only the
            // access token stored.
            m_RequestTokenResponse = null;
            SaveAuthData();
        }
        else
        {
            print("OnAccessTokenCallback - failed.");
            ShowError(Localizer.menus["TwitterAuthError"], LoginState.ManageProfile);
            // Dropping the request token sends the segment back to the connect prompt once the
            // error is accepted, now and after a restart.
            m_RequestTokenResponse = null;
            SaveAuthData();
        }

    }

    private void OnPostTweet(bool success)
    {
        print(string.Format("OnPostTweet - {0}", success ? "succeeded." : "failed."));
        if (success)
        {
            // Resets the fade to full opacity for DrawTweetSent. On failure, the error screen goes
            // back to None.
            loginState = LoginState.TweetSent;
            tweetSentFade = 1;
            Statistics.IncrementGlobal(IntStat.tweetsSent);
        }
        else
        {
            ShowError(Localizer.menus["SendTweetError"], LoginState.None);
        }

        Statistics.SetGlobal(StringStat.pendingTweet, string.Empty);
    }    
}
