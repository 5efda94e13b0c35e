// Stand-in for the Unity engine (not available here): objects with Unity's fake null, the scene,
// the frame loop with Awake, Start, Update, coroutines, Invoke, deferred Destroy, Instantiate and
// scene loading. The host (example/) builds each scene in code through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	public class Object {
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool (Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator == (Object a, Object b) {
			bool an = ReferenceEquals(a, null) || a.destroyed;
			bool bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public override string ToString () {
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy (Object obj, float t = 0f) {
			Engine.Destroy(obj, t);
		}

		public static void DestroyObject (Object obj, float t = 0f) {
			Engine.Destroy(obj, t);
		}

		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.kept = true;
		}

		public static T Instantiate<T> (T original) where T : Object {
			return (T)Engine.Instantiate(original);
		}

		public static Object FindObjectOfType (Type type) {
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType (Type type) {
			return Engine.objects.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}
	}

	public class ScriptableObject : Object {
		/// <summary>
		/// Unlike Unity's, this needs a public parameterless constructor and runs no Awake or
		/// OnEnable on the new object.
		/// </summary>
		public static T CreateInstance<T> () where T : ScriptableObject, new() {
			return new T();
		}
	}

	public sealed class GameObject : Object {
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool inScene;
		[NonSerialized] internal bool kept;
		[NonSerialized] internal bool active = true;
		public string tag = "Untagged";

		public GameObject () : this("New Game Object") {
		}

		public GameObject (string name) : this(name, true) {
		}

		internal GameObject (string name, bool register) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			if (register) {
				inScene = true;
				Engine.objects.Add(this);
			}
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			// Unlike Unity, no OnEnable or OnDisable is sent. Turning an object on only wakes
			// behaviours still lacking Awake, and does not even do that while a scene is being
			// built.
			active = value;
			if (value && !Engine.building) Engine.Wake();
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			// Unity runs Awake inside AddComponent on an active object; here, while a scene is
			// being built, Awake waits until Load ends.
			if (!Engine.building) Engine.Wake(new[] { this });
			return c;
		}

		public T GetComponent<T> () {
			return components.OfType<T>().FirstOrDefault(c => !((Object)(object)c).destroyed);
		}

		public Component GetComponent (Type type) {
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T[] GetComponents<T> () {
			return components.Where(c => !c.destroyed).OfType<T>().ToArray();
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false) {
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T> (GameObject go, List<T> list, bool includeInactive) {
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, list, includeInactive);
		}

		public void SendMessage (string methodName) {
			// Unlike Unity, which sends no message to inactive objects, this reaches behaviours
			// whatever the active state of their object.
			Engine.Send(this, methodName, null, false);
		}

		public void SendMessage (string methodName, object value) {
			Engine.Send(this, methodName, value, true);
		}

		public static GameObject Find (string name) {
			// Compares the whole name, so a path such as "Parent/Child" is not walked as Unity
			// walks it.
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			// Any tag string is accepted here; Unity throws for a tag that is not defined.
			return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T> () {
			return owner.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false) {
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field: setting it sends no OnEnable or OnDisable, unlike Unity's enabled
		/// property, which does.
		/// </summary>
		public bool enabled = true;
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal Coroutine waitFor;
		internal float until;
		internal int lastFrame;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine) {
			var co = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(co);
			Engine.Step(co);
			return co;
		}

		public Coroutine StartCoroutine (string methodName) {
			return StartCoroutine((IEnumerator)Engine.Call(this, methodName, null, false));
		}

		public Coroutine StartCoroutine (string methodName, object value) {
			return StartCoroutine((IEnumerator)Engine.Call(this, methodName, value, true));
		}

		public void Invoke (string methodName, float time) {
			Engine.invokes.Add(Tuple.Create(this, methodName, Time.time + time));
		}
	}

	/// <summary>The frame loop and the scene, driven by the host.</summary>
	public static class Engine {
		/// <summary>Scene builders by scene name, filled by the host.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		/// <summary>Every line that Debug printed, for the host and tests.</summary>
		public static readonly List<string> log = new List<string>();
		public static string sceneName;
		public static float step = 1f / 30f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		internal static List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static bool building;
		internal static string pendingLoad;

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		/// <summary>Registers a prefab or asset for Resources.Load and asset bundles.</summary>
		public static void Register (string path, Object asset) {
			assets[path] = asset;
		}

		/// <summary>Takes an object and its children out of the scene: a prefab.</summary>
		public static GameObject Prefab (GameObject go) {
			go.inScene = false;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
			return go;
		}

		/// <summary>Destroys every object, kept ones too, and forgets all that runs: a fresh start.</summary>
		public static void Reset () {
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			pendingLoad = null;
			sceneName = null;
			Time.time = 0; Time.frameCount = 0;
			Input.Set(Vector3.zero, false, false);
		}

		/// <summary>Destroys the scene but the kept objects and builds the named one.</summary>
		public static bool Load (string name) {
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.Log("no such scene: " + name);
				return false;
			}
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !go.kept) DestroyNow(go);
			}
			sceneName = name;
			building = true;
			try {
				build();
			} finally {
				building = false;
			}
			Wake();
			return true;
		}

		/// <summary>Runs one frame: Start, Update, Invoke, coroutines, then Destroy and scene loads.</summary>
		public static void Frame () {
			// Unlike Unity, no FixedUpdate, LateUpdate, OnEnable or OnDisable is ever called.
			Time.deltaTime = step;
			Time.time += step;
			Time.frameCount++;
			var list = Behaviours(objects.ToArray()).ToArray();
			foreach (MonoBehaviour b in list) {
				if (b.started || !b.awoken || !Live(b)) continue;
				b.started = true;
				object r = Run(b, "Start");
				if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
			}
			foreach (MonoBehaviour b in list) {
				if (b.started && Live(b)) Run(b, "Update");
			}
			foreach (var inv in invokes.ToArray()) {
				if (inv.Item3 > Time.time + 0.0001f) continue;
				invokes.Remove(inv);
				if (inv.Item1 && inv.Item1.gameObject.activeInHierarchy) Call(inv.Item1, inv.Item2, null, false);
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || co.lastFrame == Time.frameCount) continue;
				if (co.waitFor != null && !co.waitFor.done) continue;
				if (co.until > Time.time + 0.0001f) continue;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (var d in destroys.ToArray()) {
				if (d.Item2 > Time.time + 0.0001f) continue;
				destroys.Remove(d);
				DestroyNow(d.Item1);
			}
			if (pendingLoad != null) {
				string name = pendingLoad;
				pendingLoad = null;
				Load(name);
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours (GameObject[] list) {
			return list.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
		}

		static bool Live (MonoBehaviour b) {
			return !b.destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;
		}

		/// <summary>Calls Awake on every behaviour of an active scene object (of LIST, else all) that has not had it.</summary>
		internal static void Wake (IEnumerable<GameObject> list = null) {
			foreach (GameObject go in (list ?? objects).ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					var b = c as MonoBehaviour;
					if (b == null || b.awoken || b.destroyed || !go.activeInHierarchy || !go.inScene) continue;
					b.awoken = true;
					Run(b, "Awake");
				}
			}
		}

		internal static void Step (Coroutine co) {
			co.lastFrame = Time.frameCount;
			co.waitFor = null;
			co.until = 0;
			if (!co.owner || !co.owner.gameObject.activeInHierarchy) {
				co.done = true;
				return;
			}
			try {
				if (!co.routine.MoveNext()) {
					co.done = true;
					return;
				}
			} catch (Exception e) {
				co.done = true;
				Debug.LogException(e);
				return;
			}
			object y = co.routine.Current;
			if (y is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) co.waitFor = (Coroutine)y;
			else if (y is IEnumerator) co.waitFor = co.owner.StartCoroutine((IEnumerator)y);
		}

		static object Run (MonoBehaviour b, string method) {
			MethodInfo m = Method(b.GetType(), method, 0);
			if (m == null) return null;
			try {
				return m.Invoke(b, null);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return null;
		}

		static MethodInfo Method (Type type, string name, int args) {
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length == args) return m;
				}
			}
			return null;
		}

		/// <summary>Calls a method of any access by name, with the value where it takes one parameter.</summary>
		internal static object Call (object target, string name, object value, bool hasValue) {
			MethodInfo m = Method(target.GetType(), name, hasValue ? 1 : 0) ?? Method(target.GetType(), name, hasValue ? 0 : 1);
			if (m == null) throw new MissingMethodException(target.GetType().Name, name);
			object[] args = null;
			if (m.GetParameters().Length == 1) args = new object[] { Convert(value, m.GetParameters()[0].ParameterType) };
			try {
				return m.Invoke(m.IsStatic ? null : target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return null;
		}

		static object Convert (object value, Type type) {
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (type == typeof(int) && !(value is string)) return (int)Math.Round(System.Convert.ToDouble(value));
			return System.Convert.ChangeType(value, type);
		}

		internal static void Send (GameObject go, string name, object value, bool hasValue, bool requireReceiver = true) {
			bool found = false;
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				if (Method(c.GetType(), name, 0) == null && Method(c.GetType(), name, 1) == null) continue;
				found = true;
				Call(c, name, value, hasValue);
			}
			if (!found && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		internal static void Destroy (Object obj, float t) {
			if (obj) destroys.Add(Tuple.Create(obj, Time.time + t));
		}

		internal static void DestroyNow (Object obj) {
			if (!obj) return;
			var go = obj as GameObject;
			if (go == null) {
				var c = (Component)obj;
				// Destroying a Transform does nothing here, where Unity logs an error.
				if (c is Transform) return;
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			go.destroyed = true;
			objects.Remove(go);
			if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
		}

		static void DestroyComponent (Component c) {
			var b = c as MonoBehaviour;
			if (b != null && b.awoken) Run(b, "OnDestroy");
			c.destroyed = true;
		}

		internal static Object Instantiate (Object original) {
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only GameObject originals work: a Component fails this cast, whereas Unity clones
			// the component's GameObject and returns the matching component.
			var go = (GameObject)original;
			var map = new Dictionary<object, object>();
			var pairs = new List<Tuple<Component, Component>>();
			GameObject copy = Clone(go, map, pairs);
			foreach (var p in pairs) CopyFields(p.Item1, p.Item2, map);
			copy.name = go.name + "(Clone)";
			copy.transform.localPosition = go.transform.position;
			var added = new List<GameObject>();
			Register(copy, added);
			// Unity runs Awake on an active clone inside Instantiate; while a scene is being
			// built, it waits here until Load ends.
			if (!building) Wake(added);
			return copy;
		}

		static void Register (GameObject go, List<GameObject> added) {
			go.inScene = true;
			objects.Add(go);
			added.Add(go);
			foreach (Transform child in go.transform.children) Register(child.gameObject, added);
		}

		static GameObject Clone (GameObject src, Dictionary<object, object> map, List<Tuple<Component, Component>> pairs) {
			var go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.active = src.active;
			map[src] = go;
			map[src.transform] = go.transform;
			pairs.Add(Tuple.Create((Component)src.transform, (Component)go.transform));
			foreach (Component c in src.components) {
				// iTween components are left out of the copy, whereas Unity's Instantiate clones
				// every component.
				if (c is Transform || c.destroyed || c.GetType().Name == "iTween") continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
				pairs.Add(Tuple.Create(c, nc));
			}
			foreach (Transform child in src.transform.children) {
				GameObject cc = Clone(child.gameObject, map, pairs);
				cc.transform.parentTransform = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		static void CopyFields (object from, object to, Dictionary<object, object> map) {
			Assembly engine = typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized) continue;
					if (t.Assembly != engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap (object v, Dictionary<object, object> map) {
			object r;
			if (v is Object) return map.TryGetValue(v, out r) ? r : v;
			if (v is Array) {
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType) {
				var l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in (IList)v) l.Add(Remap(o, map));
				return l;
			}
			if (v is Events.UnityEvent) return ((Events.UnityEvent)v).Copy(map);
			return v;
		}
	}
}
