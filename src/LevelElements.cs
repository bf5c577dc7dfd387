/*
 * Holds a level's art, audio, doodad, zombie and powerup assets, filled in the inspector; Level
 * finds it on the object named "LevelElements" during PrepareLevel.
 */
using UnityEngine;


public class LevelElements : MonoBehaviour {

	public TextureAtlas levelAtlas;

    public Texture2D        groundTexture;
    public Texture2D        borderTexture;
    public Texture2D        boundsTexture;
    
    public Color        cameraBackground;
    
    public Doodad[]     doodads;
    
    public float[]      doodadFrequency;
    
    public bool[]       blocked;
    
    public GameObject       objective;
    
    public Zombie[]         zombies;
    
    public AudioClip        music;
    
    public Inventory.Item[]    powerups;

}
