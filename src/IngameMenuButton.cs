/*
 * Opens the pause menu when pressed.
 */
using UnityEngine;

public class IngameMenuButton : SimpleButton{

	public override void OnPress(){
		Level.ShowPauseMenu();
	}

}
