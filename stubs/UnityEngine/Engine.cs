// Stand-in for Unity's native runtime: object registry, script lifecycle messages, deferred Destroy,
// scene loading, coroutines and Instantiate's hierarchy clone with Unity-style serialized field copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	internal static class Engine {
		internal static int nextId, frameCount;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Camera> cameras = new List<Camera>();
		static List<WeakReference<Object>> all = new List<WeakReference<Object>>();
		static int pruneAt = 1024;
		static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static string pendingLevel, loadedLevel = "";
		static bool building; static List<Component> deferred = new List<Component>();

		internal static void Reset() {
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); cameras.Clear(); nextId = 0; destroyQueue.Clear(); coroutines.Clear(); deferred.Clear();
			pendingLevel = null; loadedLevel = ""; building = false; frameCount = 0;
		}
		internal static void Register(Object o) {
			all.Add(new WeakReference<Object>(o));
			if (all.Count >= pruneAt) { all.RemoveAll(w => { Object x; return !w.TryGetTarget(out x) || x.destroyed; }); pruneAt = Math.Max(1024, all.Count * 2); }
		}
		internal static List<Object> AllObjects() {
			List<Object> r = new List<Object>();
			foreach (WeakReference<Object> w in all) { Object o; if (w.TryGetTarget(out o) && !o.destroyed) r.Add(o); }
			return r;
		}

		// ---- output ----
		internal static void Print(string line) { PlayerLoop.Out.WriteLine(line); }
		internal static void PrintException(string cls, string method, Exception e) {
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Print("exception in " + cls + "." + method + ": " + e.GetType().Name + ": " + e.Message);
			StackTrace st = new StackTrace(e, true);
			foreach (StackFrame f in st.GetFrames()) {
				MethodBase m = f.GetMethod();
				if (m == null || m.DeclaringType == null) continue;
				Assembly a = m.DeclaringType.Assembly;
				if (a == typeof(Engine).Assembly || a == typeof(object).Assembly || a.GetName().Name.StartsWith("System") || a.GetName().Name.StartsWith("Microsoft")) continue;
				string file = f.GetFileName(), name = m.Name; Type t = m.DeclaringType;
				if (t.Name.StartsWith("<") && t.Name.IndexOf('>') > 1 && t.DeclaringType != null) { name = t.Name.Substring(1, t.Name.IndexOf('>') - 1); t = t.DeclaringType; }
				Print("  at " + t.FullName.Replace('+', '.') + "." + name + (file != null ? " (" + Path.GetFileName(file) + ":" + f.GetFileLineNumber() + ")" : ""));
				break;
			}
		}

		// ---- messages: found by name, any access, the most-derived declaration ----
		static Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static MethodInfo FindMessage(Type t, string name) {
			Dictionary<string, MethodInfo> d;
			if (!messageCache.TryGetValue(t, out d)) messageCache[t] = d = new Dictionary<string, MethodInfo>();
			MethodInfo mi;
			if (d.TryGetValue(name, out mi)) return mi;
			for (Type c = t; c != null && c != typeof(MonoBehaviour); c = c.BaseType) {
				mi = c.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (mi != null) break;
			}
			return d[name] = mi;
		}
		internal static void Send(MonoBehaviour b, string msg) {
			MethodInfo mi = FindMessage(b.GetType(), msg);
			if (mi == null) return;
			try {
				object r = mi.Invoke(b, null);
				if (r is IEnumerator && msg == "Start") StartCoroutine(b, (IEnumerator)r);
			} catch (Exception e) { PrintException(b.GetType().Name, msg, e); }
		}

		// ---- lifecycle ----
		static bool ShouldBeEnabled(MonoBehaviour b) {
			GameObject go = b.m_go;
			return b.awoken && b.m_enabled && !b.destroyed && go != null && go.LiveInScene && go.m_active;
		}
		internal static void Refresh(MonoBehaviour b) {
			bool want = ShouldBeEnabled(b);
			if (want == b.enabledState) return;
			b.enabledState = want;
			Send(b, want ? "OnEnable" : "OnDisable");
		}
		static void Wake(Component c) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken || b.destroyed || !b.m_go.LiveInScene || !b.m_go.m_active) return;
			b.awoken = true;
			Send(b, "Awake");
			Refresh(b);
		}
		internal static void ActiveChanged(GameObject go) {
			if (!go.LiveInScene) return;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) continue;
				if (go.m_active && !b.awoken) { if (!building) Wake(b); } else Refresh(b);
			}
			if (!go.m_active) foreach (Coroutine co in coroutines) if (co.host != null && co.host.m_go == go) co.done = true;
		}
		internal static Component AddComponent(GameObject go, Type t) {
			if (go == null || go.destroyed) return null;
			foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(t, true);
			Attach(go, c);
			if (go.LiveInScene) { if (building) deferred.Add(c); else Wake(c); }
			return c;
		}
		static void Attach(GameObject go, Component c) {
			c.m_go = go; go.components.Add(c);
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			else if (c is Camera) cameras.Add((Camera)c);
		}

		// ---- Destroy ----
		internal static void Destroy(Object o) {
			if ((object)o == null || o.destroyed || o.pendingDestroy) return;
			if (o is Transform) { Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead."); return; }
			if (o is GameObject) MarkPending(((GameObject)o).m_transform); else o.pendingDestroy = true;
			destroyQueue.Add(o);
		}
		static void MarkPending(Transform t) { t.m_go.pendingDestroy = true; foreach (Transform c in t.children) MarkPending(c); }
		internal static bool Dying(MonoBehaviour b) { return b.pendingDestroy || b.m_go.pendingDestroy; }
		static void Collect(Transform t, List<GameObject> list) { list.Add(t.m_go); foreach (Transform c in t.children) Collect(c, list); }
		static void DestroyNow(Object o) {
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null) {
				List<GameObject> list = new List<GameObject>(); Collect(go.m_transform, list);
				foreach (GameObject g in list) g.pendingDestroy = true;
				foreach (GameObject g in list) foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour && ((MonoBehaviour)c).enabledState) { ((MonoBehaviour)c).enabledState = false; Send((MonoBehaviour)c, "OnDisable"); }
				foreach (GameObject g in list) foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Send((MonoBehaviour)c, "OnDestroy");
				go.m_transform.SetParentRaw(null);
				foreach (GameObject g in list) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			} else if (o is Component) {
				Component c = (Component)o; MonoBehaviour b = c as MonoBehaviour;
				c.pendingDestroy = true;
				if (b != null && b.enabledState) { b.enabledState = false; Send(b, "OnDisable"); }
				if (b != null && b.awoken) Send(b, "OnDestroy");
				c.destroyed = true;
				if (c.m_go != null) c.m_go.components.Remove(c);
			} else o.destroyed = true;
		}
		internal static void ProcessDestroyQueue() {
			bool any = false;
			while (destroyQueue.Count > 0) {
				Object[] batch = destroyQueue.ToArray(); destroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o);
				any = true;
			}
			if (any) Sweep();
		}
		static void Sweep() {
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			cameras.RemoveAll(c => c.destroyed);
			foreach (Coroutine c in coroutines) if (c.host == null) c.done = true;
			coroutines.RemoveAll(c => c.done);
		}

		// ---- scenes ----
		internal static void LoadPendingLevel() {
			if (pendingLevel == null) return;
			string level = pendingLevel; pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (go.LiveInScene && go.m_transform.m_parent == null && !go.keep) { MarkPending(go.m_transform); destroyQueue.Add(go); }
			ProcessDestroyQueue();
			BuildScene(level);
		}
		internal static void BuildScene(string level) {
			loadedLevel = level;
			building = true; deferred.Clear();
			try { if (PlayerLoop.SceneBuilder != null) PlayerLoop.SceneBuilder(level); }
			catch (Exception e) { PrintException("PlayerLoop", "SceneBuilder", e); }
			finally { building = false; }
			Component[] list = deferred.ToArray(); deferred.Clear();
			foreach (Component c in list) Wake(c);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour host, IEnumerator routine) {
			if (routine == null) return null;
			if (host.m_go == null || !host.m_go.m_active || host.destroyed) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + host.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { host = host, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}
		static void Step(Coroutine co) {
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) {
				co.done = true;
				Type it = co.routine.GetType(); string n = it.Name;
				int a = n.IndexOf('<'), b = n.IndexOf('>');
				PrintException((it.DeclaringType ?? co.host.GetType()).Name, a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n, e);
				more = false;
			}
			if (!more) {
				co.done = true;
				// Whoever waits on this coroutine resumes at once, in the same frame.
				foreach (Coroutine w in coroutines.ToArray())
					if (w.waitFor == co && !w.done && w.host != null && w.host.m_go != null && w.host.m_go.m_active) { w.waitFor = null; Step(w); }
				return;
			}
			object y = co.routine.Current;
			// Any yielded value other than WaitForSeconds or a Coroutine, null included, resumes
			// on the next frame; Unity resumes WaitForEndOfFrame at the end of the current frame.
			co.resumeFrame = frameCount + 1; co.resumeTime = 0; co.waitFor = null;
			if (y is WaitForSeconds) co.resumeTime = Time.s_time + ((WaitForSeconds)y).seconds - 1e-6;
			else if (y is Coroutine) co.waitFor = (Coroutine)y;
		}
		internal static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.host == null || co.host.m_go == null || !co.host.m_go.m_active) { co.done = true; continue; }
				if (frameCount < co.resumeFrame || Time.s_time < co.resumeTime) continue;
				if (co.waitFor != null && !co.waitFor.done) continue;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- frame passes ----
		internal static void RunStarts() {
			bool again = true;
			while (again) {
				again = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (!b.started && b.enabledState && !Dying(b)) { b.started = true; again = true; Send(b, "Start"); }
			}
		}
		internal static void RunPass(string msg) {
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.enabledState && !Dying(b)) Send(b, msg);
		}

		// ---- Instantiate ----
		internal static Object Instantiate(Object original, bool posed, Vector3 pos, Quaternion rot) {
			if ((object)original == null) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).m_go : null);
			if (src == null) return original.CloneAsset();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject root = CloneTree(src.m_transform, null, map, made);
			root.m_name = src.m_name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map) {
				Component s = kv.Key as Component;
				if (s == null) continue;
				Component d = (Component)kv.Value;
				d.CopyFrom(s);
				if (s is MonoBehaviour) Serializer.CopyFields(s, d, s.GetType(), o => { Object r; return map.TryGetValue(o, out r) ? r : o; }, 0);
			}
			root.m_transform.lp = posed ? pos : src.m_transform.position;
			root.m_transform.lr = posed ? rot : src.m_transform.rotation;
			foreach (GameObject g in made) foreach (Component c in g.components.ToArray()) { if (building) deferred.Add(c); else if (g.m_active) Wake(c); }
			return map[original];
		}
		static GameObject CloneTree(Transform st, Transform parent, Dictionary<Object, Object> map, List<GameObject> made) {
			GameObject s = st.m_go, d = new GameObject(s.m_name, false);
			made.Add(d);
			d.layer = s.layer; d.tag = s.tag; d.m_active = s.m_active;
			map[s] = d; map[st] = d.m_transform;
			d.m_transform.SetParentRaw(parent);
			foreach (Component c in s.components) {
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(d, n); map[c] = n;
			}
			foreach (Transform ch in st.children.ToArray()) CloneTree(ch, d.m_transform, map, made);
			return d;
		}
	}

	// Copies the fields Unity would serialize: public, not [NonSerialized], not static/readonly/const.
	internal static class Serializer {
		static Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] Fields(Type t) {
			FieldInfo[] f;
			if (cache.TryGetValue(t, out f)) return f;
			List<FieldInfo> l = new List<FieldInfo>();
			// Only public fields are copied here; Unity also copies private and protected fields
			// marked [SerializeField].
			foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (!fi.IsInitOnly && !fi.IsDefined(typeof(NonSerializedAttribute), false) && !fi.IsLiteral && fi.DeclaringType.Assembly != typeof(Object).Assembly) l.Add(fi);
			return cache[t] = l.ToArray();
		}
		internal static void CopyFields(object src, object dst, Type t, Func<Object, Object> remap, int depth) {
			foreach (FieldInfo fi in Fields(t)) {
				bool ok; object v = Copy(fi.FieldType, fi.GetValue(src), remap, depth, out ok);
				if (ok) fi.SetValue(dst, v);
			}
		}
		internal static bool Serializable(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { Type e = t.GetGenericArguments()[0]; return !e.IsArray && Serializable(e); }
			// Any non-generic struct from outside the core library counts as serializable here,
			// with or without [Serializable]; Unity serializes a custom struct only when it
			// carries that attribute.
			if (t.IsValueType) return t.Namespace == "UnityEngine" || (!t.IsGenericType && t.Assembly != typeof(object).Assembly);
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}
		static object Copy(Type t, object v, Func<Object, Object> remap, int depth, out bool ok) {
			ok = Serializable(t) && depth < 8;
			if (!ok) return null;
			// A null value copies as null here; Unity keeps no nulls in fields of its own
			// serializable classes, so the clone gets a new default instance there instead.
			if (v == null) return null;
			if (typeof(Object).IsAssignableFrom(t)) return remap((Object)v);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && t.Namespace == "UnityEngine")) return v;
			if (t == typeof(GUIStyle)) return new GUIStyle((GUIStyle)v);
			if (t == typeof(GUIStyleState)) return ((GUIStyleState)v).Copy();
			bool ok2;
			if (t.IsArray) {
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(t.GetElementType(), a.GetValue(i), remap, depth + 1, out ok2), i);
				return n;
			}
			if (t.IsGenericType) {
				IList a = (IList)v, n = (IList)Activator.CreateInstance(t); Type e = t.GetGenericArguments()[0];
				foreach (object x in a) n.Add(Copy(e, x, remap, depth + 1, out ok2));
				return n;
			}
			object r;
			try { r = Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { r = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
			CopyFields(v, r, t, remap, depth + 1);
			return r;
		}
	}
}
