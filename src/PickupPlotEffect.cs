/*
 * Pickup icon that, over one second, rises one unit from height 0.5 and grows by one in x and y
 * scale, then destroys itself.
 */
using UnityEngine;

public class PickupPlotEffect : MonoBehaviour
{
	private const float lifetime = 1.0f;
	private float lifeLeft = 0.0f;
	private Vector3 startPosition;
	private Vector2 startScale;
	
	public void Start() {
		transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
		lifeLeft = lifetime;
		startPosition = transform.position;
		startScale = transform.localScale;
	}
	
	public void Update() {
		
		float percentLife = lifeLeft / lifetime;
		
		// With half its life left, t is 0.5: half a unit up and half a unit larger.
		transform.position = Vector3.Lerp(startPosition, startPosition + new Vector3(0f, 1.0f, 0f), 1f-percentLife);
		transform.localScale = Vector2.Lerp(startScale, startScale + new Vector2(1f, 1f), 1f-percentLife);
		
		// The destroy check comes before the decrement, so the icon gets one frame at its full end
		// state.
		if( percentLife <= 0 ) {
			GameObject.Destroy(gameObject);
		}
		
		lifeLeft -= Time.deltaTime;
	}
	
	public void SetIcon(string icon) {
		GetComponent<AtlasSprite>().ChangeTexture(icon);
	}
}
