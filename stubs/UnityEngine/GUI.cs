// Stand-in for Unity's immediate-mode GUI: GUI, GUILayout (simple stacking layout), GUIStyle, GUIStyleState,
// GUISkin, GUIUtility, TextAnchor, Event. Nothing is drawn: every control is recorded (GUIControl) with its screen rect,
// and a control pressed by the host (by identity: owner script + ordinal) answers once in the next OnGUI pass.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	// The host runs one OnGUI pass a frame, and it is the repaint.
	public enum EventType { Layout = 8, Repaint = 7 }
	public class Event {
		public static readonly Event current = new Event();
		/// <summary>
		/// Every pass reports Repaint, so any branch that waits for Layout or for mouse and key
		/// events never runs. Unity changes the type from event to event: Layout before Repaint,
		/// plus input events.
		/// </summary>
		public EventType type { get { return EventType.Repaint; } }
	}

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	[Serializable]
	public class GUIStyleState {
		Texture2D m_background;
		public Texture2D background { get { return m_background; } set { m_background = value; } }
		internal GUIStyleState Copy() { return new GUIStyleState { m_background = m_background }; }
	}

	[Serializable]
	public class GUIStyle {
		string m_name = ""; GUIStyleState m_normal = new GUIStyleState(), m_hover = new GUIStyleState(), m_active = new GUIStyleState();
		TextAnchor m_alignment; float m_fixedWidth, m_fixedHeight; bool m_wordWrap;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) {
			if (other == null) return;
			m_name = other.m_name; m_normal = other.m_normal.Copy(); m_hover = other.m_hover.Copy(); m_active = other.m_active.Copy();
			m_alignment = other.m_alignment; m_fixedWidth = other.m_fixedWidth; m_fixedHeight = other.m_fixedHeight; m_wordWrap = other.m_wordWrap;
		}
		internal GUIStyle(string name) { m_name = name; }
		public string name { get { return m_name; } set { m_name = value ?? ""; } }
		public GUIStyleState normal { get { return m_normal; } set { m_normal = value ?? new GUIStyleState(); } }
		public GUIStyleState hover { get { return m_hover; } set { m_hover = value ?? new GUIStyleState(); } }
		public GUIStyleState active { get { return m_active; } set { m_active = value ?? new GUIStyleState(); } }
		public TextAnchor alignment { get { return m_alignment; } set { m_alignment = value; } }
		public float fixedWidth { get { return m_fixedWidth; } set { m_fixedWidth = value; } }
		public float fixedHeight { get { return m_fixedHeight; } set { m_fixedHeight = value; } }
		public bool wordWrap { get { return m_wordWrap; } set { m_wordWrap = value; } }
	}

	public sealed class GUISkin : Object {
		GUIStyle m_box = new GUIStyle("box"), m_button = new GUIStyle("button"), m_label = new GUIStyle("label"), m_textField = new GUIStyle("textfield"),
			m_toggle = new GUIStyle("toggle"), m_slider = new GUIStyle("horizontalslider");
		public GUISkin() { m_name = "GUISkin"; }
		public GUIStyle box { get { return m_box; } set { m_box = value; } }
		public GUIStyle button { get { return m_button; } set { m_button = value; } }
		public GUIStyle label { get { return m_label; } set { m_label = value; } }
		public GUIStyle textField { get { return m_textField; } set { m_textField = value; } }
		public GUIStyle toggle { get { return m_toggle; } set { m_toggle = value; } }
		public GUIStyle horizontalSlider { get { return m_slider; } set { m_slider = value; } }
	}

	// Host part: one control drawn in a frame.
	public sealed class GUIControl {
		public int Index { get; internal set; }
		public string Kind { get; internal set; }
		public string Text { get; internal set; }
		public Rect Rect { get; internal set; }
		public string Style { get; internal set; }
		public int Depth { get; internal set; }
		public MonoBehaviour Owner { get; internal set; }
		public int Ordinal { get; internal set; }
		internal Matrix4x4 m; internal Vector2 off;
		internal void SetLocal(Rect r) {
			Vector3 a = m.MultiplyPoint3x4(new Vector3(r.x + off.x, r.y + off.y, 0)), b = m.MultiplyPoint3x4(new Vector3(r.xMax + off.x, r.yMax + off.y, 0));
			Rect = new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
		}
		public bool Pressable { get { return Kind == "Button" || Kind == "Toggle" || Kind == "TextField" || Kind == "Slider"; } }
		static string N(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
		public override string ToString() {
			return "[" + Index + "] " + Kind + " \"" + Text + "\" (" + N(Rect.x) + ", " + N(Rect.y) + ", " + N(Rect.width) + ", " + N(Rect.height) + ") style="
				+ (Style == "" ? "-" : Style) + " depth=" + Depth + " owner=" + ((object)Owner != null ? Owner.GetType().Name : "-");
		}
	}

	public static class GUIUtility {
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) {
			Vector3 p = pivotPoint;
			GUI.matrix = Matrix4x4.Mul(Matrix4x4.Mul(Matrix4x4.TRS(p, Quaternion.identity, new Vector3(scale.x, scale.y, 1)), Matrix4x4.TRS(Vector3.zero - p, Quaternion.identity, Vector3.one)), GUI.matrix);
		}
	}

	public static class GUI {
		static GUISkin s_default, s_skin;
		internal static Matrix4x4 s_matrix = Matrix4x4.identity;
		static Vector2 offset; static List<Vector2> groups = new List<Vector2>();
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get { return s_matrix; } set { s_matrix = value; } }
		public static GUISkin skin {
			get { if (s_skin == null) s_skin = Default; return s_skin; }
			set { s_skin = value != null ? value : Default; }
		}
		static GUISkin Default { get { if ((object)s_default == null) s_default = new GUISkin(); return s_default; } }

		// ---- recording (host part) ----
		internal static List<GUIControl> recorded = new List<GUIControl>();
		internal static MonoBehaviour owner; static int ownerStart; static Dictionary<string, int> ordinals = new Dictionary<string, int>();
		internal static GUIControl pressTarget; internal static string pressText; internal static float? pressValue;
		internal static void BeginOwner(MonoBehaviour b) {
			owner = b; ordinals.Clear(); ownerStart = recorded.Count;
			s_matrix = Matrix4x4.identity; color = Color.white; backgroundColor = Color.white; depth = 0; s_skin = null;
			offset = Vector2.zero; groups.Clear(); GUILayout.Reset();
		}
		internal static void EndOwner() {
			GUILayout.Finish();
			for (int i = ownerStart; i < recorded.Count; i++) recorded[i].Depth = depth;
			owner = null; s_matrix = Matrix4x4.identity;
		}
		// A control is known across frames by its owner and its place among the owner's controls of the same kind and text.
		internal static int NextOrdinal(string kind, string text) { int n; ordinals.TryGetValue(kind + "\n" + text, out n); ordinals[kind + "\n" + text] = n + 1; return n; }
		// Records a control (rect in the current GUI space) and tells whether the host pressed it this pass.
		internal static bool Record(string kind, Rect r, string text, GUIStyle style) {
			GUIControl c = new GUIControl { Index = recorded.Count, Kind = kind, Text = text ?? "", Style = style != null ? style.name : "", Owner = owner, Ordinal = NextOrdinal(kind, text ?? ""), m = s_matrix, off = offset };
			c.SetLocal(r);
			recorded.Add(c);
			GUIControl p = pressTarget;
			if (p != null && owner != null && (object)p.Owner == owner && p.Ordinal == c.Ordinal && p.Kind == kind && p.Text == c.Text) { pressTarget = null; return true; }
			return false;
		}
		internal static void ResetAll() {
			recorded.Clear(); pressTarget = null; owner = null; s_skin = null; s_matrix = Matrix4x4.identity;
			color = Color.white; backgroundColor = Color.white; depth = 0; offset = Vector2.zero; groups.Clear();
		}

		public static void Box(Rect position, string text) { Box(position, text, skin.box); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, style); }
		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Record("Button", position, text, style); }
		public static void Label(Rect position, string text) { Label(position, text, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style); }
		public static void DrawTexture(Rect position, Texture image) {
			if (image == null) { Debug.LogWarning("null texture passed to GUI.DrawTexture"); return; }
			Record("Texture", position, image.name, null);
		}
		public static void BeginGroup(Rect position) { groups.Add(offset); offset = new Vector2(offset.x + position.x, offset.y + position.y); }
		public static void EndGroup() { if (groups.Count > 0) { offset = groups[groups.Count - 1]; groups.RemoveAt(groups.Count - 1); } }
	}

	public sealed class GUILayoutOption {
		internal bool isWidth; internal float value;
		internal GUILayoutOption(bool isWidth, float value) { this.isWidth = isWidth; this.value = value; }
	}

	// Plain stacking layout: controls are recorded as they come, and placed when their area (or the script's
	// OnGUI) ends: vertical groups stack rows; horizontal groups share their width among children without a width.
	public static class GUILayout {
		sealed class Item { public GUIControl c; public Group g; public float fw = -1, h; }
		sealed class Group { public bool horizontal, area; public float x, y, w, fw = -1, fh = -1; public Vector2 scroll; public List<Item> items = new List<Item>(); }
		static List<Group> stack = new List<Group>();
		internal static void Reset() { stack.Clear(); stack.Add(new Group { area = true, w = Screen.width }); }
		// Places every group still open (the screen root and unclosed areas), then computes the screen rects.
		internal static void Finish() { for (int i = stack.Count - 1; i >= 0; i--) if (stack[i].area) Place(stack[i], stack[i].x, stack[i].y, stack[i].w); Reset(); }
		static Group Top { get { if (stack.Count == 0) Reset(); return stack[stack.Count - 1]; } }
		static float Opt(GUILayoutOption[] o, bool width) {
			if (o != null) foreach (GUILayoutOption x in o) if (x != null && x.isWidth == width) return x.value;
			return -1;
		}
		static float Height(Item it) {
			if (it.c != null) return it.h;
			Group g = it.g; if (g.fh >= 0) return g.fh;
			float h = 0; foreach (Item i in g.items) h = g.horizontal ? Math.Max(h, Height(i)) : h + Height(i);
			return h;
		}
		static void Place(Group g, float x, float y, float w) {
			x -= g.scroll.x; y -= g.scroll.y;
			float fixedSum = 0; int auto = 0;
			foreach (Item i in g.items) if (i.fw >= 0) fixedSum += i.fw; else auto++;
			float share = auto > 0 ? Math.Max(0, (w - fixedSum) / auto) : 0;
			foreach (Item i in g.items) {
				float iw = i.fw >= 0 ? i.fw : g.horizontal ? share : w, ih = Height(i);
				if (i.c != null) i.c.SetLocal(new Rect(x, y, iw, ih)); else Place(i.g, x, y, iw);
				if (g.horizontal) x += iw; else y += ih;
			}
		}
		static bool Control(string kind, string text, GUIStyle s, GUILayoutOption[] o) {
			float h = Opt(o, false), w = Opt(o, true);
			if (h < 0 && s != null && s.fixedHeight > 0) h = s.fixedHeight;
			if (h < 0 && s != null && s.normal.background != null) h = s.normal.background.height;
			// A layout control with no Height option, no fixedHeight and no normal background is
			// always 24 high here. Unity instead measures it from the style's content, padding and
			// font.
			if (h < 0) h = 24;
			if (w < 0 && s != null && s.fixedWidth > 0) w = s.fixedWidth;
			bool pressed = GUI.Record(kind, new Rect(0, 0, 0, 0), text, s);
			Top.items.Add(new Item { c = GUI.recorded[GUI.recorded.Count - 1], fw = w, h = h });
			return pressed;
		}
		static Group Sub(bool horizontal, GUILayoutOption[] o) {
			Group g = new Group { horizontal = horizontal, fh = Opt(o, false) };
			Top.items.Add(new Item { g = g, fw = Opt(o, true) });
			stack.Add(g);
			return g;
		}
		static void Pop() { if (stack.Count > 1 && !Top.area) stack.RemoveAt(stack.Count - 1); }

		/// <summary>
		/// The style argument is ignored, so no background is recorded for the area, while Unity
		/// draws one with that style. The area's own x and y stay 0, and its position comes only
		/// from the offset that GUI.BeginGroup adds.
		/// </summary>
		public static void BeginArea(Rect screenRect, GUIStyle style) { stack.Add(new Group { area = true, w = screenRect.width }); GUI.BeginGroup(screenRect); }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) {
			if (!string.IsNullOrEmpty(text)) GUI.Record("Box", screenRect, text, style);
			BeginArea(screenRect, style);
		}
		public static void EndArea() {
			if (stack.Count <= 1) return;
			while (stack.Count > 1 && !Top.area) stack.RemoveAt(stack.Count - 1);
			Group g = Top; stack.RemoveAt(stack.Count - 1);
			Place(g, g.x, g.y, g.w);
			GUI.EndGroup();
		}
		public static void BeginHorizontal(params GUILayoutOption[] options) { Sub(true, options); }
		public static void EndHorizontal() { Pop(); }
		public static void BeginVertical(params GUILayoutOption[] options) { Sub(false, options); }
		public static void EndVertical() { Pop(); }
		/// <summary>
		/// The style is ignored, no scroll bars are recorded, and the position is returned exactly
		/// as passed in. Here it only shifts the children when they are placed. Unity returns the
		/// position moved by the user's scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) { Sub(false, null).scroll = scrollPosition; return scrollPosition; }
		public static void EndScrollView() { Pop(); }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(true, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(false, height); }

		public static void Box(string text, params GUILayoutOption[] options) { Control("Box", text, GUI.skin.box, options); }
		public static void Label(string text, params GUILayoutOption[] options) { Label(text, GUI.skin.label, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Control("Label", text, style, options); }
		public static bool Button(string text, params GUILayoutOption[] options) { return Button(text, GUI.skin.button, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Control("Button", text, style, options); }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) {
			string typed = GUI.pressText;
			if (!Control("TextField", text, style, options)) return text;
			if (typed == null) return text;
			GUI.recorded[GUI.recorded.Count - 1].Text = typed; return typed;
		}
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return Control("Toggle", text, style, options) ? !value : value; }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) {
			float? typed = GUI.pressValue;
			// leftValue and rightValue are ignored, so a value typed by the host comes back
			// unclamped. Unity keeps a slider's result between its two ends.
			if (!Control("Slider", value.ToString("0.###", CultureInfo.InvariantCulture), GUI.skin.horizontalSlider, options) || typed == null) return value;
			GUI.recorded[GUI.recorded.Count - 1].Text = typed.Value.ToString("0.###", CultureInfo.InvariantCulture); return typed.Value;
		}
	}
}
