/*
 * A hiding button that shows an item count beside it with a Tally icon, made in Awake from
 * tallyPrefab and kept at tallyOffset from the button as it slides. A count of -1 shows none.
 */
using UnityEngine;

public class CounterIcon : HidingButton {

	public Tally tallyPrefab;
	public Vector2 tallyOffset;

	private Tally tally;

	protected override void Awake() {
		base.Awake();
		tally = (Tally) Instantiate(tallyPrefab);
		tally.alignment = alignment;
		tally.transform.parent = transform;
	}

	public override void Update() {
		base.Update();
		tally.SetGUITexture(currentPosition + tallyOffset);
	}

	public void setTally(int count) {
		tally.renderer.enabled = count >= 0;
		if (count >= 0) {
			tally.SetFrame(count);
		}
	}
}
