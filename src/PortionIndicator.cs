/*
 * Draws a row of tally icons, one per unit of totalPortion. The first currentPortion of them use
 * frame 1 and the rest use frame 0.
 */
using UnityEngine;

using System.Collections.Generic;

//displays a portion of things

public class PortionIndicator : SimpleIcon {

	public Vector2 firstTallyOffset;
	public Vector2 nextTallyOffset;
	public int currentPortion = 0;			//the number thats on
	public int totalPortion;			//the total number

	public MultiframeIcon tallyPrefab;
	private List<MultiframeIcon> tallies;
	
	protected override void Awake(){
		
		base.Awake();
		
		tallies = new List<MultiframeIcon>();

		// Builds the tallies from the inspector value as soon as the object exists.
		SetTotalPortion(totalPortion);
		
	}
	
	public void SetPortion(int count){

		currentPortion = count;
	
		for (int i = 0; i < tallies.Count; i++){
			// Tally i lights when i+1 <= count. With count 3 of 5, tallies 0 to 2 show frame 1 and
			// tallies 3 and 4 show frame 0. A count above the total lights them all, and a
			// negative count lights none.
			if (i + 1 <= count){
				tallies[i].SetFrame(1);
			}else{
				tallies[i].SetFrame(0);
			}
		}
		
	}
	
	//updates the total display to match 
	public void SetTotalPortion(int count){
		
		totalPortion = count;
		//kill the old ones
		foreach (MultiframeIcon icon in tallies){
			Destroy(icon.gameObject);
		}
		// Destroy is deferred to the end of the frame, so the old icons are replaced by a fresh
		// list instead of being removed one by one.
		tallies = new List<MultiframeIcon>();
		
		for (int i = 0; i < count; i++){
			
			MultiframeIcon icon = (MultiframeIcon) Instantiate(tallyPrefab);
			
			// Tally i sits at offset + firstTallyOffset + i * nextTallyOffset; tally 2, for
			// example, is two steps past the first.
			Vector2 position = offset + firstTallyOffset + nextTallyOffset * i;
			icon.SetGUITexture(position);
			tallies.Add(icon);
			icon.transform.parent = transform;
			
		}
			
		// Applies the current portion again so the new tallies show the same lit count.
		SetPortion(currentPortion);
		
	}
	
}
