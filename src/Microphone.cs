/*
 * Marks the object carrying the AudioListener, which FollowCamera creates and moves with the view.
 */
using UnityEngine;

public class Microphone : MonoBehaviour {
}
