/*
 * A component hidden in the ground of a plot (mine, zombie spawner, trigger): its model stays
 * hidden until the plot is revealed.
 */
using UnityEngine;

public class GroundComponent : PlotComponent {

	public override void Awake() {
		base.Awake();
		model.active = false;
	}

	public override void Reveal() {
		model.active = true;
	}
}
