/*
 * Launches a sparkle upward, then steers it to the player, or to the HomeBase object when there is
 * no player, and adds or removes a coin when it arrives.
 */
using UnityEngine;
using System.Collections;

public class Sparkle : ModelBehavior {
	
	private Vector3 launchVector;
	
	public Material negaMaterial;
	
	/// <summary>
	/// Grows by deltaTime / movementShiftTime each frame and shifts the motion from launch toward
	/// pull to the target.
	/// </summary>
	public float movementRatio = -0.4f;
	public float movementShiftTime = 0.8f;
	public float launchVelocity = 0.5f;
	public float movementFraction = 0.1f;
	
	public float spawnHeight = 0.05f;
	public float endHeight = 0.5f;
	public float endHeightVariation = 0.2f;
	
	private bool negative = false;
	private Transform target;
	
	public AudioClip pickupSound;
	
	public override void Start () {
		base.Start();
	}
	
	public IEnumerator MakeSound() {
		// Waits a random 0 to 0.4 s before playing the sound.
		yield return new WaitForSeconds(Random.value * 0.4f);
		AudioSource.PlayClipAtPoint(pickupSound, transform.position);
	}
	
	public void Init(Vector3 position) {
		this.Init(position, false);
	}
	
	public void Init(Vector3 position, bool negative) {
		this.negative = negative;
		
		if(negative) {
			model.renderer.sharedMaterial = negaMaterial;
			Debug.LogWarning("NEGASTAR!!");
		}
		transform.position = position;
		launchVector = Random.insideUnitSphere;
		launchVector.y = Mathf.Abs(launchVector.y);
	}
	
	// Update is called once per frame
	private void Update () {
		
		//Try to get a target
		if(target == null) {
			if(Level.Player() != null) {
				target = Level.Player().transform;
			} else {
				GameObject homeBase = GameObject.Find("HomeBase");
				target = homeBase != null ? homeBase.transform : null;
			}
		}
		
		// The launch scale stays 1 while movementRatio is at or below 0 and fades to 0 at 1; with
		// the defaults, those points come 0.32 s and 1.12 s after spawn.
		Vector3 launchMotion = launchVector * launchVelocity * Time.deltaTime * Mathf.Clamp01(1 - movementRatio);
		
		//If there's a target, try to go to it
		if(target != null) {
			Vector3 targetMotion = new Vector3(target.position.x, 0.5f, target.position.z) - transform.position;
			
			//If we've traveled close enough to the target, collect!
			if(targetMotion.sqrMagnitude < 0.25f) {
				Collect();
			}
			
			// The pull scales with movementRatio squared: 0.16 at spawn, 0 at 0.32 s and full from
			// 1.12 s. Each frame covers at most 0.3 of the remaining distance.
			Vector3 pullVelocity = targetMotion * Mathf.Min((movementFraction * Time.deltaTime), 0.3f) * Mathf.Clamp01(movementRatio * movementRatio);
			transform.position += launchMotion + pullVelocity;
			
		//If the target is not there, just fade-out and collect
		} else {
			transform.position += launchMotion;
			if(movementRatio >= 1f) {
				Collect();
			}
		}
		
		//Advance the motion!
		movementRatio += Time.deltaTime / movementShiftTime;
	}
	
	void Collect() {
		Level.GetInventory().CollectCoin(negative ? -1 : 1);
		AudioSource.PlayClipAtPoint(pickupSound, transform.position);
		Destroy(gameObject);
	}
}
