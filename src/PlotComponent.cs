/*
 * Base of everything placed on a plot. The plot sets `plot` when it places the component; the
 * virtual hooks are what the plot calls: StepOn when a character enters, Reveal when the plot is
 * revealed, and Kind/UnexploredOnly for path costs (UnexploredOnly components stop counting once
 * the plot is revealed). Kill takes the component off its plot and destroys it.
 */
using UnityEngine;

public class PlotComponent : ModelBehavior {

	[System.NonSerialized]
	public Plot plot;

	public virtual void StepOn(Character character, Plot parent) {
	}

	public virtual void Reveal() {
	}

	public virtual GroundRules.Kind Kind() {
		return GroundRules.Kind.PassThrough;
	}

	public virtual bool UnexploredOnly() {
		return false;
	}

	public void Kill() {
		if (plot != null) {
			plot.Remove(this);
		}
		Destroy(gameObject);
	}
}
