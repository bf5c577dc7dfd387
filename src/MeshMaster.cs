/*
 * Batches many quads into one shared mesh. Each IManagedMesh gets a slot index; slot i owns
 * vertices, UVs and colours 4i to 4i+3 and triangle entries 6i to 6i+5. Callers add a piece, then
 * call RebuildPiece with its index to copy its data in, and Remove hides a slot and frees it for
 * reuse. Changes only mark the mesh dirty, and LateUpdate uploads the arrays at most once per
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (MeshRenderer))]
[RequireComponent (typeof (MeshFilter))]

public class MeshMaster : MonoBehaviour {

	private Mesh mesh;

	protected List<IManagedMesh> managedMeshes;
	/// <summary>
	/// Freed slot indexes, reused last-freed first before the list grows.
	/// </summary>
	protected Stack<int> availableIndexes;

	private bool dirty = false;
	private int meshSize = 0;

	private Vector3[] vertices;
	private Vector2[] uv;
	private Color[] colors;
	private int[] triangles;

	private const int meshIncSize = 128;

	private void Awake() {
		mesh = new Mesh();
		GetComponent<MeshFilter>().sharedMesh = mesh;
		managedMeshes = new List<IManagedMesh>();
		availableIndexes = new Stack<int>();

		meshSize = meshIncSize;
		vertices = new Vector3[4 * meshSize];
		uv = new Vector2[4 * meshSize];
		colors = new Color[4 * meshSize];
		triangles = new int[6 * meshSize];

		dirty = true;
	}

	private void LateUpdate() {
		if (dirty) {
			RebuildMesh();
			dirty = false;
		}
	}

	/// <summary>
	/// Adding only assigns an index. The slot's geometry stays as it was until RebuildPiece is
	/// called, so a reused slot shows zeroed vertices until then.
	/// </summary>
	public virtual void AddManagedMesh(IManagedMesh p) {
		int index = -1;
		if (availableIndexes.Count > 0) {
			index = availableIndexes.Pop();
			managedMeshes[index] = p;
		}
		else {
			index = managedMeshes.Count;
			managedMeshes.Add(p);
		}
		p.MeshIndex = index;
		// Grows at the 129th piece with the default 128-slot step; a reused slot never triggers
		// growth.
		if (managedMeshes.Count > meshSize) {
			RebuildArrays();
		}
	}

	public void Remove(int i) {
		managedMeshes[i] = null;
		availableIndexes.Push(i);
		// Hide by zero'ing out the vertices
		vertices[4 * i] = Vector3.zero;
		vertices[4 * i + 1] = Vector3.zero;
		vertices[4 * i + 2] = Vector3.zero;
		vertices[4 * i + 3] = Vector3.zero;
		dirty = true;
	}

	private void RebuildMesh() {		
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.colors = colors;
		mesh.triangles = triangles;

		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
	}

	public void RebuildPiece(int i) {
		IManagedMesh m = managedMeshes[i];
		m.MeshIndex = i;
		if (m.MeshEnabled) {
			Vector3[] verts = m.Vertices();
			vertices[4 * i] = verts[0];
			vertices[4 * i + 1] = verts[1];
			vertices[4 * i + 2] = verts[2];
			vertices[4 * i + 3] = verts[3];
		}
		else {
			vertices[4 * i] = Vector3.zero;
			vertices[4 * i + 1] = Vector3.zero;
			vertices[4 * i + 2] = Vector3.zero;
			vertices[4 * i + 3] = Vector3.zero;
		}
		Vector2[] uvR = m.UVs();
		uv[4 * i] = uvR[0];
		uv[4 * i + 1] = uvR[1];
		uv[4 * i + 2] = uvR[2];
		uv[4 * i + 3] = uvR[3];
		Color[] cols = m.Colors();
		colors[4 * i] = cols[0];
		colors[4 * i + 1] = cols[1];
		colors[4 * i + 2] = cols[2];
		colors[4 * i + 3] = cols[3];
		// Two triangles per quad, with corners (0,1,3) and (1,2,3) relative to 4i.
		triangles[6 * i] = 4 * i;
		triangles[6 * i + 1] = 4 * i + 1;
		triangles[6 * i + 2] = 4 * i + 3;
		triangles[6 * i + 3] = 4 * i + 1;
		triangles[6 * i + 4] = 4 * i + 2;
		triangles[6 * i + 5] = 4 * i + 3;
		dirty = true;
	}

	private void RebuildArrays() {
		// Rounds up to a multiple of 128: 129 pieces give (129+127)/128*128 = 256 slots. Old data
		// is copied over, and new slots stay zero until they are filled.
		meshSize = RoundUp (managedMeshes.Count, meshIncSize);
		Vector3[] newVert = new Vector3[meshSize*4];
		vertices.CopyTo(newVert, 0);
		vertices = newVert;

		Vector2[] newUV = new Vector2[meshSize*4];
		uv.CopyTo(newUV, 0);
		uv = newUV;

		Color[] newColors = new Color[meshSize*4];
		colors.CopyTo(newColors, 0);
		colors = newColors;

		int[] newTri = new int[meshSize*6];
		triangles.CopyTo(newTri, 0);
		triangles = newTri;
		dirty = true;
	}

	private int RoundUp(int number, int multiple) {
		if (multiple == 0) {
			return number;
		}
		else {
			return (number + multiple - 1) / multiple * multiple;
		}
	}

	private void OnDestroy() {
		Destroy(GetComponent<MeshFilter>().sharedMesh);
	}

}
