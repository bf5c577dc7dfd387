/*
 * Plays an optional sound at its position on start, then destroys its object once it has no
 * children.
 */
using UnityEngine;

public class MetaEffect : MonoBehaviour {
	public AudioClip oneshot;
	
	void Start () {
		if (oneshot != null) {
			AudioSource.PlayClipAtPoint(oneshot, transform.position);
		}
	}
	
	void Update () {
		int children = 0;
		foreach (Transform t in transform) {
			if (t != null) {
				children += 1;
			}
		}
		
		if (children == 0) {
			Destroy(gameObject);
		}
	}
}
