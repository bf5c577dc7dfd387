/*
 * Sets up the goal tile: it reveals the surrounding plots, marks the tile with an effect, loops an
 * ambient sound, and wins the level when the player steps on it. SwapOutPlayer must run before
 * ActivateDetonator and DisplayVictoryPose, since it creates the victory girl they drive.
 */
using UnityEngine;

public class HomeBase : SurfaceComponent {
	
	public GameObject objectiveModelPrefab;
	public AudioClip pickupSound;
	
	public AudioClip ambientSound;
	
	public VictoryGirl victoryGirlModel;
	public GameObject victoryFlowersModel;
	
	private VictoryGirl victoryGirl;
	
	public GameObject victoryCameraTarget;
	
	private string objectiveEffect = "objective_glow_apma";
	
	public override void Start() {
		base.Start();
		// Sparkles look this object up by this name when no player exists.
		name = "HomeBase";
		Statistics.Increment(IntStat.objectivesSpawned);
		//Make everything around the objective!
		Plot posPlot = Level.Field().NearestPlot(transform.position);
		posPlot.Reveal();
		foreach(Plot curNode in Level.Field().GetNearbyNodes(posPlot.X, posPlot.Y))
			curNode.Reveal();
		
		Debug.LogWarning("Adding effect to home base!!");
		posPlot.AddUniqueEffect<PlotEffect>(objectiveEffect);
		
		// The ambient sound needs an AudioSource, so one is added if the object has none.
		if(audio == null) {
			gameObject.AddComponent<AudioSource>();
		}
		audio.clip = ambientSound;
		audio.loop = true;
		audio.Play();
		
		InitializeModel(objectiveModelPrefab);
	}
	
	public override void StepOn(Character character, Plot parent) {
		base.StepOn(character, parent);
		Player player = character.GetComponent<Player>();
		if(player != null) {
			Statistics.Increment(IntStat.objectivesCollected);
			AudioSource.PlayClipAtPoint(pickupSound, transform.position);
			Level.Win();

		}
	}
	
	public void SwapOutPlayer() {
		victoryCameraTarget = new GameObject();
		victoryCameraTarget.transform.position = transform.position + new Vector3(0f, 0.7f, 0f);
		//Use little girl for wining myspace pose!
		victoryGirl = (VictoryGirl) Instantiate(victoryGirlModel, transform.position, transform.rotation);
		
		// The girl takes the player's place in the victory sequence, while the goal model and its
		// first child are hidden.
		Level.Player().Remove();
		
		model.renderer.enabled = false;
		model.transform.GetChild(0).gameObject.active = false;
	}
	
	public void ActivateDetonator() {
		AnimatedSpriteSheet ass = victoryGirl.Model().GetComponent<AnimatedSpriteSheet>();
		// Animation 1 is defined by VictoryGirl when it starts.
		ass.PlayAnimation(1);
	}
	
	public void DisplayVictoryPose() {
		victoryGirl.InitializeModel(victoryGirl.secondModelReference);
	}
}
