// Stand-in for the Unity engine (not available here): transforms, vectors and colours, time,
// input, 2D raycasts, logging, drawing and sound components that only keep their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Transform : Component {
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Vector3 position {
			// World position here is only the parent's position plus localPosition; Unity also
			// applies the parent's rotation and scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 lossyScale {
			get {
				Vector3 p = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
				return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public void SetParent (Transform p) {
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) {
				p.children.Add(this);
				if (!p.gameObject.inScene && gameObject.inScene) Engine.Prefab(gameObject);
			}
			position = world;
		}

		public Transform FindChild (string name) {
			return children.FirstOrDefault(c => c.name == name);
		}

		public void SetSiblingIndex (int index) {
			if (parentTransform == null) return;
			var list = parentTransform.children;
			list.Remove(this);
			list.Insert(Math.Min(index, list.Count), this);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0f) {
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp01(t);
			return a + (b - a) * t;
		}

		public override string ToString () { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x; this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1f) {
			this.r = r; this.g = g; this.b = b; this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public override string ToString () {
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Sin (float f) { return (float)Math.Sin(f); }
		public static float Clamp01 (float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
	}

	public static class Random {
		static System.Random random = new System.Random();

		/// <summary>Seeds the generator, so that a host or a test can replay the same game.</summary>
		public static void InitState (int seed) {
			random = new System.Random(seed);
		}

		public static int Range (int min, int max) {
			return max <= min ? min : random.Next(min, max);
		}

		public static float Range (float min, float max) {
			return min + random.Next(0, 16777217) / 16777216f * (max - min);
		}
	}

	public static class Time {
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
	}

	public static class Debug {
		public static void Log (object message) {
			Print(message == null ? "Null" : message.ToString());
		}

		public static void LogError (object message) {
			Print("Error: " + message);
		}

		public static void LogException (Exception e) {
			string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Print(e.GetType().Name + ": " + e.Message + " " + at);
		}

		static void Print (string line) {
			Engine.log.Add(line);
			Console.WriteLine(line);
		}
	}

	public static class Input {
		static bool down, up;
		public static Vector3 mousePosition { get; private set; }

		/// <summary>Set by the host each frame: the mouse position and button edges.</summary>
		public static void Set (Vector3 position, bool pressed, bool released) {
			mousePosition = position;
			down = pressed; up = released;
		}

		/// <summary>
		/// Only button 0 is ever reported; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && up; }
	}

	public class Camera : Behaviour {
		static Camera mainCamera;
		/// <summary>
		/// Unity returns the first enabled camera tagged MainCamera, or null; this stub makes one
		/// camera on first use.
		/// </summary>
		public static Camera main { get { return mainCamera ?? (mainCamera = new Camera()); } }

		public Vector3 ScreenToWorldPoint (Vector3 position) {
			// Screen points come back unchanged, while Unity maps them through the camera's
			// projection.
			return position;
		}
	}

	public class Collider2D : Behaviour {
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		/// <summary>
		/// The direction is ignored and only enabled circle colliders containing the origin count,
		/// nearest centre first; Unity casts a ray along the direction against every 2D collider.
		/// </summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction) {
			var hits = Engine.objects.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.GetComponents<CircleCollider2D>()).Where(c => c.enabled)
				.Select(c => new { c, d = Distance(c.transform.position, origin) })
				.Where(h => h.d <= h.c.radius * Math.Abs(h.c.transform.lossyScale.x))
				.OrderBy(h => h.d);
			var hit = hits.FirstOrDefault();
			return new RaycastHit2D { collider = hit == null ? null : hit.c };
		}

		static float Distance (Vector3 a, Vector2 b) {
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}
	}

	public static class Application {
		public static void LoadLevel (string name) {
			Engine.pendingLoad = name;
		}

		public static void OpenURL (string url) {
			Debug.Log("OpenURL: " + url);
		}
	}

	public class TextAsset : Object {
		public string text;

		public override string ToString () {
			return text;
		}
	}

	public static class Resources {
		public static Object Load (string path) {
			Object asset;
			if (Engine.assets.TryGetValue(path, out asset)) return asset;
			string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
			string file = System.IO.Directory.Exists(dir) ? System.IO.Directory.GetFiles(dir)
				.FirstOrDefault(f => System.IO.Path.GetFileNameWithoutExtension(f) == System.IO.Path.GetFileName(path)) : null;
			if (file == null) return null;
			return new TextAsset { name = System.IO.Path.GetFileName(path), text = System.IO.File.ReadAllText(file) };
		}
	}

	public static class Profiler {
		public static uint GetMonoUsedSize () { return (uint)GC.GetTotalMemory(false); }
		public static uint GetMonoHeapSize () { return (uint)Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false)); }
		public static uint GetTotalAllocatedMemory () { return (uint)Math.Min(Environment.WorkingSet, uint.MaxValue); }
		public static uint GetTotalReservedMemory () {
			long reserved = System.Diagnostics.Process.GetCurrentProcess().PrivateMemorySize64;
			return (uint)Math.Min(Math.Max(reserved, Environment.WorkingSet), uint.MaxValue);
		}
	}

	public class Sprite : Object {
	}

	public class Material : Object {
		public Shader shader = new Shader();
	}

	public class Shader : Object {
		public static Shader Find (string name) {
			// Any name gives a new shader; Unity returns null for a shader it cannot find.
			return new Shader { name = name };
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class GUIText : Behaviour {
		public string text = "";
	}

	public class Canvas : Behaviour {
	}

	public class Animator : Behaviour {
		/// <summary>The state that Play asked for last.</summary>
		public string state;

		public void Play (string stateName) {
			state = stateName;
		}
	}

	public class ParticleSystem : Component {
		public float duration = 1f;
	}

	public class AudioClip : Object {
		public float length = 1f;
	}

	public class AudioListener : Behaviour {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float startedAt = -1f;

		public bool isPlaying {
			get { return clip != null && startedAt >= 0 && (loop || Time.time - startedAt < clip.length); }
		}

		public void Play () {
			startedAt = Time.time;
		}

		public void Stop () {
			startedAt = -1f;
		}

		/// <summary>
		/// Plays nothing and leaves isPlaying unchanged, unlike Unity, which plays the clip once.
		/// </summary>
		public void PlayOneShot (AudioClip oneShot) {
		}
	}
}
