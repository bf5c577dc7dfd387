/*
 * A quad kept in a MeshMaster's shared mesh: the master reads its vertices, UVs and colours into
 * its slot (MeshIndex) and calls Update each frame.
 */
using UnityEngine;

public interface IManagedMesh {
	float X { get; }
	float Y { get; }
	int MeshIndex { get; set; }
	bool MeshEnabled { get; }
	Vector3[] Vertices();
	Vector2[] UVs();
	Color[] Colors();
	void Update();
}
