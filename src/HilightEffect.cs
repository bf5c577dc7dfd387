/*
 * Plot highlight that fades from opaque to clear over its lifetime, rebuilding its quad every
 * frame.
 */
using UnityEngine;

public class HilightEffect : PlotEffect
{
	public float lifetime = 0.5f;
	private float lifeLeft;
	
	public override void Update() {
		
		// With lifetime 0.5 and 0.25 left, alpha is 0.5. Remove runs on the frame after lifeLeft
		// reaches zero, because the decrement comes last.
		float percentLife = lifeLeft/lifetime;
		
		colors[0].a = (percentLife);
		colors[1].a = (percentLife);
		colors[2].a = (percentLife);
		colors[3].a = (percentLife);
		
		master.RebuildPiece( MeshIndex );
		
		if( percentLife <= 0 ) {
			Remove();
		}
		
		lifeLeft -= Time.deltaTime;
	}
	
	public override void Init() {
		lifeLeft = lifetime;
		position.y = 0.015f;
		base.Init();
	}
}
