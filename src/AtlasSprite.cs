/*
 * Renders one named atlas texture on a quad mesh. UpdateSprite looks up the texture definition,
 * picks the ground or sprite material, builds a tile or bottom-aligned mesh when none exists, then
 * sets size and UVs from the atlas. Ordinary sprites are nudged and rotated to match the main
 * camera, and gain a drop shadow when the renderer casts shadows. Ground textures sit flat just
 * above their plot, and ChangeTexture reruns the same setup.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[AddComponentMenu("Sprites/Atlas Sprite")]
public class AtlasSprite : Quadmesh
{
	public bool dynamic;
	public TextureAtlas atlas;
	public string textureName;        												// Sent to atlas to find the correct texture in a multi-texture atlas

	private Vector3 lean;															// The offset last added to the position, so a new texture replaces it
	private TextureAtlas.Definition texDef;											// Nothing grabbed until UpdateSprite, but saving it lets us scale + flip without lookups
																					// Animation atlas assumes same layout in the same sized atlases (images themselves may vary).
	protected override void Awake()
	{
		base.Awake();

		// The atlas must be set before UpdateSprite runs, since every step there reads from it.
		if(atlas == null)															// If no atlas is set, try the level atlas
			atlas = Level.GetLevelElements().levelAtlas;

		UpdateSprite();																// Update the render material, source rect, scale, and mesh
	}

	// Sprite Setup Helper Functions

	private Rect SourceUVs() {
		return texDef.subRect;											// These are starting values 
	}
	
	// Get the atlas size of the currently-set texture
	private Vector2 SourceScale() {
		return atlas.GetSize (textureName, atlas.atlasTexture);
	}

	// Let the texture be set outside the editor
	public void ChangeTexture(string newTextureName) {
		textureName = newTextureName;
		UpdateSprite();
	}

	private void UpdateSprite()
	{
						
		// Grab the correct texture for rendering
		texDef = atlas.GetDefinition (textureName);

		if(texDef.groundTexture) {
			renderer.sharedMaterial = atlas.GroundMaterial();			// Ground sprites use the ground material instead of the sprite-sheet material
		}
		else {
			renderer.sharedMaterial = atlas.SpriteMaterial ();			// Set rendering material to its spot in the atlas
		}

		// Set up the mesh for the correct shape, based on scaled size and material aspect ratio
		Mesh localMesh = meshFilter.sharedMesh;							// Temp holder so we can check to see if we need to make a new mesh
		// The mesh is built only when the filter has none, so its kind is fixed by the first
		// texture used and a later ChangeTexture keeps that shape.
		if(!localMesh) {
			if(texDef.groundTexture) {
				localMesh = GetTile(new Vector2(xScale, yScale));
				kind = Kind.Tile;
			}
			else {	
				localMesh = GetBottomAligned(new Vector2(xScale, yScale));
				kind = Kind.BottomAligned;
			}
			
			meshFilter.sharedMesh = localMesh;
		}
		Size = SourceScale ();															// We remove scale zero so that we can set a real scale. A mesh with scale 0 runs funny.
		SetUVs (SourceUVs());

		if(!texDef.groundTexture) {
			Vector3 camRot = Camera.mainCamera.transform.rotation.eulerAngles;			// Get the camera roatation in Euler angles (easier to work with)
			// The offset grows with sprite height up to half a unit: height 1 gives -0.25, and
			// height 4 or more gives -0.5.
			float dist = -Mathf.Min (0.5f, SourceScale ().y * 0.25f); 					// Distance from where sprite is actually set up top the plot, so it can lean more or less 
																						// based on our current angle to the plot. Fudged a bit up to half a meter up, depending on sprite scale
			float xOS = Mathf.Tan(Mathf.Deg2Rad * camRot.x) * dist;							// Use the x-y angle to determine how far up in the xy direction the sprite should shift
			// Splits the offset along the camera's yaw, with sine into x and cosine into z; at a
			// yaw of 45 degrees both parts are equal.
			// The lean of an earlier texture is taken back first, so ChangeTexture doesn't add it again.
			transform.localPosition -= lean;
			lean = new Vector3(Mathf.Sin(Mathf.Deg2Rad * camRot.y) * xOS, 0, Mathf.Cos(Mathf.Deg2Rad * camRot.y) * xOS);
			transform.localPosition += lean;
																			// Use the z angle to determine how far up and left the sprite should shift. Z angle scaled by xOS
			// Rotate the plot to face up the mesh in a reasonable amount, and setup shadows
			transform.localRotation = Camera.mainCamera.transform.rotation;

			// No shadow on ground planes, and shadows on sprites require a DropShadow script component
			if(renderer.castShadows) {
				// An existing DropShadow is reused rather than duplicated, and it takes this
				// sprite's dynamic flag.
				DropShadow dS = GetComponent<DropShadow>();
				if(dS == null)
					dS = gameObject.AddComponent<DropShadow>();
				dS.dynamic = this.dynamic;
			}
		}
		else {
			// Open Plot 
			transform.localPosition = new Vector3 (0, 0.05f, 0);					// Place at the correct height (no tilt so only one height to deal with)
		}
	}

}
