// Host part (not Unity API): the player loop that drives frames, the prefab factory that stands in for the
// editor's prefab assets, and the typed command interpreter (run, gui, press, type, key, mouse, show, prefs...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	// A prefab: a GameObject kept apart from the scene (no callbacks, not found, survives LoadLevel).
	public static class Prefab {
		public static GameObject Create(string name) { return new GameObject(name, true); }
	}

	public static class PlayerLoop {
		public static Action<string> SceneBuilder;
		public static float FrameTime = 1f / 30f;
		/// <summary>
		/// The seed comes from GAME_SEED, falling back to 1, and Start reseeds Random with it, so
		/// runs repeat exactly, whereas Unity seeds its generator differently on each launch.
		/// </summary>
		public static int Seed = EnvInt("GAME_SEED", 1);
		public static string PrefsPath = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs";
		public static TextWriter Out = Console.Out;
		public static int ScreenWidth = 768, ScreenHeight = 1024;
		/// <summary>
		/// The platform stays Android whatever machine runs this, unlike Unity's
		/// Application.platform, which reports the platform actually running.
		/// </summary>
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static bool Quit;
		public static IList<GUIControl> Controls { get { return controls.AsReadOnly(); } }
		static List<GUIControl> controls = new List<GUIControl>();
		static GUIControl clickTarget, releasePress;

		static int EnvInt(string name, int def) { int v; return int.TryParse(Environment.GetEnvironmentVariable(name), out v) ? v : def; }

		public static void RegisterLayer(int layer, string name) { LayerMask.names[name] = layer; }

		public static void Start(Action<string> sceneBuilder, string firstScene) {
			// Numbers print the same everywhere (game strings concatenate floats with the current culture).
			CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			Engine.Reset(); Time.Reset(); Input.Reset(); GUI.ResetAll();
			UnityEngine.Random.Reset(Seed); PlayerPrefs.Load(PrefsPath);
			Screen.s_orientation = ScreenOrientation.Portrait; Screen.showCursor = true; AudioListener.s_volume = 1;
			Quit = false; controls = new List<GUIControl>(); clickTarget = releasePress = null;
			SceneBuilder = sceneBuilder;
			Engine.BuildScene(firstScene);
		}

		public static void Frame() {
			Engine.frameCount++;
			Time.Advance(FrameTime);
			Input.BeginFrame();
			if (releasePress != null) { Press(releasePress, null, null); releasePress = null; }
			Engine.RunStarts();
			Engine.RunPass("Update");
			Engine.RunCoroutines();
			Engine.RunStarts();
			Engine.RunPass("LateUpdate");
			GUIPass();
			Engine.ProcessDestroyQueue();
			Engine.LoadPendingLevel();
		}

		static void GUIPass() {
			GUI.recorded = new List<GUIControl>();
			foreach (MonoBehaviour b in Engine.behaviours.ToArray()) {
				if (!b.enabledState || !b.started || Engine.Dying(b) || Engine.FindMessage(b.GetType(), "OnGUI") == null) continue;
				GUI.BeginOwner(b);
				// OnGUI is sent once per script per frame here, whereas Unity calls it several
				// times a frame, once for each GUI event such as layout, repaint and every input
				// event.
				try { Engine.Send(b, "OnGUI"); } finally { GUI.EndOwner(); }
			}
			controls = GUI.recorded;
			GUI.pressTarget = null;
		}

		// The pressable control a click at a screen point (bottom-left origin) lands on, from the last frame:
		// lowest depth first; among scripts at the same depth the one drawn later (on top); within one script the
		// first control drawn, as Unity hands the mouse event to the first control that claims it.
		static GUIControl HitControl(float x, float y) {
			float gy = ScreenHeight - y; GUIControl best = null;
			foreach (GUIControl c in controls) {
				if (!c.Pressable || !c.Rect.Contains(new Vector2(x, gy))) continue;
				if (best == null || c.Depth < best.Depth || (c.Depth == best.Depth && c.Owner != best.Owner && c.Index > best.Index)) best = c;
			}
			return best;
		}

		public static bool Execute(string command) {
			if (Quit) return false;
			string line = (command ?? "").Trim();
			if (line.Length == 0 || line.StartsWith("#")) return true;
			string[] p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			string cmd = p[0].ToLowerInvariant(), rest = line.Substring(p[0].Length).Trim();
			try {
				switch (cmd) {
				case "run": Run(p.Length > 1 ? int.Parse(p[1]) : 1); break;
				case "wait": Run((int)Math.Round(F(p[1]) / FrameTime)); break;
				case "gui": foreach (GUIControl c in controls) Engine.Print(c.ToString()); break;
				case "press": {
					GUIControl c = FindControl(rest);
					if (c == null) { Engine.Print("error: no pressable control " + rest); break; }
					Press(c, null, null); Run(1); break;
				}
				case "type": {
					int sp = rest.IndexOf(' '); string id = sp < 0 ? rest : rest.Substring(0, sp), text = sp < 0 ? "" : rest.Substring(sp + 1);
					GUIControl c = FindControl(id);
					if (c == null || (c.Kind != "TextField" && c.Kind != "Slider")) { Engine.Print("error: no text field or slider " + id); break; }
					if (c.Kind == "Slider") Press(c, null, F(text)); else Press(c, text, null);
					Run(1); break;
				}
				case "key": { KeyCode k = Key(p[1]); Input.keysWant.Add(k); Run(1); Input.keysWant.Remove(k); break; }
				case "keydown": Input.keysWant.Add(Key(p[1])); break;
				case "keyup": Input.keysWant.Remove(Key(p[1])); break;
				case "mouse": Input.mouse = new Vector3(F(p[1]), F(p[2]), 0); Run(1); break;
				case "click": Click(new Vector3(F(p[1]), F(p[2]), 0), p.Length > 3 && p[3] == "right"); break;
				case "hold": Hold(new Vector3(F(p[1]), F(p[2]), 0)); break;
				case "release": Release(); break;
				case "mousew": case "clickw": case "holdw": {
					Camera cam = Camera.main;
					if (cam == null) { Engine.Print("error: no main camera"); break; }
					Vector3 s = cam.WorldToScreenPoint(new Vector3(F(p[1]), 0, F(p[2]))); s.z = 0;
					if (cmd == "mousew") { Input.mouse = s; Run(1); }
					else if (cmd == "clickw") Click(s, p.Length > 3 && p[3] == "right");
					else Hold(s);
					break;
				}
				case "orient": {
					DeviceOrientation o;
					string n = p[1].ToLowerInvariant();
					if (n == "upsidedown") n = "portraitupsidedown";
					if (!Enum.TryParse(n, true, out o)) { Engine.Print("error: unknown orientation " + p[1]); break; }
					Input.orientation = o; break;
				}
				case "show": Show(rest); break;
				case "objects": foreach (GameObject go in Engine.objects) if (go.LiveInScene && go.m_transform.m_parent == null) Engine.Print(go.m_name + (go.m_active ? "" : " (inactive)")); break;
				case "prefs": foreach (KeyValuePair<string, object> kv in PlayerPrefs.All) Engine.Print(kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)); break;
				case "quit": Application.Quit(); break;
				default: Engine.Print("error: unknown command " + cmd); break;
				}
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
				Engine.Print("error: bad command: " + line);
			}
			return !Quit;
		}

		public static void Run(Action<string> sceneBuilder, string firstScene, TextReader input) {
			Start(sceneBuilder, firstScene);
			string line;
			while (!Quit && (line = input.ReadLine()) != null) {
				string t = line.Trim();
				if (t.Length == 0 || t.StartsWith("#")) continue;
				Engine.Print("> " + t);
				if (!Execute(t)) break;
			}
		}

		static void Press(GUIControl c, string text, float? value) { GUI.pressTarget = c; GUI.pressText = text; GUI.pressValue = value; }
		static void Run(int frames) { for (int i = 0; i < frames && !Quit; i++) Frame(); }
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
		static KeyCode Key(string s) { KeyCode k; if (!Enum.TryParse(s, true, out k)) throw new ArgumentException(s); return k; }
		static GUIControl FindControl(string id) {
			int n;
			if (int.TryParse(id, out n)) return n >= 0 && n < controls.Count && controls[n].Pressable ? controls[n] : null;
			foreach (GUIControl c in controls) if (c.Pressable && string.Equals(c.Text, id, StringComparison.OrdinalIgnoreCase)) return c;
			return null;
		}
		static void Click(Vector3 at, bool right) {
			int b = right ? 1 : 0;
			Input.mouse = at; if (b == 0) clickTarget = HitControl(at.x, at.y);
			Input.want[b] = true; Run(1);
			Input.want[b] = false; if (b == 0) { releasePress = clickTarget; clickTarget = null; }
			Run(1);
		}
		static void Hold(Vector3 at) { Input.mouse = at; clickTarget = HitControl(at.x, at.y); Input.want[0] = true; Run(1); }
		static void Release() { Input.want[0] = false; releasePress = clickTarget; clickTarget = null; Run(1); }

		static void Show(string name) {
			GameObject go = GameObject.Find(name);
			if (go == null) { Engine.Print("error: no object " + name); return; }
			Transform t = go.m_transform;
			Engine.Print(go.m_name + " at " + t.position + (go.m_active ? "" : " (inactive)") + " layer=" + go.layer + " tag=" + go.tag);
			List<string> ch = new List<string>(); foreach (Transform c in t.children) ch.Add(c.m_go.m_name);
			Engine.Print("  children: " + (ch.Count == 0 ? "-" : string.Join(", ", ch)));
			foreach (Component c in go.components) {
				Engine.Print("  " + c.GetType().Name + (c is Behaviour && !((Behaviour)c).enabled ? " (disabled)" : ""));
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					Engine.Print("    " + f.Name + " = " + Describe(f.GetValue(c)));
			}
		}
		static string Describe(object v) {
			if (v == null) return "null";
			if (v is Object) return (Object)v == null ? "null (destroyed)" : ((Object)v).name;
			if (v is string) return "\"" + v + "\"";
			if (v is GUIStyle) return "GUIStyle \"" + ((GUIStyle)v).name + "\"";
			if (v is Array) return "array[" + ((Array)v).Length + "]";
			if (v is ICollection) return "list[" + ((ICollection)v).Count + "]";
			if (v is float) return ((float)v).ToString("0.###", CultureInfo.InvariantCulture);
			if (v is IFormattable) return ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture);
			return v.ToString();
		}
	}
}
