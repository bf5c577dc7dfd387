/*
 * Draws three trophies, for tries, mines and zombies, around a position, with headings and counts
 * above them when showFull is set. The ranks come from MedalRank over live counts once the
 * seven-argument Set has run, and otherwise from the fixed ranks passed to the three-argument Set.
 * Each rank indexes a four-texture trophy array.
 */
using UnityEngine;

public class ScoreTallies : ResolutionIndependentMenu {
	/// <summary>
	/// Thresholds for MedalRank; a portion must be strictly greater than total times the ratio.
	/// </summary>
	public const float bronzeRatio = 0.0001f;
	public const float silverRatio = 0.5f;
	public const float goldRatio = 0.99f;
	
	public Texture2D[] minesTrophies;
	public Texture2D[] zombiesTrophies;
	public Texture2D[] triesTrophies;
	
	public GUIStyle mineCountsStyle;
	private GUIStyle mineCountsRightStyle;
	public GUIStyle incorrectMineCountsStyle;
	
	public GUIStyle mineCountsShadowStyle;
	
	public GUIStyle completionTipStyle;
	
	public bool showFull = true;
	public float scale = 1;
	
	/// <summary>
	/// Only the seven-argument Set sets this. Until then the headings and counts are not drawn and
	/// the trophies use the stored medal ranks.
	/// </summary>
	private bool hasBeenSet;
	
	[System.NonSerialized]
	public Vector2 position;
	[System.NonSerialized]
	public Alignment alignment;
	
	public int numCorrect;
	public int totalCorrect;
	public int numIncorrect;
	public int numZombies;
	public int totalZombies;
	public int numDeaths;
	public int totalDeaths;
	
	private int minesMedal;
	private int deathsMedal;
	private int zombiesMedal;
	
	protected override void Awake () {
		if(minesTrophies.Length != 4) Debug.LogError("Must have 4 mine trophy images!", this);
		if(zombiesTrophies.Length != 4) Debug.LogError("Must have 4 zombie trophy images!", this);
		if(triesTrophies.Length != 4) Debug.LogError("Must have 4 tries trophy images!", this);
		
		// A right-aligned copy of the count style, so the correct count can sit flush against the
		// incorrect count.
		mineCountsRightStyle = new GUIStyle(mineCountsStyle);
		mineCountsRightStyle.alignment = TextAnchor.MiddleRight;
		
		base.Awake();
	}
	
	public void Set(int minesMedal, int deathsMedal, int zombiesMedal){
		this.minesMedal = minesMedal;
		this.deathsMedal = deathsMedal;
		this.zombiesMedal = zombiesMedal;
	}
	
	public void Set (int numCorrect, int totalCorrect, int numIncorrect, int numZombies, int totalZombies, int numDeaths, int totalDeaths) {
		this.numCorrect = numCorrect;
		this.totalCorrect = totalCorrect;
		this.numIncorrect = numIncorrect;
		this.numZombies = numZombies;
		this.totalZombies = totalZombies;
		this.numDeaths = numDeaths;
		this.totalDeaths = totalDeaths;
		
		hasBeenSet = true;
	}
	
	/// <summary>
	/// For a total of 10, a portion of 10 gives gold 3, 6 to 9 give silver 2, 1 to 5 give bronze 1,
	/// and 0 or less gives 0. With a total of 0, any positive portion counts as gold.
	/// </summary>
	public static int MedalRank(int portion, int total){
		int rank = 0;
		
		if(portion > total*goldRatio){
			rank = 3;
		} else if(portion > total*silverRatio){
			rank = 2;
		} else if(portion > total*bronzeRatio){
			rank = 1;
		}
		
		return rank;
	}
	
	protected override void DrawGUI () {
		GUI.depth = -11;
		
		//contents
		if(hasBeenSet){
			if(showFull){
				float completionWidth = completionTipStyle.normal.background.width;
				float completionHeight = completionTipStyle.normal.background.height;
				
				GUI.Label(RRect(position.x - 200, position.y - 155, completionWidth*scale, completionHeight*scale, alignment, Alignment.TopCenter), Localizer.menus["TriesScore"], completionTipStyle);
				GUI.Label(RRect(position.x, position.y - 155, completionWidth*scale, completionHeight*scale, alignment, Alignment.TopCenter), Localizer.menus["MinesScore"], completionTipStyle);
				GUI.Label(RRect(position.x + 200, position.y - 155, completionWidth*scale, completionHeight*scale, alignment, Alignment.TopCenter), Localizer.menus["ZombiesScore"], completionTipStyle);

				// numDeaths plus 1 is shown as the number of tries.
				GUI.Label(RRect(position.x - 200, position.y - 100, 200, 200, alignment, Alignment.MiddleCenter), (numDeaths+1).ToString(), mineCountsStyle);
				// When there are incorrect marks, the correct count is right-aligned and the minus
				// count left-aligned at the same point, so they read side by side.
				if(numIncorrect > 0){
					GUI.Label(RRect(position.x, position.y - 100, 200*scale, 200*scale, alignment, Alignment.MiddleRight), numCorrect.ToString(), mineCountsRightStyle);
					GUI.Label(RRect(position.x, position.y - 100, 200*scale, 200*scale, alignment, Alignment.MiddleLeft), "-"+numIncorrect.ToString(), incorrectMineCountsStyle);
				}else{
					GUI.Label(RRect(position.x, position.y - 100, 200*scale, 200*scale, alignment, Alignment.MiddleCenter), numCorrect.ToString(), mineCountsStyle);
				}
				GUI.Label(RRect(position.x + 200, position.y - 100, 200, 200, alignment, Alignment.MiddleCenter), numZombies.ToString(), mineCountsStyle);
			}
		}
		
		//trophies
		
		int deaths = 0;
		int mines = 0;
		int zombies = 0;
		
		if(hasBeenSet){
			// Deaths avoided out of totalDeaths sets the tries rank. Incorrect marks are
			// subtracted from correct ones, so a negative result ranks 0.
			int dif = totalDeaths - numDeaths;
			deaths = MedalRank(dif, totalDeaths);
			mines = MedalRank(numCorrect - numIncorrect, totalCorrect);
			zombies = MedalRank(numZombies, totalZombies);
			
		}else{
			deaths = deathsMedal;
			mines = minesMedal;
			zombies = zombiesMedal;
		}
		
		// Each rank, 0 to 3, indexes a trophy array that Awake expects to hold exactly four
		// textures.
		GUI.DrawTexture(RRect(position.x - 200*scale, position.y, triesTrophies[deaths].width*scale, triesTrophies[deaths].height*scale, alignment, Alignment.MiddleCenter), triesTrophies[deaths]);
		GUI.DrawTexture(RRect(position.x + 0*scale, position.y, minesTrophies[mines].width*scale, minesTrophies[mines].height*scale, alignment, Alignment.MiddleCenter), minesTrophies[mines]);
		GUI.DrawTexture(RRect(position.x + 200*scale, position.y, zombiesTrophies[zombies].width*scale, zombiesTrophies[zombies].height*scale, alignment, Alignment.MiddleCenter), zombiesTrophies[zombies]);
	}
}
