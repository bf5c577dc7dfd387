/*
 * Mystery pickup that cycles its icon through the level's powerup list every half second and
 * pulses glow rings on its plot. Awake maps items to icons and sounds from inspector fields and
 * copies the level list, destroying itself if the list is empty. Start creates a pool of glow
 * effects that Update restarts in turn. A player who steps on it gets a random item, picks up its
 * sound and icon, and clears the plot and glows.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerupSpinner : Powerup {

	private List<Inventory.Item> currentPowerups;
	private int currentIndex = 0;
		
	public string shotgunIcon;
	public string bombIcon;
	public string lureIcon;
	public string revealerIcon;
	public string healthIcon;
	
	public AudioClip shotgunSound;
	public AudioClip bombSound;
	public AudioClip lureSound;
	public AudioClip revealerSound;
	public AudioClip healthSound;
	
	private List<PlotEffect> glowEffects;
	private int glowEffectIndex;
	public PickupPlotEffect pickupEffect;
	public string glowEffect = "powerup_glow_apma";
	
	private Dictionary<Inventory.Item, string> icons;
	private Dictionary<Inventory.Item, AudioClip> sounds;
	
	/// <summary>
	/// Seconds between icon changes. nextSpin is topped up rather than reset, so leftover time
	/// carries over.
	/// </summary>
	private float spinDelay = 0.5f;
	private float nextSpin = 0.0f;
	
	/// <summary>
	/// Seconds between glow pulses. This also sets how many glow effects Start creates.
	/// </summary>
	private float glowDelay = 0.5f;
	private float nextGlow = 0.0f;

	public override void Awake ()
	{		
		//Setup the icons and sounds
		icons = new Dictionary<Inventory.Item, string>();
		icons[Inventory.Item.Shotgun] = shotgunIcon;
		icons[Inventory.Item.Landmine] = bombIcon;
		icons[Inventory.Item.Lure] = lureIcon;
		icons[Inventory.Item.Revealer] = revealerIcon;
		icons[Inventory.Item.Health] = healthIcon;
		
		sounds = new Dictionary<Inventory.Item, AudioClip>();
		sounds[Inventory.Item.Shotgun] = shotgunSound;
		sounds[Inventory.Item.Landmine] = bombSound;
		sounds[Inventory.Item.Lure] = lureSound;
		sounds[Inventory.Item.Revealer] = revealerSound;
		sounds[Inventory.Item.Health] = healthSound;
		
		base.Awake();
		
		// With no powerups there is nothing to cycle, so the object is destroyed before
		// currentPowerups is created.
		if( Level.GetLevelElements().powerups == null || Level.GetLevelElements().powerups.Length == 0 ) {
			Debug.LogError("WHOOPS! This level does not have any powerups specified!");
			Destroy(this.gameObject);
			return;
		}
		
		currentPowerups = new List<Inventory.Item>(Level.GetLevelElements().powerups);
	}
	
	public override void Start ()
	{
		base.Start();
		
		// One effect per pulse over a receding lifetime: 1.5 / 0.5 gives 3 effects.
		int glowEffectCount = Mathf.CeilToInt(ReceedingPlotEffect.lifetime / glowDelay);
		glowEffects = new List<PlotEffect>();
		
		while( glowEffects.Count < glowEffectCount ) {
			// All the glows share the plot nearest the spinner and are started later, one at a
			// time, by Init in Update.
			PlotEffect e = Level.Field().NearestPlot(transform.position).AddEffect<ReceedingPlotEffect>(glowEffect);
			glowEffects.Add( e );
		}
	}
	
	protected override void Update() {
		
		//Update the spin comp
		nextSpin -= Time.deltaTime;
		if( nextSpin <= 0 ) {
			// Wraps to 0 after the last entry. With 3 powerups the index goes 0, 1, 2, 0.
			currentIndex = (currentIndex + 1);
			
			if( currentIndex >= currentPowerups.Count ) {
				currentIndex = 0;
			}
			
			nextSpin += spinDelay;
		}
		// The texture is set every frame, so the shown icon always matches currentIndex.
		model.GetComponent<AtlasSprite>().ChangeTexture(icons[currentPowerups[currentIndex]]);
		
		//Update the glow effect
		nextGlow -= Time.deltaTime;
		// Restarts the next effect every 0.5 s. With three effects, each runs its full 1.5 s
		// before reuse.
		if( nextGlow <= 0 ) {
			nextGlow += glowDelay;
			
			glowEffects[glowEffectIndex].Init();
			
			glowEffectIndex = (glowEffectIndex+1) % glowEffects.Count;
		}
		
		base.Update();
	}
	
	public override void StepOn(Character character, Plot parent) {
		
		if( character.GetComponent<Player>() != null ) {
			// The reward is drawn at random from the whole list, not taken from the icon on show.
			// The integer Random.Range excludes its upper bound, so every index is possible.
			Inventory.Item selectedPowerup = currentPowerups[Random.Range(0, currentPowerups.Count)];
			Level.GetInventory().AdjustCount(selectedPowerup, 1);
			// Replacing pickupSound before base.StepOn makes the base class play the reward's
			// sound.
			pickupSound = sounds[selectedPowerup];
			
			PickupPlotEffect pickupEffectObj = (PickupPlotEffect)Instantiate(pickupEffect, transform.position, Quaternion.identity);
			pickupEffectObj.SetIcon( icons[selectedPowerup] );
			
			parent.SetSurfaceComponent(null);
			
			// The glows belong to the plot, not to this object, so they must be removed
			// explicitly.
			foreach(PlotEffect e in glowEffects) {
				e.Remove();
			}
		}
		
		base.StepOn(character, parent);
	}
}
