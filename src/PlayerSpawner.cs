using UnityEngine;

[AddComponentMenu("ZMPE/PlayerSpawner")]
public class PlayerSpawner : SurfaceComponent
{
	/// <summary>
	/// A reference to the player prefab to spawn
	/// </summary>
	public Player playerReference;

    /// <summary>
    /// Called before Start(), immediately once the instance has been created, but possibly
    /// before all default values have been set (in the case of constructors)
    /// </summary>
    /// <see cref="http://unity3d.com/support/documentation/ScriptReference/MonoBehaviour.Awake.html"/>
	public override void Awake()
	{
        base.Awake();

		if (GameObject.Find("PlayerSpawner") != null) {
	        Debug.LogError("Already have a player spawner somewhere on this level!");
		}

        this.name = "PlayerSpawner";
    }
	
	/// <summary>
	/// Called when the player is to be spawned. Moves them to the coordinates that this
	/// object and everything underneath it are at.
	/// </summary>
	public void Spawn()
	{
		Player player = (Player)Instantiate(this.playerReference, Vector3.zero, Quaternion.identity);
		Level.AddZombieTarget(player.gameObject);
		player.MakeInvincible(Player.InvincibilityType.HitRecovery);
		Level.GetInventory().counts[Inventory.Item.Health] = Level.GetInventory().maxCounts[Inventory.Item.Health];
	
		player.transform.position = this.transform.position;

        FollowCamera cam = Camera.mainCamera.GetComponent<FollowCamera>();
        if (cam != null)
        {
            cam.target = player.transform;
        }
	}
}
