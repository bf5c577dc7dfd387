// Stand-in for Unity's engine services: Time, Input (set by the host loop), Screen, Application, SystemInfo,
// PlayerPrefs (kept in a file), Debug (printed to PlayerLoop.Out), Gizmos, Resources and their enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class Time {
		internal static double s_time, s_real; internal static float s_delta, s_scale = 1;
		internal static void Reset() { s_time = s_real = 0; s_delta = 0; s_scale = 1; }
		internal static void Advance(float frame) { s_real += frame; s_delta = frame * s_scale; s_time += s_delta; }
		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return s_delta; } }
		public static float timeScale { get { return s_scale; } set { s_scale = Math.Max(0f, value); } }
		public static float realtimeSinceStartup { get { return (float)s_real; } }
	}

	public enum KeyCode { Pause = 19, Escape = 27, P = 112, Y = 121, RightControl = 305, LeftControl = 306, Menu = 319 }
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, Landscape = 3 }
	public enum RuntimePlatform { OSXWebPlayer = 3, WindowsWebPlayer = 5, IPhonePlayer = 8, Android = 11 }

	public struct Touch {
		internal TouchPhase m_phase; internal Vector2 m_position;
		public TouchPhase phase { get { return m_phase; } }
		public Vector2 position { get { return m_position; } }
	}

	// The host loop sets the wanted state; each frame starts by turning it into held/down state.
	public static class Input {
		internal static Vector3 mouse;
		internal static bool[] want = new bool[3], held = new bool[3], down = new bool[3];
		internal static HashSet<KeyCode> keysWant = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		internal static DeviceOrientation orientation;
		internal static void Reset() {
			mouse = Vector3.zero; want = new bool[3]; held = new bool[3]; down = new bool[3];
			keysWant.Clear(); keysHeld.Clear(); keysDown.Clear(); orientation = DeviceOrientation.Unknown;
		}
		internal static void BeginFrame() {
			for (int i = 0; i < 3; i++) { down[i] = want[i] && !held[i]; held[i] = want[i]; }
			keysDown.Clear(); foreach (KeyCode k in keysWant) if (!keysHeld.Contains(k)) keysDown.Add(k);
			keysHeld.Clear(); keysHeld.UnionWith(keysWant);
		}
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && held[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && down[button]; }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool multiTouchEnabled { get { return false; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static DeviceOrientation deviceOrientation { get { return orientation; } }
		/// <summary>
		/// Clears only the pressed-this-frame state, so held buttons and keys still read as held;
		/// Unity's ResetInputAxes makes every button read as released for one frame.
		/// </summary>
		public static void ResetInputAxes() { down = new bool[3]; keysDown.Clear(); }
	}

	public static class Screen {
		internal static ScreenOrientation s_orientation = ScreenOrientation.Portrait;
		public static int width { get { return PlayerLoop.ScreenWidth; } }
		public static int height { get { return PlayerLoop.ScreenHeight; } }
		public static ScreenOrientation orientation { get { return s_orientation; } set { s_orientation = value; } }
		public static bool showCursor { get; set; } = true;
	}

	public static class Application {
		public static RuntimePlatform platform { get { return PlayerLoop.Platform; } }
		public static string absoluteURL { get { return ""; } }
		public static string dataPath { get { return "/stand-in/Data"; } }
		public static string loadedLevelName { get { return Engine.loadedLevel; } }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// Only prints the address, where Unity would hand it to the browser or store app.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("url: " + url); }
		public static void ExternalEval(string script) { Engine.Print("eval: " + script); }
		public static void Quit() { Engine.Print("quit"); PlayerLoop.Quit = true; }
	}

	public static class SystemInfo {
		/// <summary>
		/// A fixed name, where Unity reports the device's actual model.
		/// </summary>
		public static string deviceModel { get { return "Stand-in device"; } }
	}

	// One line per key: type (i/f/s), key and value, tab-separated and escaped; written after every change.
	public static class PlayerPrefs {
		static SortedDictionary<string, object> prefs = new SortedDictionary<string, object>(StringComparer.Ordinal);
		internal static IEnumerable<KeyValuePair<string, object>> All { get { return prefs; } }
		internal static void Load(string path) {
			prefs.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8)) {
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string k = Unescape(p[1]), v = Unescape(p[2]); int i; float f;
				if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) prefs[k] = i;
				else if (p[0] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) prefs[k] = f;
				else if (p[0] == "s") prefs[k] = v;
			}
		}
		static void Save() {
			string path = PlayerLoop.PrefsPath;
			if (path == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in prefs) {
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i]; sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
		/// <summary>
		/// Every change rewrites the prefs file at once, while Unity keeps changes in memory until
		/// PlayerPrefs.Save or a normal quit.
		/// </summary>
		static void Set(string key, object v) { prefs[key ?? ""] = v; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return key != null && prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { object v; return key != null && prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return key != null && prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return key != null && prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); Save(); }
	}

	public static class Debug {
		static string Text(object m) { return m == null ? "Null" : m.ToString(); }
		public static void Log(object message) { Engine.Print("log: " + Text(message)); }
		public static void LogWarning(object message) { Engine.Print("warning: " + Text(message)); }
		public static void LogError(object message) { Engine.Print("error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		/// <summary>
		/// Always false here, whereas Unity gives true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
	}

	public static class Gizmos {
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class Resources {
		public static Object[] FindObjectsOfTypeAll(Type type) {
			List<Object> l = Engine.AllObjects().FindAll(o => type.IsInstanceOfType(o));
			Array a = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), l.Count);
			for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
			return (Object[])a;
		}
		/// <summary>
		/// Returns a fresh operation and frees nothing, unlike Unity, which unloads assets no
		/// longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
