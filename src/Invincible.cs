/*
 * Each frame, kills every zombie within maxDistance of this object.
 */
using UnityEngine;

public class Invincible : ModelBehavior {

	public float maxDistance = 3f;
	
	public override void Start ()
	{
		base.Start();
	}
	
	void Update () {
		
		foreach( Zombie zombie in Level.AllZombies() ) {
			// Squared distances skip the square root. A maxDistance of 3 compares against 9.
			float distance = (this.transform.position - zombie.transform.position).sqrMagnitude;
			if( distance < maxDistance*maxDistance ) {
				zombie.Kill(this.transform);
			}
		}
	}
}
