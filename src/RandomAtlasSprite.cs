/*
 * Picks one of selectedTextures at random as textureName before the base Awake uses it; with an
 * empty list, textureName is null.
 */
using UnityEngine;

[AddComponentMenu("Sprites/Random Atlas Sprite")]
public class RandomAtlasSprite : AtlasSprite {

    [HideInInspector]
    public string[] selectedTextures;
    
    protected override void Awake() {
        if(selectedTextures.Length > 0) {
            textureName = selectedTextures[Random.Range(0, selectedTextures.Length)];
            base.Awake();
        } else {
            textureName = null;
            base.Awake();
        }
        
    }

}
