/*
 * Base of the meshes whose UVs and colours scripts change at run time (Quadmesh, CustomMesh).
 * Awake fetches the object's MeshFilter for the subclasses; SetUVs and SetColours are theirs.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class TweakableMesh : MonoBehaviour {

	protected MeshFilter meshFilter;

	protected virtual void Awake() {
		meshFilter = GetComponent<MeshFilter>();
	}

	public virtual void SetUVs(Rect uvs) {
	}

	public virtual void SetColours(Color c) {
	}
}
