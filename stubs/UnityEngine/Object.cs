// Stand-in for Unity's object model: Object (fake null, Instantiate, Destroy, Find), Component, Behaviour,
// MonoBehaviour (messages, coroutines), GameObject, Transform, the coroutine yield types and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal int id;
		internal string m_name = "";
		internal bool destroyed, pendingDestroy;
		public Object() { id = ++Engine.nextId; Engine.Register(this); }
		public string name {
			get { Component c = this as Component; return c != null && c.m_go != null ? c.m_go.m_name : m_name; }
			set { Component c = this as Component; if (c != null && c.m_go != null) c.m_go.m_name = value; else m_name = value; }
		}
		public override int GetHashCode() { return id; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public static bool operator ==(Object x, Object y) {
			bool xn = (object)x == null, yn = (object)y == null;
			if (xn && yn) return true;
			if (yn) return x.destroyed;
			if (xn) return y.destroyed;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return (object)exists != null && !exists.destroyed; }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, true, position, rotation); }
		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).m_go : null);
			if (go == null) return;
			go.transform.Root().m_go.keep = true;
		}
		public static Object FindObjectOfType(Type type) { Object[] a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects) {
				if (!go.LiveInScene || !go.m_active) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Array a = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
		internal virtual Object CloneAsset() { Object o = (Object)MemberwiseClone(); o.id = ++Engine.nextId; Engine.Register(o); return o; }
	}

	public class Component : Object {
		internal GameObject m_go;
		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go != null ? m_go.m_transform : null; } }
		public T GetComponent<T>() where T : Component { return m_go != null ? m_go.GetComponent<T>() : null; }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		// Engine components copy their state into a clone made by Instantiate.
		internal virtual void CopyFrom(Component src) { }
	}

	public class Behaviour : Component {
		internal bool m_enabled = true;
		public bool enabled {
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; if (this is MonoBehaviour) Engine.Refresh((MonoBehaviour)this); }
		}
		internal override void CopyFrom(Component src) { m_enabled = ((Behaviour)src).m_enabled; }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, enabledState;
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour host; internal IEnumerator routine; internal bool done;
		internal int resumeFrame; internal double resumeTime; internal Coroutine waitFor;
		internal Coroutine() { }
	}
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	/// <summary>
	/// This stub has no members, while Unity's AsyncOperation exposes isDone and progress for
	/// polling a load in progress.
	/// </summary>
	public class AsyncOperation : YieldInstruction { internal AsyncOperation() { } }

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal Transform m_transform;
		internal bool m_active = true, isPrefab, keep;
		int m_layer; string m_tag = "Untagged";
		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool prefab) {
			m_name = name; isPrefab = prefab;
			Engine.objects.Add(this);
			m_transform = new Transform(); m_transform.m_go = this; components.Add(m_transform);
		}
		internal bool LiveInScene { get { return !destroyed && !isPrefab; } }
		public bool active {
			get { return m_active; }
			set { if (m_active == value) return; m_active = value; Engine.ActiveChanged(this); }
		}
		/// <summary>
		/// Any integer is stored as the layer here, whereas Unity accepts only layers 0 to 31 and
		/// reports an error for others.
		/// </summary>
		public int layer { get { return m_layer; } set { m_layer = value; } }
		/// <summary>
		/// Any string is accepted as a tag here and null becomes Untagged, unlike Unity, which
		/// throws when a tag is not defined in the tag manager.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)c;
			return null;
		}
		internal Component GetComponent(Type t) {
			foreach (Component c in components) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }
		/// <summary>
		/// Only a whole-name match counts here, whereas Unity's GameObject.Find also takes a
		/// slash-separated path such as a parent name followed by a child name.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects) if (go.LiveInScene && go.m_active && go.m_name == name) return go;
			return null;
		}
	}

	public class Transform : Component, IEnumerable {
		internal Vector3 lp, ls = Vector3.one; internal Quaternion lr = Quaternion.identity;
		internal Transform m_parent; internal List<Transform> children = new List<Transform>();
		internal Transform() { }
		internal Transform Root() { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; }
		internal Matrix4x4 LocalToWorld { get { Matrix4x4 m = Matrix4x4.TRS(lp, lr, ls); return m_parent == null ? m : Matrix4x4.Mul(m_parent.LocalToWorld, m); } }
		// The same affine maps as the local-to-world matrix chain, without building matrices.
		internal Vector3 ToWorld(Vector3 v) { v = lp + lr * Vector3.Scale(ls, v); return m_parent == null ? v : m_parent.ToWorld(v); }
		internal Vector3 ToLocal(Vector3 v) {
			if (m_parent != null) v = m_parent.ToLocal(v);
			v = Quaternion.Inverse(lr) * (v - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		internal Vector3 LossyScale { get { return m_parent == null ? ls : Vector3.Scale(m_parent.LossyScale, ls); } }
		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value.Normalized(); } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 position {
			get { return m_parent == null ? lp : m_parent.ToWorld(lp); }
			set { lp = m_parent == null ? value : m_parent.ToLocal(value); }
		}
		public Quaternion rotation {
			get { return m_parent == null ? lr : Quaternion.Mul(m_parent.rotation, lr).Normalized(); }
			set { lr = (m_parent == null ? value : Quaternion.Mul(Quaternion.Inverse(m_parent.rotation), value)).Normalized(); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Transform parent {
			get { return m_parent; }
			set {
				if (value == m_parent) return;
				for (Transform t = value; t != null; t = t.m_parent) if (t == this) { Debug.LogError("Cannot make a transform its own ancestor"); return; }
				Vector3 wp = position, ws = LossyScale; Quaternion wr = rotation;
				SetParentRaw(value);
				position = wp; rotation = wr;
				Vector3 ps = value == null ? Vector3.one : value.LossyScale;
				ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
				if (value != null && value.m_go.isPrefab && !m_go.isPrefab) MarkPrefab(this);
			}
		}
		static float Div(float a, float b) { return Math.Abs(b) < 1e-8f ? a : a / b; }
		static void MarkPrefab(Transform t) { t.m_go.isPrefab = true; foreach (Transform c in t.children) MarkPrefab(c); }
		internal void SetParentRaw(Transform p) {
			if (m_parent != null) m_parent.children.Remove(this);
			m_parent = p;
			if (p != null) p.children.Add(this);
		}
		public void Translate(Vector3 translation, Space relativeTo) {
			position = position + (relativeTo == Space.World ? translation : rotation * translation);
		}
		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z, Space.Self); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(xAngle, yAngle, zAngle, Space.Self); }
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) {
			Quaternion e = Quaternion.Euler(xAngle, yAngle, zAngle);
			if (relativeTo == Space.Self) localRotation = Quaternion.Mul(lr, e);
			else rotation = Quaternion.Mul(e, rotation);
		}
		// Unity 3: rotates about an axis given in local space (angle taken in degrees here).
		public void RotateAroundLocal(Vector3 axis, float angle) { localRotation = Quaternion.Mul(lr, Quaternion.AngleAxis(angle, axis)); }
		public Transform GetChild(int index) { return children[index]; }
		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
		internal override void CopyFrom(Component src) { Transform s = (Transform)src; lp = s.lp; lr = s.lr; ls = s.ls; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		internal Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
