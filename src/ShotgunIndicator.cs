/*
 * Icon that shows a row of tally icons, one per round, starting with 18 in Awake. setRounds
 * instantiates tallies, or destroys them from the end of the list, until it matches the count.
 * Update places tally i at offset + firstTallyOffset + nextTallyOffset * i each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShotgunIndicator : HidingIcon {
	public Vector2 firstTallyOffset;
	public Vector2 nextTallyOffset;
	int currentRounds = 0;
	public SimpleIcon tallyPrefab;
	List<SimpleIcon> tallies;
	
	protected override void Awake() {
		base.Awake();
		tallies = new List<SimpleIcon>();
		setRounds(18);
	}
	
	public override void Update() {
		base.Update();

		for (int i = 0; i < tallies.Count; i++) {
			tallies[i].SetGUITexture(offset + firstTallyOffset + nextTallyOffset * i);
		}
	}
	
	public void setRounds(int count) {
		while (count > currentRounds) {
			currentRounds++;
			SimpleIcon tally = (SimpleIcon) Instantiate(tallyPrefab);
			tally.alignment = alignment;
			
			Vector2 tallyOffset = offset + firstTallyOffset + nextTallyOffset * currentRounds;
			
			tally.SetGUITexture(tallyOffset);
			tallies.Add(tally);
		}
		while (count < currentRounds) {
			Destroy(tallies[tallies.Count - 1].gameObject);
			tallies.RemoveAt(tallies.Count - 1);
			currentRounds--;
		}
	}
}
