/*
 * Holds path-cost settings and, in Awake, copies the per-kind ones into the costs dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroundRules : MonoBehaviour {
	
	public enum Kind {
		Mine,
		RevealedMine,
		Obstacle,
		Flag,
		PassThrough
	};
	
	public Dictionary<Kind, float> costs;
	
	public float obstacleCost = -1;
	public float unexploredCost = 0;
	public float mineCost = 0;
	public float revealedMineCost = 0;
	public float zombieBaseCost = 2;
	public float zombieMultiplier = 1;
	public float flagCost = 0;
	public float powerupCost = 0;
	
	public float nearbyMinesMultiplier = 0;
	
	public float maxRandomCost = 0;
	
	public void Awake () {
		// Values are copied once, so changing the fields after Awake leaves costs as it was.
		// PassThrough is always 0, and the unexplored, zombie, powerup, nearby-mines and random
		// settings are not put in the dictionary.
		costs = new Dictionary<Kind, float>();
		costs.Add (Kind.Mine, mineCost);
		costs.Add (Kind.RevealedMine, revealedMineCost);
		costs.Add (Kind.Obstacle, obstacleCost);
		costs.Add (Kind.Flag, flagCost);
		costs.Add (Kind.PassThrough, 0);
	}
}
