/*
 * Mesh wrapper that tints every vertex one colour, mid-grey at Start, and remaps the mesh's UVs
 * into a sub-rectangle.
 */
using UnityEngine;

public class CustomMesh : TweakableMesh {

	// Use this for initialization
	void Start () {
		SetColours(new Color(0.5f,0.5f,0.5f,1.0f));
	}
	
	/// <summary>
	/// Maps the current UVs, not fresh 0..1 ones, into the rect: uv (0.5,1) with rect x 0.25, y 0,
	/// width 0.5, height 0.5 becomes (0.5,0.5), and a second call shrinks them again.
	/// </summary>
	public override void SetUVs(Rect uvs) {
		Mesh m = meshFilter.mesh;
		Vector2[] swizzled = new Vector2[m.uv.Length];
		for (int i=0; i<m.uv.Length; i++) {
			Vector2 orig = m.uv [i];
			swizzled [i] = new Vector2 (orig.x*uvs.width+uvs.x, orig.y*uvs.height+uvs.y);
		}
		
		m.uv = swizzled;
		meshFilter.mesh = m;
	}
	
	public override void SetColours(Color c) {
		Color[] colours = new Color[meshFilter.mesh.vertices.Length];
		for (int i=0; i<meshFilter.mesh.vertices.Length; i++)
		{
			colours [i] = c;
		}
		meshFilter.mesh.colors = colours;
	}
}
