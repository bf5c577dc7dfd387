/*
 * A conversation box. An interactive conversation shows one line at a time with its speaker's
 * name; pressing the box goes to the next line, and done turns true when the last line is pressed.
 * A passive one is a panel that shows all its lines at once and is done from the start.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dialogue : ResolutionIndependentMenu {
	public enum Speaker {
		Girl,
		Boy
	}
	
	// One line of a conversation; leftSide puts the speaker's name on the left of the box (the girl's side).
	public class Definition {
		public Speaker speaker;
		public string text;
		public bool leftSide;
		
		public Definition(Speaker speaker, string text) : this(speaker, text, false) {
		}
		
		public Definition(Speaker speaker, string text, bool leftSide) {
			this.speaker = speaker;
			this.text = text;
			this.leftSide = leftSide;
		}
	}
	
	public GUIStyle boxStyle;
	public GUIStyle nameStyle;
	public GUIStyle textStyle;
	
	[System.NonSerialized]
	public Vector2 offset;
	[System.NonSerialized]
	public bool done;
	
	const float WIDTH = 600, LINE_HEIGHT = 100;
	
	List<Definition> lines;
	bool interactive;
	int current;
	
	protected override void Awake() {
		base.Awake();
		guiDepth = -20;
	}
	
	public void SetConverstation(List<Definition> lines, bool interactive) {
		this.lines = lines;
		this.interactive = interactive;
		current = 0;
		done = !interactive;
	}
	
	protected override void DrawGUI() {
		if (lines == null) return;
		int first = interactive ? current : 0;
		int count = interactive ? 1 : lines.Count;
		Rect box = RRect(offset.x, offset.y + 100, WIDTH, LINE_HEIGHT * count, Alignment.TopCenter);
		GUI.Box(box, string.Empty, boxStyle);
		for (int i = 0; i < count; i++) {
			Definition line = lines[first + i];
			float y = box.y + LINE_HEIGHT * i;
			GUI.Label(new Rect(line.leftSide ? box.x + 20 : box.xMax - 220, y + 10, 200, 30), line.speaker.ToString(), nameStyle);
			GUI.Label(new Rect(box.x + 20, y + 40, WIDTH - 40, LINE_HEIGHT - 45), line.text, textStyle);
		}
		if (interactive && !done && GUI.Button(box, string.Empty, new GUIStyle())) {
			if (current < lines.Count - 1) {
				current++;
			} else {
				done = true;
			}
		}
	}
	
	public void Remove() {
		Destroy(gameObject);
	}
}
