/*
 * Plot overlay that shows a count from 1 to 8 by switching its atlas sprite and rebuilding its
 * quad.
 */
using UnityEngine;

public class NumberEffect : PlotEffect
{
	private string[] numbers = {"number_1_apma", "number_2_apma", "number_3_apma", "number_4_apma", "number_5_apma", "number_6_apma", "number_7_apma", "number_8_apma"};
	
	public void SetNumber(int number) { 
		if( 1 <= number && number <= 8 ) {
			// Number 3 selects index 2. Values outside 1–8 only log an error and leave the sprite
			// unchanged.
			Name = numbers[number - 1];
			RebuildVertices();
			master.RebuildPiece( MeshIndex );
		} else {
			Debug.LogError("Tried setting a number effect to " + number);
		}
	}
	
	public override void Init() {
		position.y = 0.01f;
		base.Init();
	}
}
