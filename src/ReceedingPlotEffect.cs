/*
 * Glow ring that, after Init, fades in from transparent while shrinking from full size to nothing
 * over 1.5 s. Once its life runs out it stays opaque at zero scale until Init starts it again.
 */
using UnityEngine;

public class ReceedingPlotEffect : PlotEffect
{
    public const float lifetime = 1.5f;
	private float lifeLeft;
	
	private Vector2 originalScale;

    public ReceedingPlotEffect()
    {
        // Taken after the base constructor sets scale to (1, 1), so each shrink starts from that
        // size.
        originalScale = scale;
    }
	
	public override void Update() {
		
		float percentLife = lifeLeft/lifetime;
		// Clamped so alpha stays at 1 and scale at zero instead of going past them.
		if( percentLife <= 0 ) {
			percentLife = 0;
		}
		
		colors[0].a = 1 - percentLife;
		colors[1].a = 1 - percentLife;
		colors[2].a = 1 - percentLife;
		colors[3].a = 1 - percentLife;
		
		scale = originalScale * percentLife;
		RebuildVertices();
		
		master.RebuildPiece( MeshIndex );
		
		lifeLeft -= Time.deltaTime;
	}
	
	public override void Init() {
		lifeLeft = lifetime;
		position.y = 0.015f;
		base.Init();
	}
}
