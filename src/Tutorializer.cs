/*
 * Lives on the level's "Tutorializer" object. The only tutorial prompts are the conversations the
 * level's chunks open; CancelAllTutorials marks every running one done, so the level closes it.
 */
using UnityEngine;

public class Tutorializer : MonoBehaviour {

	public void CancelAllTutorials() {
		foreach (Dialogue d in FindObjectsOfType(typeof(Dialogue))) {
			d.done = true;
		}
	}
}
