/*
 * A floating text pop-up with an optional icon. Awake wraps it in a camera-facing parent, and Set
 * fills in the text and icon. BounceOnce shows it after a queue delay, bounces it, holds it and
 * then destroys it. Static fields pace pop-ups and escalate combo sounds across all instances.
 */
using UnityEngine;
using System.Collections;

public class ComboEffect : MonoBehaviour {

	public enum Kind {
		Flag,
		Kill,
		Progress,
		Text,
		Score
	}
	
	public AudioClip[] comboSounds;
	private static int lastComboSoundIndex;
	private static float lastComboSoundTime;
	
	public AudioClip progressSound;
	
	public GameObject flagModel;
	public GameObject progressModel;
	public GameObject killModel;
	
	private GameObject model;
	
	private TextMesh mainText;
	private TextMesh shadowText;
	
	public Material positiveFontMaterial;
	public Material negativeFontMaterial;
	
	public float delayTime = 0.3f;

	
	/// <summary>
	/// A shared start slot; each new pop-up starts at least delayTime after the previous one.
	/// </summary>
	private static float lastStartTime = 0;
	private void Awake() {
		GameObject group = new GameObject("ComboParent");
		group.transform.position = transform.position;
		// The animations move and rotate the parent, so the text keeps its 1.5 offset above it.
		transform.parent = group.transform;
		group.transform.rotation = Camera.main.transform.rotation;
				
		transform.position = group.transform.position + new Vector3(0, 1.5f, 0);
		
		mainText = GetComponent<TextMesh>();
		shadowText = transform.GetChild(0).GetComponent<TextMesh>();
	}
	
	public void Set(Kind kind, string text) {	
		mainText.text = text;
		shadowText.text = text;
		
		if(kind == Kind.Flag) {
			model = (GameObject) Instantiate(flagModel);
		} else if(kind == Kind.Kill) {
			model = (GameObject) Instantiate(killModel);
		} else if(kind == Kind.Progress) {
			model = (GameObject) Instantiate(progressModel);
		} else if(kind == Kind.Score) {
			// Score text is coloured by its sign; unsigned text keeps the prefab material.
			if(text.StartsWith("+")) {
				renderer.sharedMaterial = positiveFontMaterial;
			} else if(text.StartsWith("-")) {
				renderer.sharedMaterial = negativeFontMaterial;
			}
		}
		
		if(model != null) {
			model.transform.parent = transform;
			model.transform.localPosition = new Vector3(0, 0, 0.2f);
		}
		
		StartCoroutine(BounceOnce());
	}
	
	//A function to play a combo effect
	private IEnumerator BounceOnce() {
		// For example, three pop-ups created at 10 s with delayTime 0.3 start at 10, 10.3 and 10.6
		// s, hidden until then.
		float startTime = Mathf.Max(Time.time, lastStartTime + delayTime);
		lastStartTime = startTime;
		
		float initialDelay = startTime - Time.time;
		renderer.enabled = false;
		shadowText.renderer.enabled = false;
		if(model != null) {
			model.renderer.enabled = false;
		}
		
		yield return new WaitForSeconds(initialDelay);
		
		AudioSource.PlayClipAtPoint(comboSounds[NextComboSoundIndex()], transform.position);
		
		renderer.enabled = true;
		shadowText.renderer.enabled = true;
		if(model != null) {
			model.renderer.enabled = true;
			AnimatedSpriteSheet ass = model.GetComponent<AnimatedSpriteSheet>();
			if(ass != null) {
				ass.PlayAnimation(1);
				ass.PlayAnimation(0);
			}
		}
			
		float bounceDuration = 0.3f;
		float t = 0f;
		while(t < 1f) {
			// This sets the world height, not an offset: the parent rises from 0 to 0.25 halfway
			// through the 0.3 s bounce and ends at 0.
			transform.parent.position = new Vector3(transform.parent.position.x, 
				Mathf.Sin(t * Mathf.PI) * 0.25f, transform.parent.position.z);
			
			t += Time.deltaTime / bounceDuration;
			yield return null;
		}
		transform.parent.position = new Vector3(transform.parent.position.x, 0, transform.parent.position.z);
		
		float holdDuration = 1.5f;
		yield return new WaitForSeconds(holdDuration);
		
		// Destroying the parent removes this pop-up and its icon too.
		Destroy(transform.parent.gameObject);
	}
	private IEnumerator Swoosh() {
		float startTime = Mathf.Max(Time.time, lastStartTime + delayTime);
		lastStartTime = startTime;
		
		float initialDelay = startTime - Time.time;
		renderer.enabled = false;
		shadowText.renderer.enabled = false;
		
		yield return new WaitForSeconds(initialDelay);
		
		AudioSource.PlayClipAtPoint(comboSounds[NextComboSoundIndex()], transform.position);
		
		renderer.enabled = true;
		shadowText.renderer.enabled = true;
		
		float rotation = 90f;
		float factor = 0.8f;
		
		Quaternion upright = transform.parent.rotation;
		transform.parent.RotateAroundLocal(Vector3.forward, 90f);
		Quaternion rightwards = transform.parent.rotation;
		
		// Starts turned 90 degrees and eases upright, keeping 0.8 of the angle each frame. It
		// counts frames, not seconds: about 41 frames pass before the angle falls below 0.01.
		while(rotation > 0.01f) {
			transform.parent.rotation = Quaternion.Slerp(upright, rightwards, rotation/90f);
			rotation *= factor;
			yield return null;
		}
		
		transform.parent.rotation = upright;
		
		yield return new WaitForSeconds(1f);
		
		
		
		transform.parent.RotateAroundLocal(Vector3.forward, -90f);
		Quaternion leftwards = transform.parent.rotation;
		factor = 1/factor;
		rotation = -0.01f;
		
		// The exit grows the angle by a factor of 1.25 per frame, from -0.01 to -90, which again
		// takes about 41 frames.
		while(rotation > -90f) {
			transform.parent.rotation = Quaternion.Slerp(upright, leftwards, rotation/-90f);
			rotation *= factor;
			yield return null;
		}
		
		Destroy(transform.parent.gameObject);
	}
	
	private int NextComboSoundIndex() {
		// Sounds more than 2 s apart restart at clip 0; closer ones step up and then stay on the
		// last clip, e.g. 0, 1, 2, 3, 3 with four clips.
		if(lastComboSoundTime < Time.time - 2) {
			lastComboSoundIndex = 0;
		} else {
			lastComboSoundIndex = Mathf.Min(lastComboSoundIndex + 1, comboSounds.Length - 1);
		}
		
		lastComboSoundTime = Time.time;
		
		return lastComboSoundIndex;
	}
}
