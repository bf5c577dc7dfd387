/*
 * Bait placed on a plot. While it lies there it is the zombies' tastiest target. The first zombie
 * to reach it (within the range a zombie attacks from) steps on the plot's mine, if there is one,
 * so the blast counts as a lure kill. The lure lasts for lifetime seconds; when it goes, the
 * zombies turn back to the player.
 */
using UnityEngine;

public class Lure : SurfaceComponent {

	public float lifetime = 10f;
	public float reachDistance = 1f;

	private float endTime;
	private bool reached;

	public override void Start() {
		base.Start();
		endTime = Time.time + lifetime;
		Level.AddZombieTarget(gameObject);
		Level.AllZombiesRetarget();
	}

	void Update() {
		if (Time.time > endTime) {
			Level.RemoveZombieTarget(gameObject);
			Level.AllZombiesRetarget();
			Kill();
			return;
		}
		if (reached)
			return;
		foreach (Zombie zombie in Level.AllZombies()) {
			if ((zombie.transform.position - transform.position).sqrMagnitude < reachDistance * reachDistance) {
				reached = true;
				Plot here = Level.Field().NearestPlot(transform.position);
				Mine mine = here.GetGroundComponent<Mine>();
				if (mine != null)
					mine.StepOn(zombie, here);
				break;
			}
		}
	}

	// Also when the plot's surface is replaced or cleared under the lure.
	void OnDestroy() {
		Level.RemoveZombieTarget(gameObject);
	}
}
