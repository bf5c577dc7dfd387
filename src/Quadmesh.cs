/*
 * Builds and resizes single-quad meshes: a flat tile on the XZ ground plane, upright quads
 * standing on their bottom edge or centred on the origin, a skewed ground shadow, and a centred
 * HUD quad. The static Get builders create a fresh four-vertex mesh with mid-grey vertex colours
 * for a caller to assign. The component then edits the mesh on its own MeshFilter through SetUVs,
 * SetColours and Size. All paths share one vertex order (top-left, top-right, bottom-left,
 * bottom-right), so the UV, colour and vertex arrays line up index for index, and SetSize picks
 * the layout by kind.
 */
using UnityEngine;

public class Quadmesh : TweakableMesh {

    /// <summary>
    /// Selects the vertex layout that SetSize writes. It must match the shape the mesh was built
    /// with, since only the vertices are rewritten.
    /// </summary>
    public enum Kind { Tile, BottomAligned, CenterAligned, Shadow, HUD, }
    public Kind kind;

    /// <summary>
    /// Shifts the far edge of the shadow along x so the quad leans to one side.
    /// </summary>
    const float shadowSkew = -0.3f;
    const float shadowHalfwidth = 0.5f;
    /// <summary>
    /// Shadow depth along z per unit of size.y.
    /// </summary>
    const float shadowHeight = 1.0f;

    /// <summary>
    /// Each builder call replaces its field with the mesh it just created; the returned mesh is the
    /// one the caller keeps.
    /// </summary>
    static Mesh tileInstance, bottomInstance, centerInstance, shadowInstance, hudInstance;

    /// <summary>
    /// The unscaled size last assigned through Size; xScale and yScale are applied only when the
    /// vertices are written.
    /// </summary>
    Vector2 size;
    public float xScale = 1.0f, yScale = 1.0f;

    public static Mesh GetTile(Vector2 size) { return GetTile(size, new Rect(0.0f, 0.0f, 1.0f, 1.0f)); }
    /// <summary>
    /// Centred on the origin in the XZ plane at y = 0: size (2,1) gives x from -1 to 1 and z from
    /// -0.5 to 0.5. The rect's top (y + height) maps to the +z edge.
    /// </summary>
    public static Mesh GetTile(Vector2 size, Rect uvs) {
        tileInstance = new Mesh();

        Vector3 topleft     = new Vector3(-0.5f * size.x, 0,  0.5f * size.y);
        Vector3 bottomleft  = new Vector3(topleft.x,      0, -0.5f * size.y);
        Vector3 topright    = new Vector3( 0.5f * size.x, 0,  0.5f * size.y);
        Vector3 bottomright = new Vector3(topright.x,     0, -0.5f * size.y);

        tileInstance.vertices = new Vector3 [] { topleft, topright, bottomleft, bottomright, };

        Vector2 topleftUV     = new Vector2(uvs.x,              uvs.y + uvs.height);
        Vector2 toprightUV    = new Vector2(uvs.x + uvs.width,  uvs.y + uvs.height);
        Vector2 bottomleftUV  = new Vector2(uvs.x,              uvs.y);
        Vector2 bottomrightUV = new Vector2(uvs.x + uvs.width,  uvs.y);

        tileInstance.uv = new Vector2 [] { topleftUV, toprightUV, bottomleftUV, bottomrightUV, };
        tileInstance.colors = new Color [] { new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), };

        // Two triangles split the quad along the top-right to bottom-left diagonal, sharing
        // indices 1 and 2.
        tileInstance.triangles = new int [] { 0, 1, 2, 1, 3, 2, };

        // Normals and bounds are recomputed after the vertices and triangles are set, because they
        // depend on both.
        tileInstance.RecalculateNormals();
        tileInstance.RecalculateBounds();

