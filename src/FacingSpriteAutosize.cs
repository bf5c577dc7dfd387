/*
 * Facing sprite that can pick a random texture and sizes itself at 128 pixels per unit.
 */
using System;
using UnityEngine;

public class FacingSpriteAutosize : FacingSprite {
	public Texture2D[] randomTextures;

	protected override void Awake() {
		if (randomTextures.Length > 0) {
			renderer.material.mainTexture = randomTextures[UnityEngine.Random.Range(0, randomTextures.Length)];
		}
		if (renderer.material.mainTexture != null) {
			// Set before base.Awake builds the quad: a 256 by 128 texture gives xScale 2 and
			// yScale 1.
			xScale = (float)renderer.material.mainTexture.width/128;
			yScale = (float)renderer.material.mainTexture.height/128;
		}
		base.Awake();
	}
}
