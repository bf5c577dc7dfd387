/*
 * Shows how many mines are left: mines generated minus mines cleared or guessed.
 */
using UnityEngine;

public class MineCounter : SimpleText{
	
	/// <summary>
	/// Starting at -1 means any cleared count of zero or more passes the check.
	/// </summary>
	private int lastMines = -1;
	
	private void Update(){
		


		if (Statistics.LevelGet(IntStat.minesCleared) > lastMines){

			text.text = Statistics.LevelGet(IntStat.minesGenerated) - Statistics.LevelGet(IntStat.minesClearedOrGuessed) + " mines left!";
			
		}
		
	}
	
}