        return tileInstance;
    }

    public static Mesh GetBottomAligned( Vector2 size ) { return GetBottomAligned(size, new Rect(0, 0, 1, 1)); }
    /// <summary>
    /// Stands in the XY plane with its bottom edge on y = 0, so the object's origin sits at the
    /// sprite's base and the quad grows upward by size.y.
    /// </summary>
    public static Mesh GetBottomAligned( Vector2 size, Rect uvs ) {
        bottomInstance = new Mesh();

        Vector3 topleft     = new Vector3(-0.5f * size.x, 1.0f * size.y, 0);
        Vector3 bottomleft  = new Vector3(-0.5f * size.x, 0, 0);
        Vector3 topright    = new Vector3( 0.5f * size.x, 1.0f * size.y, 0);
        Vector3 bottomright = new Vector3( 0.5f * size.x, 0, 0);

        bottomInstance.vertices = new Vector3 [] { topleft, topright, bottomleft, bottomright, };

        Vector2 topleftUV     = new Vector2(uvs.x,              uvs.y + uvs.height);
        Vector2 toprightUV    = new Vector2(uvs.x + uvs.width,  uvs.y + uvs.height);
        Vector2 bottomleftUV  = new Vector2(uvs.x,              uvs.y);
        Vector2 bottomrightUV = new Vector2(uvs.x + uvs.width,  uvs.y);

        bottomInstance.uv = new Vector2 [] { topleftUV, toprightUV, bottomleftUV, bottomrightUV, };
        bottomInstance.colors = new Color [] { new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), };

        bottomInstance.triangles = new int [] { 0, 1, 2, 1, 3, 2, };

        bottomInstance.RecalculateNormals();
        bottomInstance.RecalculateBounds();

        return bottomInstance;
    }
    
    public static Mesh GetCenterAligned( Vector2 size ) { return GetCenterAligned(size, new Rect(0, 0, 1, 1)); }
    /// <summary>
    /// The same XY quad, but centred on the origin and extending half the size in each direction.
    /// </summary>
    public static Mesh GetCenterAligned( Vector2 size, Rect uvs ) {
        centerInstance = new Mesh();

        Vector3 topleft     = new Vector3(-0.5f * size.x,  0.5f * size.y, 0);
        Vector3 bottomleft  = new Vector3(-0.5f * size.x, -0.5f * size.y, 0);
        Vector3 topright    = new Vector3( 0.5f * size.x,  0.5f * size.y, 0);
        Vector3 bottomright = new Vector3( 0.5f * size.x, -0.5f * size.y, 0);

        centerInstance.vertices = new Vector3 [] { topleft, topright, bottomleft, bottomright, };

        Vector2 topleftUV     = new Vector2(uvs.x,              uvs.y + uvs.height);
        Vector2 toprightUV    = new Vector2(uvs.x + uvs.width,  uvs.y + uvs.height);
        Vector2 bottomleftUV  = new Vector2(uvs.x,              uvs.y);
        Vector2 bottomrightUV = new Vector2(uvs.x + uvs.width,  uvs.y);

        centerInstance.uv = new Vector2 [] { topleftUV, toprightUV, bottomleftUV, bottomrightUV, };
        centerInstance.colors = new Color [] { new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), };

        centerInstance.triangles = new int [] { 0, 1, 2, 1, 3, 2, };

        centerInstance.RecalculateNormals();
        centerInstance.RecalculateBounds();

        return centerInstance;
    }

    public static Mesh GetShadow( Vector2 size ) { return GetShadow(size, new Rect(0, 0, 1, 1)); }
    /// <summary>
    /// Lies flat on y = 0 with its near edge on z = 0 spanning size.x, and its far edge at z =
    /// size.y shifted by shadowSkew * size.x. Size (1,1) gives near x from -0.5 to 0.5 and far x
    /// from -0.8 to 0.2.
    /// </summary>
    public static Mesh GetShadow( Vector2 size, Rect uvs ) {
        shadowInstance = new Mesh();

        Vector3 topleft     = new Vector3(-shadowHalfwidth * size.x + shadowSkew * size.x, 0,  shadowHeight * size.y);
        Vector3 bottomleft  = new Vector3(-shadowHalfwidth * size.x,              0,  0);
        Vector3 topright    = new Vector3( shadowHalfwidth * size.x + shadowSkew * size.x, 0,  shadowHeight * size.y);
        Vector3 bottomright = new Vector3( shadowHalfwidth * size.x,              0,  0);

        shadowInstance.vertices = new Vector3 [] { topleft, topright, bottomleft, bottomright, };

        Vector2 topleftUV     = new Vector2(uvs.x,              uvs.y + uvs.height);
        Vector2 toprightUV    = new Vector2(uvs.x + uvs.width,  uvs.y + uvs.height);
        Vector2 bottomleftUV  = new Vector2(uvs.x,              uvs.y);
        Vector2 bottomrightUV = new Vector2(uvs.x + uvs.width,  uvs.y);

        shadowInstance.uv = new Vector2 [] { topleftUV, toprightUV, bottomleftUV, bottomrightUV, };
        shadowInstance.colors = new Color [] { new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), };

        shadowInstance.triangles = new int [] { 0, 1, 2, 1, 3, 2, };

        shadowInstance.RecalculateNormals();
        shadowInstance.RecalculateBounds();

        return shadowInstance;
    }

    public static Mesh GetHUD( Vector2 size ) { return GetHUD(size, new Rect(0, 0, 1, 1)); }
    /// <summary>
    /// Same geometry as GetCenterAligned, but kept as its own kind and static field.
    /// </summary>
    public static Mesh GetHUD( Vector2 size, Rect uvs ) {
        hudInstance = new Mesh();

        Vector3 topleft     = new Vector3(-0.5f * size.x, 0.5f * size.y, 0);
        Vector3 bottomleft  = new Vector3(-0.5f * size.x, -0.5f * size.y, 0);
        Vector3 topright    = new Vector3( 0.5f * size.x, 0.5f * size.y, 0);
        Vector3 bottomright = new Vector3( 0.5f * size.x, -0.5f * size.y, 0);

        hudInstance.vertices = new Vector3 [] { topleft, topright, bottomleft, bottomright, };

        Vector2 topleftUV     = new Vector2(uvs.x,              uvs.y + uvs.height);
        Vector2 toprightUV    = new Vector2(uvs.x + uvs.width,  uvs.y + uvs.height);
        Vector2 bottomleftUV  = new Vector2(uvs.x,              uvs.y);
        Vector2 bottomrightUV = new Vector2(uvs.x + uvs.width,  uvs.y);

        hudInstance.uv = new Vector2 [] { topleftUV, toprightUV, bottomleftUV, bottomrightUV, };
        hudInstance.colors = new Color [] { new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), };

        hudInstance.triangles = new int [] { 0, 1, 2, 1, 3, 2, };

        hudInstance.RecalculateNormals();
        hudInstance.RecalculateBounds();

        return hudInstance;
    }

    /// <summary>
    /// Maps the rect the same way the builders do, so an atlas region can be swapped in without
    /// rebuilding the mesh.
    /// </summary>
    public override void SetUVs(Rect uvs) {
        Vector2 topleftUV     = new Vector2(uvs.x,              uvs.y + uvs.height);
        Vector2 toprightUV    = new Vector2(uvs.x + uvs.width,  uvs.y + uvs.height);
        Vector2 bottomleftUV  = new Vector2(uvs.x,              uvs.y);
        Vector2 bottomrightUV = new Vector2(uvs.x + uvs.width,  uvs.y);

        SetUVs(new Vector2[] { topleftUV, toprightUV, bottomleftUV, bottomrightUV, });
    }

    public void SetUVs(Vector2[] uvs) {
        // Reading mesh on a MeshFilter gives this object its own copy of the shared mesh, so edits
        // here don't reach other objects using that mesh; OnDestroy destroys the copy.
        meshFilter.mesh.uv = uvs;
    }

    public override void SetColours(Color c) {
        SetColours(c, c, c, c);
    }

    /// <summary>
    /// Colours go in vertex order: top-left, top-right, bottom-left, bottom-right.
    /// </summary>
    public void SetColours(Color c1, Color c2, Color c3, Color c4) {
        meshFilter.mesh.colors = new Color []  { c1, c2, c3, c4 };
    }

    public Vector2 Size {
        get { return size; }
        // Assigning Size rewrites the vertices at once. Changing xScale, yScale or kind afterwards
        // has no effect until Size is assigned again.
        set {
            size = value;
            SetSize(value);
        }
    }

    private void SetSize(Vector2 in_size) {
        // Scale is applied before the absolute value, so a negative scale cannot mirror the quad:
        // size (2,1) with xScale -1.5 becomes (3,1).
        in_size.x *= xScale;
        in_size.y *= yScale;

        in_size.x = Mathf.Abs(in_size.x);
        in_size.y = Mathf.Abs(in_size.y);

        Vector3[] vertices = new Vector3[4];

        // Only the vertices and bounds change; UVs, colours and triangles stay as they are, which
        // works because every layout keeps the same four-vertex order.
        switch (kind) {
        case Kind.Tile:
            vertices[0] = new Vector3(-in_size.x /2.0f,  0.0f       ,   in_size.y /2.0f);
            vertices[1] = new Vector3( in_size.x /2.0f,  0.0f       ,   in_size.y /2.0f);
            vertices[2] = new Vector3(-in_size.x /2.0f,  0.0f       , - in_size.y /2.0f);
            vertices[3] = new Vector3( in_size.x /2.0f, 0.0f       , - in_size.y /2.0f);
            break;
        case Kind.BottomAligned:
            vertices[0] = new Vector3(-in_size.x /2.0f,  in_size.y    ,   0.0f);
            vertices[1] = new Vector3( in_size.x /2.0f,  in_size.y    ,   0.0f);
            vertices[2] = new Vector3(-in_size.x /2.0f,  0.0f         ,   0.0f);
            vertices[3] = new Vector3( in_size.x /2.0f,  0.0f         ,   0.0f);
            break;
        case Kind.CenterAligned:
            vertices[0] = new Vector3(-in_size.x /2.0f,  in_size.y /2.0f   ,   0.0f);
            vertices[1] = new Vector3( in_size.x /2.0f,  in_size.y /2.0f   ,   0.0f);
            vertices[2] = new Vector3(-in_size.x /2.0f, -in_size.y /2.0f   ,   0.0f);
            vertices[3] = new Vector3( in_size.x /2.0f, -in_size.y /2.0f   ,   0.0f);
            break;
        case Kind.Shadow :
            // The far edge is offset by the fixed shadowSkew: size (1,1) gives far x from -0.8 to
            // 0.2, near x from -0.5 to 0.5, and z from 0 to 1.
            vertices[0] = new Vector3(-in_size.x * shadowHalfwidth + shadowSkew,  0.0f         ,  in_size.y * shadowHeight);
            vertices[1] = new Vector3( in_size.x * shadowHalfwidth + shadowSkew,  0.0f         ,  in_size.y * shadowHeight);
            vertices[2] = new Vector3(-in_size.x * shadowHalfwidth             ,  0.0f         ,  0.0f);
            vertices[3] = new Vector3( in_size.x * shadowHalfwidth             ,  0.0f         ,  0.0f);
            break;
        case Kind.HUD:
            vertices[0] = new Vector3(-in_size.x /2.0f,  in_size.y /2.0f   ,   0.0f);
            vertices[1] = new Vector3( in_size.x /2.0f,  in_size.y /2.0f   ,   0.0f);
            vertices[2] = new Vector3(-in_size.x /2.0f, -in_size.y /2.0f   ,   0.0f);
            vertices[3] = new Vector3( in_size.x /2.0f, -in_size.y /2.0f   ,   0.0f);
            break;
        }
        meshFilter.mesh.vertices = vertices;
        meshFilter.mesh.RecalculateBounds();
    }

    /// <summary>
    /// Unity returns a copy of the array, so changes to it take effect only when passed back
    /// through SetUVs.
    /// </summary>
    public Vector2[] GetUVs() {
        return meshFilter.mesh.uv;
    }

    // Always destory created meshes
    void OnDestroy () {
        Destroy (meshFilter.mesh);
    }

}
