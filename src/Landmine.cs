/*
 * Placed mine that arms itself on Start and plays its place sound. Its sprite animation advances
 * as the fuse runs. When the fuse ends it spawns a blast, shakes the camera and kills itself.
 */
using UnityEngine;

public class Landmine : SurfaceComponent
{
	public float mineTriggerDelay = 0.8f;
	public GameObject explosionEffect;
	public LandmineBlast mineBlastPrefab;
	public AudioClip placeSound;
	
	private bool triggered = false;
	private float explodeTime;
	
	public override void Start ()
	{
		base.Start ();
		explodeTime = Time.time + mineTriggerDelay;
		triggered = true;
		
		// Adds an AudioSource when the object has none, so the place sound can play.
		if( this.audio == null ) { gameObject.AddComponent<AudioSource>(); }
		
		this.audio.clip = placeSound;
		this.audio.Play();
	}
	
	void Update () 
	{	
		if (triggered && Time.time > explodeTime)
		{
			Instantiate(mineBlastPrefab, this.transform.position, Quaternion.identity);
			Camera.mainCamera.GetComponent<FollowCamera>().ShakeScreen(this.transform.position);
			Instantiate(explosionEffect, this.transform.position, Quaternion.identity);
			Kill();
		} else {
			AnimatedSpriteSheet spriteSheet = model.GetComponent<AnimatedSpriteSheet>();
			if( spriteSheet != null ) {
				// Fraction of the fuse left. For example, a delay of 0.8 with 0.2 left gives 0.25,
				// so the sprite shows at 0.75.
				float percentile = (explodeTime - Time.time)/mineTriggerDelay;
				spriteSheet.SetPercentile(1-percentile);
			}
		}
	}
}
