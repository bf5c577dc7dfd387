/*
 * Facing sprite that shows one randomly chosen atlas entry, sized from the atlas.
 */
using UnityEngine;

public class FacingSpriteAtlased : FacingSprite {
	public TextureAtlas atlas;

	private int atlasIndex;
	
	protected override void Awake() {
		// Chosen before base.Awake, which calls SourceUVs and SourceScale. With zero textures,
		// Random.Range(0, 0) gives 0 and both overrides return a zero rect and size.
		atlasIndex = Random.Range(0, atlas.GetNumTextures());
		base.Awake();
	}
	
	protected override Rect SourceUVs() {
		if (atlas.GetNumTextures() == 0) {
			return new Rect(0,0,0,0);
		}
		return atlas.GetUVRect(atlasIndex);
	}
	
	protected override Vector2 SourceScale() {
		Vector2 ret;
		if (atlas.GetNumTextures() == 0) {
			ret = new Vector2(0,0);
		}
		else {
			ret = atlas.GetSize(atlasIndex, renderer.sharedMaterial.mainTexture);
		}
		return ret;
	}
}
