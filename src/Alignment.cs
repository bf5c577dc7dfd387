/*
 * The nine anchors of a screen or a rectangle, read left to right and top to bottom.
 */
public enum Alignment {
	TopLeft,
	TopCenter,
	TopRight,
	MiddleLeft,
	MiddleCenter,
	MiddleRight,
	BottomLeft,
	BottomCenter,
	BottomRight
}
