/*
 * Single map node for one level. Init picks its textures: in a demo build a non-demo level uses
 * the demo texture for every state, and otherwise visited or unvisited textures apply, with the
 * pressed image on hover and active. A click either ends the upsell or asks the owning map to
 * select this level at its position.
 */
using UnityEngine;

public class MapLevelButton : BaseMenu {
	public Texture2D levelVisited;
	public Texture2D levelVisitedPressed;
	public Texture2D levelUnvisited;
	public Texture2D levelUnvisitedPressed;
	
	public Texture2D demoLevel;
	
	private bool demo;
	
	public string levelID;
	
	public Vector2 position;
	
	private GUIStyle style;
	
	private MapMenu owner;
	
	
	public void Init(MapMenu owner, string levelID, Vector2 position, bool completed, bool demo) {
		this.levelID = levelID;
		this.position = position;
		this.owner = owner;
		this.demo = demo;
		
		style = new GUIStyle();
		
		if (DemoMaster.DEMO_VERSION && !demo) {
			style.normal.background = demoLevel;
			style.active.background = demoLevel;
			style.hover.background = demoLevel;
		} else {
			if (completed) {
				style.normal.background = levelVisited;
				style.active.background = levelVisitedPressed;
				style.hover.background = levelVisitedPressed;
			} else {
				style.normal.background = levelUnvisited;
				style.active.background = levelUnvisitedPressed;
				style.hover.background = levelUnvisitedPressed;
			}
		}
	}
	
	protected override void DrawGUI() {
		// Size always comes from levelVisited's dimensions, whichever texture the style shows.
		if (GUI.Button(RRect(new Rect(position.x, position.y, levelVisited.width, levelVisited.height), 
			Alignment.MiddleCenter),string.Empty,style)) {
			if (DemoMaster.DEMO_VERSION && !demo) {
				owner.EndUpsell();
			} else {
				owner.SelectLevel(levelID, position);
			}
		}
	}
}
