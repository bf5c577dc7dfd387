// Stand-in for Unity's engine components and assets: rendering (state only), Camera projection, box-collider
// raycasts, audio (printed, timed by real time), TextMesh, GUIText, GUITexture and WWW (no network).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Texture : Object {
		internal int m_width, m_height;
		internal Texture() { }
		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { m_width = width; m_height = height; }
	}

	public sealed class Shader : Object {
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		Shader() { }
		/// <summary>
		/// Any name that is not null gets a shader here, made on first request and reused while it
		/// is not destroyed; Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) {
			Shader s;
			if (name == null) return null;
			if (!shaders.TryGetValue(name, out s) || s.destroyed) shaders[name] = s = new Shader { m_name = name };
			return s;
		}
	}

	public class Material : Object {
		internal Shader shader; Texture m_tex;
		public Material(Shader shader) { this.shader = shader; }
		internal Material(Material src) { shader = src.shader; m_tex = src.m_tex; m_name = src.m_name; }
		public Texture mainTexture { get { return m_tex; } set { m_tex = value; } }
		internal override Object CloneAsset() { return new Material(this); }
	}

	public sealed class Mesh : Object {
		Vector3[] m_vertices = new Vector3[0]; Vector2[] m_uv = new Vector2[0]; Color[] m_colors = new Color[0]; int[] m_triangles = new int[0];
		public Mesh() { }
		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
		public Vector3[] vertices { get { return Copy(m_vertices); } set { m_vertices = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_uv); } set { m_uv = Copy(value); } }
		public Color[] colors { get { return Copy(m_colors); } set { m_colors = Copy(value); } }
		public int[] triangles { get { return Copy(m_triangles); } set { m_triangles = Copy(value); } }
		/// <summary>
		/// Both recalculations do nothing in this stub, unlike Unity, which rebuilds the normals
		/// and the bounds from the vertices and triangles.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
		internal override Object CloneAsset() {
			return new Mesh { m_name = m_name, m_vertices = Copy(m_vertices), m_uv = Copy(m_uv), m_colors = Copy(m_colors), m_triangles = Copy(m_triangles) };
		}
	}

	public class MeshFilter : Component {
		Mesh m_shared; bool own;
		public Mesh sharedMesh { get { return m_shared; } set { m_shared = value; own = false; } }
		public Mesh mesh {
			get {
				if (!own || m_shared == null) {
					Mesh m = m_shared != null ? (Mesh)m_shared.CloneAsset() : new Mesh();
					if (m_shared != null) m.m_name = m_shared.m_name + " Instance";
					m_shared = m; own = true;
				}
				return m_shared;
			}
			set { m_shared = value; own = value != null; }
		}
		internal override void CopyFrom(Component src) { m_shared = ((MeshFilter)src).m_shared; own = false; }
	}

	public class Renderer : Component {
		bool m_enabled = true, m_cast = true; Material m_shared; bool own;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool castShadows { get { return m_cast; } }
		public Material sharedMaterial { get { return m_shared; } set { m_shared = value; own = false; } }
		public Material material {
			get {
				if (!own || m_shared == null) {
					Material m = m_shared != null ? new Material(m_shared) : new Material((Shader)null);
					if (m_shared != null) m.m_name = m_shared.m_name + " (Instance)";
					m_shared = m; own = true;
				}
				return m_shared;
			}
		}
		internal override void CopyFrom(Component src) { Renderer r = (Renderer)src; m_enabled = r.m_enabled; m_cast = r.m_cast; m_shared = r.m_shared; own = false; }
	}
	public class MeshRenderer : Renderer { }

	public class TextMesh : Component {
		string m_text = "";
		public string text { get { return m_text; } set { m_text = value; } }
		internal override void CopyFrom(Component src) { m_text = ((TextMesh)src).m_text; }
	}
	public sealed class GUIText : Behaviour { }
	public sealed class GUITexture : Behaviour { }

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	// Perspective (vertical fov) or orthographic projection over the whole screen; the camera looks along +z.
	public class Camera : Behaviour {
		const float near = 0.3f;
		float m_fov = 60, m_size = 5, m_depth; bool m_ortho; int m_mask = -1;
		CameraClearFlags m_clear = CameraClearFlags.Skybox; Color m_bg = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public float fov { get { return m_fov; } set { m_fov = value; } }
		/// <summary>
		/// This is always the screen's width over its height and cannot be set; Unity's aspect can
		/// be set by script.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public bool orthographic { get { return m_ortho; } set { m_ortho = value; } }
		public float orthographicSize { get { return m_size; } set { m_size = value; } }
		public float depth { get { return m_depth; } set { m_depth = value; } }
		public CameraClearFlags clearFlags { get { return m_clear; } set { m_clear = value; } }
		public Color backgroundColor { get { return m_bg; } set { m_bg = value; } }
		public int cullingMask { get { return m_mask; } set { m_mask = value; } }
		public static Camera main {
			get {
				foreach (Camera c in Engine.cameras)
					if (c.m_enabled && !c.destroyed && c.m_go.LiveInScene && c.m_go.m_active && c.m_go.tag == "MainCamera") return c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
		// Half extents of the view at distance 1 (perspective) or absolute (orthographic).
		float HalfH(float z) { return m_ortho ? m_size : z * (float)Math.Tan(m_fov * 0.5f * Mathf.Deg2Rad); }
		public Vector3 WorldToViewportPoint(Vector3 position) {
			Transform t = transform;
			Vector3 l = Quaternion.Inverse(t.rotation) * (position - t.position);
			float hh = HalfH(l.z), hw = hh * aspect;
			if (Math.Abs(hh) < 1e-12f) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(0.5f + 0.5f * l.x / hw, 0.5f + 0.5f * l.y / hh, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position) {
			Transform t = transform;
			float hh = HalfH(position.z), hw = hh * aspect;
			Vector3 l = new Vector3((position.x * 2 - 1) * hw, (position.y * 2 - 1) * hh, position.z);
			return t.position + t.rotation * l;
		}
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 v = ScreenToViewportPoint(position); v.z = near;
			Vector3 o = ViewportToWorldPoint(v);
			return new Ray(o, m_ortho ? transform.forward : o - transform.position);
		}
		internal override void CopyFrom(Component src) {
			base.CopyFrom(src); Camera c = (Camera)src;
			m_fov = c.m_fov; m_size = c.m_size; m_depth = c.m_depth; m_ortho = c.m_ortho; m_mask = c.m_mask; m_clear = c.m_clear; m_bg = c.m_bg;
		}
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit(); bool any = false;
			foreach (GameObject go in Engine.objects) {
				if (!go.LiveInScene || !go.m_active || ((1 << go.layer) & layerMask) == 0) continue;
				foreach (Component c in go.components) {
					RaycastHit h;
					if (c is Collider && !c.destroyed && ((Collider)c).Raycast(ray, out h, distance) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
				}
			}
			return any;
		}
	}

	public class Collider : Component {
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return Hit(ray, ref hitInfo, distance); }
		/// <summary>
		/// The base collider never reports a hit, so in this stub only BoxCollider answers
		/// raycasts; Unity tests every collider shape.
		/// </summary>
		internal virtual bool Hit(Ray ray, ref RaycastHit hit, float distance) { return false; }
	}

	// Box in local space (center, size), placed by the transform; slab test of the ray in local space.
	public class BoxCollider : Collider {
		Vector3 m_center, m_size = Vector3.one;
		public Vector3 center { get { return m_center; } set { m_center = value; } }
		public Vector3 size { get { return m_size; } set { m_size = value; } }
		internal override bool Hit(Ray ray, ref RaycastHit hit, float distance) {
			Matrix4x4 inv = transform.LocalToWorld.inverse;
			Vector3 o = inv.MultiplyPoint3x4(ray.origin), d = inv.MultiplyVector(ray.direction);
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float c = i == 0 ? m_center.x : i == 1 ? m_center.y : m_center.z, h = 0.5f * Math.Abs(i == 0 ? m_size.x : i == 1 ? m_size.y : m_size.z);
				if (Math.Abs(di) < 1e-12f) { if (oi < c - h || oi > c + h) return false; continue; }
				float t1 = (c - h - oi) / di, t2 = (c + h - oi) / di;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmin < 0 || tmin > distance) return false;
			hit.m_distance = tmin; hit.m_point = ray.origin + ray.direction * tmin; hit.m_collider = this;
			return true;
		}
		internal override void CopyFrom(Component src) { BoxCollider b = (BoxCollider)src; m_center = b.m_center; m_size = b.m_size; }
	}

	public sealed class AudioClip : Object {
		internal float length;
		public AudioClip(string name, float length) { m_name = name; this.length = length; }
	}

	public class AudioSource : Behaviour {
		AudioClip m_clip; bool m_loop, playing; double endTime;
		public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
		public bool loop { get { return m_loop; } set { m_loop = value; } }
		public bool isPlaying { get { return playing && m_clip != null && (m_loop || Time.s_real < endTime); } }
		static string Muted { get { return AudioListener.s_volume <= 0 ? " (muted)" : ""; } }
		public void Play() {
			if (m_clip == null) return;
			Engine.Print("sound: " + m_clip.name + Muted);
			playing = true; endTime = Time.s_real + m_clip.length;
		}
		public void Stop() { playing = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		/// <summary>
		/// The volume argument is ignored and nothing is played, only a line printed; Unity plays
		/// the clip at that volume from a temporary object placed at the position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
			if (clip == null) throw new NullReferenceException("Object reference not set to an instance of an object");
			Engine.Print("sound: " + clip.name + " at " + position + Muted);
		}
		internal override void CopyFrom(Component src) { base.CopyFrom(src); AudioSource a = (AudioSource)src; m_clip = a.m_clip; m_loop = a.m_loop; }
	}

	public sealed class AudioListener : Behaviour {
		internal static float s_volume = 1;
		public static float volume { get { return s_volume; } set { s_volume = value; } }
	}

	/// <summary>
	/// The URL is ignored, every request counts as finished at once with an error, and GetAudioClip
	/// gives null; Unity downloads the URL.
	/// </summary>
	public sealed class WWW {
		public WWW(string url) { }
		public bool isDone { get { return true; } }
		public string error { get { return "stand-in: no network"; } }
		public AudioClip GetAudioClip(bool threeD) { return null; }
	}
}
