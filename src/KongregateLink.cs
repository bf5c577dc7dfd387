/*
 * Keeps one portal link across scene loads: later copies find the named original and destroy
 * themselves, and the original stores the connection state.
 */
using UnityEngine;

public class KongregateLink : MonoBehaviour {
	public bool connected = false;

	void Awake () {
		name = "KongregateLinkWannabe";
		if (GameObject.Find("TheKongregateLink") != null) {
			Destroy(gameObject);
			Debug.Log("Already found a Kong Link, bailing!");
		} else {
			name = "TheKongregateLink";
			Debug.Log("The original Kong Link, yo!");
			DontDestroyOnLoad(gameObject);
			connected = Kongregate.isConnected;
		}
	}
}
