/*
 * Draws border quads just above the ground through their own mesh master. Each time a mesh is
 * added, the master re-sorts all meshes along the camera's forward direction. It then gives every
 * mesh its new index and rebuilds it.
 */
using System;
using UnityEngine;

public class BorderPlotEffect : PlotEffect
{
    public BorderPlotEffect() : base(Level.GetBorderPlotEffectMaster()) {}
	
	public override void Init() {
		// The quad sits at height 0.005, below the highlight and glow effects, which use 0.015.
		position.y = 0.005f;
		base.Init();
	}
}

public class BorderPlotEffectMaster :MeshMaster
{
	void Start()
	{
		renderer.sharedMaterial = Level.Field().boundsMaterial;
	}

	public override void AddManagedMesh(IManagedMesh p)
	{
		base.AddManagedMesh(p);

		// Sort key is X times forward.x minus Y (world z) times forward.y. For example, forward
		// (0.5, -0.7) and a mesh at X=2, Y=1 gives 1.0 + 0.7 = 1.7. Larger keys sort first and
		// nulls go last.
		float xRatio = Camera.main.transform.forward.x;
		float yRatio = Camera.main.transform.forward.y;

		managedMeshes.Sort(new System.Comparison<IManagedMesh>((a, b) => {

			if( a == null ) { return b == null ? 0 : 1; }
			if( b == null ) { return -1; }

			float aKey = a.X*xRatio-a.Y*yRatio;
			float bKey = b.X*xRatio-b.Y*yRatio;

			return ( aKey < bKey ) ? 1 : ( aKey > bKey ) ? -1 : 0;

		}));

		// Sorting moves the meshes, so the free slots are rebuilt from the nulls, which now sit at
		// the tail.
		availableIndexes.Clear();

		for( int i=0; i < managedMeshes.Count; i++ ) {
			if( managedMeshes[i] != null ) {
				managedMeshes[i].MeshIndex = i;
				RebuildPiece( i );
			} else {
				availableIndexes.Push(i);
			}
		}
	}
}
