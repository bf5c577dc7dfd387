/*
 * Gives objects whose MeshFilter has no mesh a shadow quad of size (1,1), and sets the kind to
 * Shadow so later resizing keeps that layout.
 */
using UnityEngine;

public class ShadowSprite : Quadmesh {
    
    protected override void Awake () {
        base.Awake();

        Mesh mesh = meshFilter.sharedMesh;
        if (mesh == null) {
            this.kind = Quadmesh.Kind.Shadow;
            mesh = Quadmesh.GetShadow(new Vector2(1, 1));
            base.gameObject.GetComponent<MeshFilter>().sharedMesh = mesh;
        }
    }
    
    // Unity Callbacks
    void Update () {
    }
    
}
