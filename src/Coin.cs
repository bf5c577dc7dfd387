/*
 * Flies a coin toward the player with attraction, damping and a floor bounce, and adds one coin to
 * the inventory once it is within collectDistance.
 */
using UnityEngine;

public class Coin : ModelBehavior {
	
	public float speed = 1;
	public float attractionForce = 1;
	public float collectDistance = 0.5f;
	public float damping = 0.95f;
	
	public float spawnHeight = 0.5f;
	public float floorheight = 0.1f;
	public float gravity = 0.01f;
	
	private Vector3 velocity;
	
	public override void Start () {
		base.Start();
		velocity = Random.onUnitSphere;
		// An upward start speed between 1.5 and 2.5 gives the coin a hop.
		velocity.y = Mathf.Abs(velocity.y) + 1.5f;
	}
	
	public void Init(Vector3 position) {
		transform.position = position + new Vector3(0, spawnHeight, 0);
	}
	
	public void Update() {
		if(Level.Player() != null) {
			Vector3 targetVector = Level.Player().transform.position - transform.position;
			
			if(targetVector.magnitude < collectDistance) {
				Level.GetInventory().CollectCoin(1);
				Destroy(gameObject);
			}
			
			velocity += targetVector.normalized * attractionForce * Time.deltaTime;
		}
		
		velocity.y -= gravity * Time.deltaTime;
		// Raising damping to the power of deltaTime makes the decay per second: 0.95 each second
		// at any frame rate.
		velocity *= Mathf.Pow(damping, Time.deltaTime);
		transform.position += velocity * speed * Time.deltaTime;
		
		// Checking for downward velocity stops a coin below the floor from flipping direction
		// again every frame.
		if(transform.position.y < floorheight && velocity.y < 0) {
			transform.position = new Vector3(transform.position.x, floorheight, transform.position.z);
			velocity.y *= -1;
		}
	}
}
