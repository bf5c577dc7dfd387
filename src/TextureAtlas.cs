/*
 * Named regions of one atlas texture, kept on a prefab object. A region is a UV rectangle of
 * atlasTexture; a name the list lacks gets the whole texture. Sizes come back in world units:
 * the region's pixels divided by size (pixels per unit). The two materials are made once.
 */
using UnityEngine;

public class TextureAtlas : MonoBehaviour {

	[System.Serializable]
	public class Definition {
		public string name;
		public Rect subRect = new Rect(0, 0, 1, 1);		// UVs of the region inside the atlas
		public bool groundTexture;						// Lies flat on the ground instead of facing the camera
	}

	public Texture2D atlasTexture;
	public float size = 128f;
	public Definition[] definitions = new Definition[0];

	Definition fallback = new Definition();
	Material spriteMaterial, groundMaterial;

	public Definition GetDefinition(string name) {
		foreach (Definition d in definitions) {
			if (d.name == name) {
				return d;
			}
		}
		return fallback;
	}

	public int GetNumTextures() {
		return definitions.Length;
	}

	public Rect GetUVRect(string name) {
		return GetDefinition(name).subRect;
	}

	public Rect GetUVRect(int index) {
		return definitions[index].subRect;
	}

	public Vector2 GetSize(string name, Texture texture) {
		return RegionSize(GetDefinition(name).subRect, texture);
	}

	public Vector2 GetSize(int index, Texture texture) {
		return RegionSize(definitions[index].subRect, texture);
	}

	Vector2 RegionSize(Rect uv, Texture texture) {
		return new Vector2(uv.width * texture.width / size, uv.height * texture.height / size);
	}

	public Material SpriteMaterial() {
		if (spriteMaterial == null) {
			spriteMaterial = new Material(Shader.Find("Sprite/Solid Sprite"));
			spriteMaterial.mainTexture = atlasTexture;
		}
		return spriteMaterial;
	}

	public Material GroundMaterial() {
		if (groundMaterial == null) {
			groundMaterial = new Material(Shader.Find("Sprite/Ground Sprite"));
			groundMaterial.mainTexture = atlasTexture;
		}
		return groundMaterial;
	}
}
