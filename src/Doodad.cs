/*
 * Marks a decoration object placed on a plot (trees, fences, charred flags); its height sorts it
 * for DoodadCollection.
 */
using UnityEngine;

public class Doodad : MonoBehaviour {

	public enum Height { Tall, Tiny }

	public Height height;
}
