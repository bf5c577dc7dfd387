/*
 * End-of-level results screen. Start moves the saved current level on after a win and creates the
 * score tallies. ScaleInInterface waits for tallying to be cleared, then shows the win or lose
 * background, plays a sound and eases in the score backdrop, tweet text, tallies and bottom
 * buttons on a staggered timeline. Update and DrawGUI read those scale values each frame. The
 * Back, Next and tweet buttons end at LaunchNextLevel or LaunchMap, which may show a full-screen
 * ad before loading the map scene.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelEndMenu : BaseMenu {

    public GUIStyle backgroundStyle;
    public float backgroundFadeTime = 0.0f;

    /// <summary>
    /// Alpha of the background box, raised from 0 to 1 by FadeInBackground.
    /// </summary>
    float backgroundFade = 0.0f;

    public Texture2D winBackground;
    public Texture2D loseBackground;

    
    public float scaleInTime;
    Vector2 scale;
    float bloodsplashScale;
    float bottomButtonsScale;
    float scoreTalliesScale;
    float tweetButtonsScale;

    public AudioClip winSound;
    public AudioClip loseSound;

    public ScoreTallies scoreTalliesPrefab;
    [System.NonSerialized]
    public bool tallying = true;

    ScoreTallies scoreTallies;
    [System.NonSerialized]
    public int correctMinesCount;
    [System.NonSerialized]
    public int incorrectMinesCount;

    public GUIStyle levelTitleStyle;
    
    public GUIStyle tweetStyle;
    public GUIStyle tweetNextButtonStyle;

    public Texture2D scoreBackgroundSprite;
    public GUIStyle scoreText;

    bool fadeGui;
    /// <summary>
    /// GUI alpha, eased toward 1 or 0 by Update depending on fadeGui.
    /// </summary>
    float fullGuiFade;

    LoginMenu loginMenu;

    public GUIStyle backButtonStyle;
    public GUIStyle nextButtonStyle;

    void Start() {
        loginMenu = GameObject.Find("TheLoginMenu").GetComponent<LoginMenu>();
        if (Statistics.LevelGet(IntStat.levelCompleted) == 1) {
            if (!string.IsNullOrEmpty(GameSettings.l.NEXT)) {
                Statistics.SetGlobal(StringStat.currentLevel, GameSettings.l.NEXT);
            }
        }

        // In a demo build, if the next level is not a demo level, the current level is set back to
        // this one and MapMenu.showEndUpsellOnNextLoad is set.
        if (DemoMaster.DEMO_VERSION && !GameSettings.g.GetLevel(GameSettings.l.NEXT).DEMO) {
            Statistics.SetGlobal(StringStat.currentLevel, GameSettings.l.LEVELID);
            MapMenu.showEndUpsellOnNextLoad = true;
        }

        StartCoroutine(ScaleInInterface());
        bottomButtonsScale = 0;

        scoreTallies = (ScoreTallies) Instantiate(scoreTalliesPrefab);
        scoreTallies.alignment = Alignment.BottomCenter;
    }

    IEnumerator FadeInBackground () {
        while (backgroundFade < 1.0f) {
            // A zero backgroundFadeTime makes this step non-finite, so the loop ends after one
            // pass and the line below pins the value to 1.
            backgroundFade += Time.deltaTime / backgroundFadeTime;
            yield return null;
        }
        backgroundFade = 1;
    }

    IEnumerator ScaleInInterface () {
        // Everything below waits until other code sets tallying to false.
        while(tallying) {
            yield return null;
        }

        Debug.Log("Revealed: -- :: " +Statistics.LevelGet(IntStat.minesRevealed));
        Debug.Log("Detonated: -- :: " + Statistics.LevelGet(IntStat.minesDetonated));
        Debug.Log("Flagged: " + correctMinesCount + " :: " + Statistics.LevelGet(IntStat.minesCleared));
        Debug.Log("Incorrect: " + incorrectMinesCount + " :: " + Statistics.LevelGet(IntStat.minesIncorrectlyGuessed));
        Debug.Log("Zombies: -- :: " + Statistics.LevelGet(IntStat.zombiesKilled));
        Debug.Log("Deaths: -- :: " + Statistics.LevelGet(IntStat.deaths));


        StartCoroutine(FadeInBackground());

        if (Statistics.LevelGet(IntStat.levelCompleted) == 1) {
            backgroundStyle.normal.background = winBackground;
        } else {
            backgroundStyle.normal.background = loseBackground;
        }

        yield return new WaitForSeconds(scaleInTime);

        float t = 0.0f;

        if (Statistics.LevelGet(IntStat.levelCompleted) == 1) {
            AudioSource.PlayClipAtPoint(winSound, Vector3.zero, 0.55f);
        } else {
            AudioSource.PlayClipAtPoint(loseSound, Vector3.zero, 0.55f);
        }


        if (CheatsMenu.autoplay) {
            Debug.Log("Autolaunching next level");
            StartCoroutine(DelayLaunchNextLevel(3.0f));
        }

        // Runs for the life of the menu; t counts seconds since the sound played.
        while (true) {
            float bloodspeed = 0.1f;
            // Lerp clamps, so the splash grows from 0 to full width in 0.1 s (0.5 at t = 0.05).
            // The t bound of 10 only chooses between this and the constant 1.
            if (t < 1.0f / bloodspeed) {
                bloodsplashScale = Mathf.Lerp(0, 1, t / bloodspeed);
            } else {
                bloodsplashScale = 1;
            }

            // From 1 s the tweet row closes a tenth of its remaining gap per frame, with at least
            // 0.002 per step: 0, 0.1, 0.19, 0.271, and so on, until it reaches or passes 1 and is
            // pinned there. Tallies follow from 2 s and bottom buttons from 3 s.
            if (t > 1) {
                if (tweetButtonsScale < 1) {
                    float diff = Mathf.Max((1 - tweetButtonsScale) * 0.1f, 0.002f);
                    tweetButtonsScale = diff + tweetButtonsScale;
                }
                else {
                    tweetButtonsScale = 1;
                }
            }

            if (t > 2) {
                if (scoreTalliesScale < 1) {
                    float diff = Mathf.Max((1 - scoreTalliesScale) * 0.1f, 0.002f);
                    scoreTalliesScale = diff + scoreTalliesScale;
                }
                else {
                    scoreTalliesScale = 1;
                }
            }

            if (t > 3) {
                if (bottomButtonsScale < 1) {
                    float diff = Mathf.Max((1 - bottomButtonsScale) * 0.1f, 0.002f);
                    bottomButtonsScale = diff + bottomButtonsScale;
                }
                else {
                    bottomButtonsScale = 1;
                }
            }
            
            yield return null;

            t += Time.deltaTime;
        }
    }

    IEnumerator DelayLaunchNextLevel (float seconds) {
        yield return new WaitForSeconds(seconds);
        LaunchNextLevel();
    }

    override protected void Update () {
        base.Update();

        // Tallies slide from y 200 to -230 as scoreTalliesScale goes from 0 to 1.
        scoreTallies.position = new Vector2(0, Mathf.Lerp(200, -230, scoreTalliesScale));

        if (fadeGui) {
            // Either direction takes scaleInTime seconds to cross the full 0 to 1 range and clamps
            // at the ends.
            fullGuiFade = Mathf.Max(fullGuiFade - Time.deltaTime / scaleInTime, 0.0f);
        }
        else {
            fullGuiFade = Mathf.Min(fullGuiFade + Time.deltaTime / scaleInTime, 1.0f);
        }
        scoreTallies.Set(correctMinesCount, Statistics.LevelGet(IntStat.minesGenerated), incorrectMinesCount, Statistics.LevelGet(IntStat.zombiesKilled), GameSettings.l.goldZombieAmount, Statistics.LevelGet(IntStat.deaths), GameSettings.l.bronzeDeathsAmount);
    }

    protected override void DrawGUI () {
        GUI.color = new Color(1, 1, 1, fullGuiFade);
        // Only the background box uses backgroundFade; the tint is set back to opaque right after
        // it.
        GUI.backgroundColor = new Color(1, 1, 1, backgroundFade);
        GUI.Box(StretchRect(0, 0), string.Empty, backgroundStyle);
        GUI.backgroundColor = new Color(1, 1, 1, 1);
        GUIStyle style = new GUIStyle();
        style.normal.background = scoreBackgroundSprite;

        // Only the width scales with bloodsplashScale; the x argument stays at minus half the full
        // width.
        GUI.Box(RRect((-scoreBackgroundSprite.width / 2.0f), 100, scoreBackgroundSprite.width * bloodsplashScale, scoreBackgroundSprite.height, Alignment.MiddleCenter, Alignment.TopLeft), string.Empty, style);


        if (GameSettings.l.levelType == LevelSettings.LevelType.Linear) {
            DrawStoryGUI();
        } else {
            DrawClassicGUI();
        }
        GUI.color = Color.white;

        // Buttons start 150 units below their rest place and slide up as bottomButtonsScale
        // reaches 1.
        if (GUI.Button(RRect(0, Mathf.Lerp(150.0f, 0.0f, bottomButtonsScale), backButtonStyle.normal.background.width, backButtonStyle.normal.background.height, Alignment.BottomLeft), Localizer.menus["BackToMapButton"], backButtonStyle)) {
            Click();
            Destroy(this.gameObject);
            Destroy(scoreTallies.gameObject);
            LaunchMap();
        }

        if (Statistics.LevelGet(IntStat.levelCompleted) == 1) {
            if (GUI.Button(RRect(-10, Mathf.Lerp(150.0f, -10.0f, bottomButtonsScale), nextButtonStyle.normal.background.width, nextButtonStyle.normal.background.height, Alignment.BottomRight), Localizer.menus["NextButton"], nextButtonStyle)) {
                LaunchNextLevel();
            }
        }

    }

    void LaunchNextLevel() {
        // A null NEXT loads the end scene; otherwise the menu and its tallies are destroyed and
        // LaunchMap runs.
        string next = GameSettings.l.NEXT;
        if (next != null) {
            // In demo builds this follows NEXT links until it reaches a demo level or the chain
            // ends.
            while (DemoMaster.DEMO_VERSION && next != null && !GameSettings.g.GetLevel(next).DEMO) {
                next = GameSettings.g.GetLevel(next).NEXT;
			}
            Destroy(this.gameObject);
            Destroy(scoreTallies.gameObject);
            LaunchMap();
        } else {
			Application.LoadLevel("end");
        }
    }

    void LaunchMap() {
        // When a full-screen ad is ready, the banner is removed and the ad is shown. The map loads
        // only once the ad-dismissed event fires.
        if(MobclixAndroid.ADS_ENABLED && MobclixAndroid.isFullScreenAdReady()) {
                MobclixAndroidManager.fullScreenAdDismissedEvent += MapAfterFullscreenAd;
                MobclixManager.DestroyBanner();
                MobclixManager.DisplayFullscreenAd();
        } else {       
            Application.LoadLevel("map");
        }
    }

    void MapAfterFullscreenAd() {
        // Unsubscribes first so a later dismissal does not load the map again.
        MobclixAndroidManager.fullScreenAdDismissedEvent -= MapAfterFullscreenAd;
        Application.LoadLevel("map");
    }

    Rect CenteredImage (float x, float y, Texture2D image) {
        // Rect of the image's size centred on (x, y); for example, a 64x32 image at (100, 100)
        // gives (68, 84, 64, 32).
        return new Rect(x - image.width / 2.0f, y - image.height / 2.0f, image.width, image.height);
    }

    void DrawStoryGUI () {
        string levelTitle = GameSettings.l.name;
        // A win replaces the level name with the localized passed title.
        if (Statistics.LevelGet(IntStat.levelCompleted) == 1) {
            levelTitle = Localizer.menus["LevelPassed"];
        }

        GUI.Label(RRect(0, 0, 600, 75, Alignment.TopCenter), levelTitle, levelTitleStyle);
        GUI.Label(RRect(0, 80, 100, 50, Alignment.TopCenter), Statistics.LevelGet(IntStat.totalScoreAttained).ToString(), scoreText);

        // Tweet text and button slide from -200 to their rest places as tweetButtonsScale goes to
        // 1.
        GUI.Label(RRect(0, Mathf.Lerp(-200, 140, tweetButtonsScale), 600, 500, Alignment.TopCenter), GameSettings.l.tweet, tweetStyle);

        if (!DemoMaster.DEMO_VERSION && GUI.Button(RRect(0, Mathf.Lerp(-200, 245, tweetButtonsScale), tweetNextButtonStyle.normal.background.width, tweetNextButtonStyle.normal.background.height, Alignment.TopCenter), Localizer.menus["TweetButton"], tweetNextButtonStyle)) {

            string tweet = GameSettings.l.tweet + " " + GameSettings.l.tweetSuffix;

            // LaunchNextLevel is handed to SendTweet as a callback.
            loginMenu.SendTweet(tweet, LaunchNextLevel);
        }
    }
	
	void DrawClassicGUI () {
	}
}
