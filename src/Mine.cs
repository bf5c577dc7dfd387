/*
 * Hidden mine on a plot. Stepping on it reveals the plot, remembers the plot and the character,
 * and starts a fuse. When the fuse ends in Update, Detonate spawns a blast set up from the plot's
 * lure and the triggerer. It also scars the plot, shakes the camera, marks the flag as detonated
 * and removes the mine. Once revealed, it reports a different ground kind.
 */
using UnityEngine;

public class Mine : GroundComponent {
	
	public float mineTriggerDelay = 0.8f;
	public GameObject explosionEffect;
	public MineBlast mineBlastPrefab;
	public string mineScarEffect = "MineDetonated_pma";
	public Doodad charredFlagModel;
	public AudioClip triggerSound;
	
	private bool triggered = false;
	private float explodeTime;
	private Plot parentPlot;
	private Character triggerer;
	/// <summary>
	/// Set by Reveal, which switches Kind from Mine to RevealedMine.
	/// </summary>
	private bool revealed = false;
	
	void Update () {
	
		if (triggered && Time.time > explodeTime) {
			Detonate ();
		}
		
		// Draws a red cross at the mine in debug views every frame.
		Debug.DrawLine(this.transform.position + new Vector3(-.25f, 0, -.25f), this.transform.position + new Vector3(.25f, 0, .25f), Color.red);
		Debug.DrawLine(this.transform.position + new Vector3(.25f, 0, -.25f), this.transform.position + new Vector3(-.25f, 0, .25f), Color.red);
	}
	
	public void Detonate() {
		
		// Detonate can be called without an earlier StepOn, so the plot is then looked up from the
		// mine's position.
		if (parentPlot == null) {
			parentPlot = Level.Field().NearestPlot(this.transform.position);
		}

		MineBlast blast = (MineBlast)Instantiate(mineBlastPrefab, this.transform.position, Quaternion.identity);
		
		Lure parentPlotLure = parentPlot.GetSurfaceComponent<Lure>();
		if( parentPlotLure != null ) {
			blast.wasFromLure = true;
		}
		
		// A blast triggered by the player kills the player instead of damaging them, and the plot
		// records the death.
		if( triggerer != null && triggerer.GetComponent<Player>() != null) {
			blast.wasTriggeredByPlayer = true;
			parentPlot.playerDiedHere = true;
		}
		
		parentPlot.AddEffect<PlotEffect>(mineScarEffect);
		parentPlot.AddDoodad(charredFlagModel);
		
		Camera.mainCamera.GetComponent<FollowCamera>().ShakeScreen(this.transform.position);
		Instantiate(explosionEffect, this.transform.position, Quaternion.identity);
		
		parentPlot.ChangeFlagStatus( Plot.FlagStatus.Detonated );
		Level.GetComboSystem().MineFlag( this.transform.position );
		
		Kill();
	}
	
	public override void StepOn(Character character, Plot parent) {
		// Steps during the fuse are ignored, so the first triggerer and start time stay.
		if (triggered) {
			return;
		}
		
		parent.Reveal();
		parentPlot = parent;
		triggerer = character;
		
		// Stepped on at time 10 with a delay of 0.8, the first Update after 10.8 detonates.
		explodeTime = Time.time + mineTriggerDelay;
		triggered = true;
		
		AudioSource.PlayClipAtPoint( triggerSound, transform.position );
	}
	
	public override GroundRules.Kind Kind() {
		if( revealed ) { return GroundRules.Kind.RevealedMine; }
		return GroundRules.Kind.Mine;
	}
	
	public override void Reveal() {
		base.Reveal();
		revealed = true;
	}
}
