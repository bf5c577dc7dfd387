/*
 * Creates a flat shadow object beneath a sprite that copies the sprite's size, UVs and, when a
 * SpriteSheet is present, its frame. Start builds the shadow once and shares one shadow material
 * per source texture across all instances. When dynamic is set, LateUpdate keeps the shadow's
 * position, visibility and frame in step each frame. Enabling, disabling and destroying this
 * component are mirrored on the shadow object.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropShadow: MonoBehaviour {
	
	private GameObject shadowObject;
	private Transform shadowObjectTransform;
	private SpriteSheet shadowSprite;
	private SpriteSheet referenceSprite;
	private ShadowSprite shadow;
	private Quadmesh sprite;
	/// <summary>
	/// Static, so every DropShadow reuses the material already made for a texture instead of
	/// building a new one.
	/// </summary>
	private static Dictionary<Texture,Material> shadowMaterials;
	
	public bool dynamic = false;
	
	void Start() {
		shadowObject = new GameObject("DropShadow");
		shadowObjectTransform = shadowObject.transform;
		MeshRenderer altRenderer = shadowObject.AddComponent<MeshRenderer>();
		shadow = shadowObject.AddComponent<ShadowSprite>();
		sprite = GetComponent<Quadmesh>();
		shadow.Size = sprite.Size;
		
		referenceSprite = GetComponent<SpriteSheet>();
		if (referenceSprite != null) {
			shadowSprite = shadowObject.AddComponent<SpriteSheet>();
			shadowSprite.Match(referenceSprite);
		}
		
		if (shadowMaterials == null) {
			shadowMaterials = new Dictionary<Texture,Material>();
		}
		Texture parentTexture = GetComponent<MeshRenderer>().sharedMaterial.mainTexture;
		if (shadowMaterials.ContainsKey(parentTexture)) {
			altRenderer.sharedMaterial = shadowMaterials[parentTexture];
		} else {
			Material shadowMaterial = new Material (Shader.Find ("Sprite/Shadow"));
			shadowMaterial.mainTexture = parentTexture;
			altRenderer.sharedMaterial = shadowMaterial;
			shadowMaterials.Add(parentTexture, shadowMaterial);
		}
		
		// Only the parent's yaw is kept and the height is fixed at 0.06, so the shadow lies flat
		// just above the ground whatever the sprite's tilt.
		shadowObjectTransform.rotation = Quaternion.Euler(0,transform.rotation.eulerAngles.y,0);
		shadowObjectTransform.position = new Vector3(transform.position.x,0.06f,transform.position.z);
		shadow.SetUVs(sprite.GetUVs());
		
		if (!renderer.enabled) {
			shadowObject.renderer.enabled = false;
		}
	}
	
	void LateUpdate() {
		// Static shadows keep the position, visibility and frame set at Start.
		if (!dynamic) { return; }
		shadowObjectTransform.position = new Vector3(transform.position.x,0.06f,transform.position.z);
		shadowObject.renderer.enabled = gameObject.renderer.enabled;
		if (referenceSprite != null) {
			shadowSprite.SetFrame(referenceSprite.currentFrame, referenceSprite.currentFlipped);
		}
	}
	
	void OnEnable() {
		if (shadowObject != null) {
			shadowObject.active = true;
		}
	}
	
	void OnDisable() {
		if (shadowObject != null) {
			shadowObject.active = false;
		}
	}
	
	void OnDestroy() {
		Destroy (shadowObject);
	}
}
