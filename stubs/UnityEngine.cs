// Stand-in for the game engine (namespace UnityEngine): objects and their hierarchy, components and
// the script lifecycle, coroutines, Invoke, SendMessage, virtual time, scene loading from plain scene
// files, Resources, Input, Screen, Camera, plain box physics (class Physics: rigidbodies fall, move and
// stand on colliders; overlapping colliders get OnTriggerEnter or OnCollisionEnter), and renderers,
// animation and particle components as plain data (no renderer). The value types, Debug, Random, Mathf,
// PlayerPrefs (one plain file) and the Java bridge (no Java VM: calls are logged) are at the end of this
// file. EngineLoop is the driver side that the host (examples/Host) and the tests use.
//
// What the game's code relies on, as the engine does it:
// - Application.LoadLevel and Object.Destroy take effect at the end of the frame; loading a scene
//   destroys every object of the old one (OnDisable, OnDestroy) except those kept by DontDestroyOnLoad;
//   a destroyed object compares equal to null.
// - Time is virtual: each EngineLoop.Frame() advances EngineLoop.FrameTime seconds of unscaled time
//   (Time.realtimeSinceStartup) and FrameTime * Time.timeScale of game time (Time.time). WaitForSeconds
//   and Invoke run on game time, so with timeScale 0 they never end; `yield return null` and
//   `WaitForSeconds(0)` resume next frame; `yield return` of an AsyncOperation waits for it to finish.
// - A frame: Start for scripts not started yet, FixedUpdate and a physics step once per
//   Time.fixedDeltaTime of game time (none while it or timeScale is 0), Update, coroutines, Invoke,
//   LateUpdate, then the end of the frame: pending Destroy, then the pending scene load.
// - Awake runs when a script is added to an active object (or when its object first becomes active),
//   OnEnable/OnDisable with SetActive and enabled, Start before the script's first Update; the coroutines
//   of an object that goes inactive or is destroyed stop. Lifecycle methods are found by name, private
//   ones too; an exception in a script is logged and the frame goes on.
// - LoadLevelAsync: its progress stops at 0.9 and isDone stays false while allowSceneActivation is false;
//   once it is true the load finishes at the end of that frame and the scene changes.
// - SendMessage calls the method on every script of an active object, with or without the argument;
//   with DontRequireReceiver it says nothing when none has it.
// - Application.platform is a desktop platform (never Android or iPhone).
// - Scripts loaded from a scene or prefab file, or added by rule 3, get what deserialising gives a
//   script: public arrays and lists empty, public strings "".
// Scene files and placeholders (rules 1-4):
// 1. Application.LoadLevel(name) builds the scene from EngineLoop.ScenesFolder/<name>.txt, one object a
//    line: `[!]PATH [TAG] @x,y,z: Script(field=value, ...), Other` (`!` = starts inactive; `@x,y,z` = local
//    position; `field` may also be a settable property such as `enabled`; values are numbers, true/false,
//    enum member names, vectors (x,y,z) or "text"; "text" given to a list adds one element made from
//    it, as an inspector callback "Object.Method" in a tween's onFinished). A script name that does not resolve is logged as
//    missing. Resources.Load(path) reads a prefab file EngineLoop.ResourcesFolder/<path>.txt in the same
//    form, its root written `.`; a missing prefab whose folder holds a `_default.txt` takes the shape of
//    that file (named after the path), as a track piece of that folder does.
// 2. GameObject.Find, Transform.Find/FindChild and Resources.Load of something missing give a blank
//    placeholder, made once and named after the path (GameObject.Find still gives null for an object
//    that is there but inactive, as the engine does).
// 3. GetComponent on an object that lacks the component adds one (its Awake runs); the legacy
//    shortcuts (renderer, collider, rigidbody, animation) go through GetComponent.
//    GetComponentsInChildren/GetComponentInParent return only what is there.
// 4. A script loaded from a scene or prefab file, or added by rule 3, gets a blank placeholder child,
//    named after the field, for each public GameObject/Transform/component field left null; a child of
//    that name that the file holds is taken instead (the file wires the field).
// Animation clips and particle effects are not in the project: each one is a blank placeholder that
// plays for one second.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class Object
	{
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			var list = new List<T>();
			foreach (GameObject go in Engine.objects.Where(o => o.transform.parent == null).ToList()) Engine.Collect(go, list);
			return list.ToArray();
		}
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		// Takes effect at the end of the frame in which t seconds of game time have gone by.
		public static void Destroy(Object obj, float t) { if ((object)obj != null) Engine.toDestroy.Add(new KeyValuePair<Object, double>(obj, Engine.time + t)); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool asset, keep;
		bool active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, null, false) { }
		internal GameObject(string name, Transform parent, bool asset)
		{
			this.name = name;
			this.asset = asset;
			transform = new Transform();
			transform.go = this;
			comps.Add(transform);
			if (parent != null) transform.Attach(parent);
			if (!asset) Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal void SetActiveRaw(bool v) { active = v; }

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			bool was = activeInHierarchy;
			active = value;
			if (asset || was == activeInHierarchy) return;
			if (value) Engine.Activate(this); else Engine.Deactivate(this);
		}

		public static GameObject Find(string name) { return Engine.Find(name); }
		public static GameObject FindWithTag(string t)
		{
			return Engine.objects.FirstOrDefault(o => o.tag == t && !o.destroyed && o.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component
		{
			Component c = AddRaw(typeof(T));
			Engine.Wake(c, null);
			return (T)c;
		}
		internal Component AddRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (!asset && c is MonoBehaviour) Engine.scripts.Add((MonoBehaviour)c);
			return c;
		}

		// Rule 3: a component the object lacks is added, as the scene or prefab would have held it.
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			Component c = comps.FirstOrDefault(x => type.IsInstanceOfType(x) && !x.destroyed);
			if (c != null || destroyed || type.IsAbstract || type.IsInterface || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return c;
			c = AddRaw(type);
			List<GameObject> made = Engine.FillDefaults(c);
			Engine.Wake(c, made);
			return c;
		}
		public Component GetComponent(string type) { Type t = Engine.ScriptType(type); return t == null ? null : GetComponent(t); }

		public T[] GetComponents<T>() where T : Component { return comps.OfType<T>().Where(c => !c.destroyed).ToArray(); }
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var list = new List<T>();
			Engine.Collect(this, list);
			return list.ToArray();
		}
		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T c = t.gameObject.comps.OfType<T>().FirstOrDefault(x => !x.destroyed);
				if (c != null) return c;
			}
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (destroyed || !activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = Engine.Method(b.GetType(), methodName, true);
				if (m == null || b.destroyed) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new object[] { Engine.Convert(value, ps[0].ParameterType) };
				Engine.Call(b, m, args);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } }
		public bool CompareTag(string t) { return go.tag == t; }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() where T : Component { return go.GetComponentInParent<T>(); }

		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Animation animation { get { return go.animation; } }

		// Called when the component's object becomes active (for the plain-data components).
		internal virtual void OnActivated() { }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b == null || !b.awakeDone || destroyed || go.asset || !go.activeInHierarchy) return;
				Engine.Call(b, value ? "OnEnable" : "OnDisable");
			}
		}
		internal void SetEnabledRaw(bool v) { on = v; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awakeDone, startDone;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Engine.time + time });
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		object wait;
		int frame;
		double resumeAt;

		internal void Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Engine.LogException(e); more = false; }
			if (!more) { done = true; return; }
			wait = routine.Current;
			frame = Engine.frame;
			if (wait is WaitForSeconds) resumeAt = Engine.time + ((WaitForSeconds)wait).seconds;
		}

		internal bool Ready
		{
			get
			{
				if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
				return Engine.frame > frame && (!(wait is WaitForSeconds) || Engine.time >= resumeAt);
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class AsyncOperation
	{
		internal string scene;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class Transform : Component, IEnumerable
	{
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp = new Vector3(0, 0, 0), ls = new Vector3(1, 1, 1);
		float[] lr = Rot.Identity;

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position, s = LossyScale;
				float[] r = WorldRot;
				bool was = go.activeInHierarchy;
				Attach(value);
				position = p;
				lr = parentT == null ? r : Rot.Mul(Rot.T(parentT.WorldRot), r);
				Vector3 ps = parentT == null ? new Vector3(1, 1, 1) : parentT.LossyScale;
				ls = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				if (go.asset || was == go.activeInHierarchy) return;
				if (was) Engine.Deactivate(go); else Engine.Activate(go);
			}
		}
		internal void Attach(Transform p)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}
		internal Transform root { get { return parentT == null ? this : parentT.root; } }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.parentT) if (t == p) return true;
			return false;
		}
		// Rule 2: a missing child is made, named after the path.
		public Transform FindChild(string path) { return Find(path); }
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
				t = t.children.FirstOrDefault(c => c.name == part) ?? new GameObject(part, t, go.asset).transform;
			return t;
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 position
		{
			get { return parentT == null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Vector3 localEulerAngles { get { return Rot.ToEuler(lr); } set { lr = Rot.Euler(value.x, value.y, value.z); } }
		public Vector3 eulerAngles
		{
			set
			{
				float[] r = Rot.Euler(value.x, value.y, value.z);
				lr = parentT == null ? r : Rot.Mul(Rot.T(parentT.WorldRot), r);
			}
		}
		public void Rotate(float xAngle, float yAngle, float zAngle) { lr = Rot.Mul(lr, Rot.Euler(xAngle, yAngle, zAngle)); }

		internal float[] WorldRot { get { return parentT == null ? lr : Rot.Mul(parentT.WorldRot, lr); } }
		internal Vector3 LossyScale
		{
			get
			{
				if (parentT == null) return ls;
				Vector3 p = parentT.LossyScale;
				return new Vector3(p.x * ls.x, p.y * ls.y, p.z * ls.z);
			}
		}
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = Rot.Apply(lr, new Vector3(p.x * ls.x, p.y * ls.y, p.z * ls.z));
			v = new Vector3(v.x + lp.x, v.y + lp.y, v.z + lp.z);
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parentT == null ? p : parentT.InverseTransformPoint(p);
			Vector3 v = Rot.Apply(Rot.T(lr), new Vector3(q.x - lp.x, q.y - lp.y, q.z - lp.z));
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		internal void CopyLocal(Transform from) { lp = from.lp; ls = from.ls; lr = from.lr; }
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
	}

	// 3x3 rotation matrices (row-major) in the engine's Euler order: Z, then X, then Y, in degrees.
	static class Rot
	{
		internal static readonly float[] Identity = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
		const double D = Math.PI / 180;

		internal static float[] Euler(float x, float y, float z)
		{
			double cx = Math.Cos(x * D), sx = Math.Sin(x * D), cy = Math.Cos(y * D), sy = Math.Sin(y * D), cz = Math.Cos(z * D), sz = Math.Sin(z * D);
			return new[] {
				(float)(cy * cz + sy * sx * sz), (float)(-cy * sz + sy * sx * cz), (float)(sy * cx),
				(float)(cx * sz), (float)(cx * cz), (float)(-sx),
				(float)(-sy * cz + cy * sx * sz), (float)(sy * sz + cy * sx * cz), (float)(cy * cx) };
		}
		internal static Vector3 ToEuler(float[] m)
		{
			double x = Math.Asin(Math.Max(-1, Math.Min(1, -m[5]))), y, z;
			if (Math.Abs(Math.Cos(x)) > 1e-6) { y = Math.Atan2(m[2], m[8]); z = Math.Atan2(m[3], m[4]); }
			else { y = Math.Atan2(-m[6], m[0]); z = 0; }
			return new Vector3(Deg(x), Deg(y), Deg(z));
		}
		static float Deg(double r)
		{
			double d = Math.Round(r / D, 4) % 360;
			return (float)(d < 0 ? d + 360 : d);
		}
		internal static float[] Mul(float[] a, float[] b)
		{
			var m = new float[9];
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
					m[i * 3 + j] = a[i * 3] * b[j] + a[i * 3 + 1] * b[3 + j] + a[i * 3 + 2] * b[6 + j];
			return m;
		}
		internal static float[] T(float[] a) { return new[] { a[0], a[3], a[6], a[1], a[4], a[7], a[2], a[5], a[8] }; }
		internal static Vector3 Apply(float[] m, Vector3 v)
		{
			return new Vector3(m[0] * v.x + m[1] * v.y + m[2] * v.z, m[3] * v.x + m[4] * v.y + m[5] * v.z, m[6] * v.x + m[7] * v.y + m[8] * v.z);
		}
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void LoadLevel(string name) { Engine.pendingLoad = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { scene = name };
			Engine.asyncLoads.Add(op);
			return op;
		}
		public static void Quit() { Engine.quit = true; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		// Rule 1 (a prefab file where there is one) and rule 2 (a blank placeholder, made once).
		public static Object Load(string path, Type systemTypeInstance)
		{
			bool prefab = systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject);
			string key = (prefab ? "" : systemTypeInstance.FullName + ":") + path;
			Object o;
			if (loaded.TryGetValue(key, out o)) return o;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			string file = Path.Combine(EngineLoop.ResourcesFolder, path + ".txt");
			if (!prefab) o = (Object)Activator.CreateInstance(systemTypeInstance, true);
			else if (File.Exists(file) || File.Exists(file = Path.Combine(Path.GetDirectoryName(file), "_default.txt")))
				o = Engine.Build(File.ReadAllLines(file), new GameObject(name, null, true), file);
			else o = new GameObject(name, null, true);
			o.name = name;
			return loaded[key] = o;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { progress = 1, isDone = true }; }
		internal static void Clear() { loaded.Clear(); }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		// Driver side: holds the key down for the next frame.
		public static void Hold(KeyCode key) { held.Add(key); }
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		internal static void NextFrame() { down.Clear(); down.UnionWith(held); held.Clear(); }
		internal static void Clear() { held.Clear(); down.Clear(); }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default" };
		// Layer 0 is the default layer that objects start on; others are given out as they are first named.
		public static int NameToLayer(string layerName)
		{
			int i = names.IndexOf(layerName);
			if (i >= 0) return i;
			names.Add(layerName);
			return names.Count - 1;
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	// A perspective camera (or an orthographic one); the screen is Screen.width x Screen.height.
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		// An orthographic camera (the UI kit's) sees orthographicSize units above and below its centre.
		public bool orthographic;
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				return Engine.objects.Where(o => o.tag == "MainCamera" && !o.destroyed && o.activeInHierarchy)
					.Select(o => o.comps.OfType<Camera>().FirstOrDefault(c => c.enabled)).FirstOrDefault(c => c != null);
			}
		}

		float HalfHeight(float z) { return z * (float)Math.Tan(fieldOfView * Math.PI / 360); }
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.position, v = Rot.Apply(Rot.T(transform.WorldRot), new Vector3(position.x - c.x, position.y - c.y, position.z - c.z));
			float h = orthographic ? orthographicSize : HalfHeight(v.z), w = h * Screen.width / Screen.height;
			return new Vector3(h == 0 ? 0.5f : 0.5f + v.x / (2 * w), h == 0 ? 0.5f : 0.5f + v.y / (2 * h), v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z), w = h * Screen.width / Screen.height;
			Vector3 v = Rot.Apply(transform.WorldRot, new Vector3((position.x - 0.5f) * 2 * w, (position.y - 0.5f) * 2 * h, position.z)), c = transform.position;
			return new Vector3(c.x + v.x, c.y + v.y, c.z + v.z);
		}
	}

	// A collider without a size of its own (a plain Collider, as rule 3 adds one) counts as a unit box
	// around its object. A disabled collider, or one on an inactive object, has empty bounds.
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Bounds bounds { get { return enabled && gameObject.activeInHierarchy ? Box : new Bounds(new Vector3(0, 0, 0), new Vector3(0, 0, 0)); } }
		internal virtual Bounds Box { get { return new Bounds(transform.position, transform.LossyScale); } }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = new Vector3(0, 0, 0);
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Bounds Box
		{
			get
			{
				Vector3 s = transform.LossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}
	}

	public class Collision
	{
		public Collider collider;
	}

	[Flags]
	public enum RigidbodyConstraints { FreezePositionX = 1, FreezePositionY = 2 }

	public sealed class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
	}

	// Plain box physics, one step per FixedUpdate: a non-kinematic Rigidbody falls by gravity while
	// useGravity, moves by its velocity (not along a frozen axis) and stands on the top of a solid
	// (non-trigger) collider that it comes down onto; colliders are axis-aligned boxes (Collider.Box, read
	// without the enabled and active check of Collider.bounds, since only those colliders take part).
	// Once the step is done, each pair of a body's collider and another collider that have begun to
	// overlap or touch gets OnTriggerEnter (with the other collider) on the scripts of both when either
	// is a trigger, else OnCollisionEnter (a Collision). Disabled colliders and inactive objects take no
	// part. Nothing pushes a body sideways: it passes into what stands in its way and gets the contact.
	static class Physics
	{
		const float gravity = 9.81f, skin = 0.05f;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static bool Overlap(Bounds a, Bounds b, float slack)
		{
			return Math.Abs(a.center.x - b.center.x) <= (a.size.x + b.size.x) / 2 + slack
				&& Math.Abs(a.center.y - b.center.y) <= (a.size.y + b.size.y) / 2 + slack
				&& Math.Abs(a.center.z - b.center.z) <= (a.size.z + b.size.z) / 2 + slack;
		}

		internal static void Step(float dt)
		{
			List<GameObject> live = Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList();
			List<Collider> all = live.SelectMany(o => o.comps.OfType<Collider>()).Where(c => c.enabled).ToList();
			List<Rigidbody> bodies = live.SelectMany(o => o.comps.OfType<Rigidbody>()).Where(r => !r.isKinematic).ToList();
			foreach (Rigidbody rb in bodies)
			{
				Vector3 v = rb.velocity;
				if (rb.useGravity) v.y -= gravity * dt;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
				Vector3 move = v * dt;
				Collider own = all.FirstOrDefault(c => c.gameObject == rb.gameObject && !c.isTrigger);
				if (own != null && move.y <= 0)
				{
					Bounds b = own.Box;
					float bottom = b.center.y - b.size.y / 2;
					b.center = b.center + new Vector3(move.x, 0, move.z);
					foreach (Collider c in all.Where(c => !c.isTrigger && c.gameObject != rb.gameObject))
					{
						Bounds g = c.Box;
						float top = g.center.y + g.size.y / 2;
						if (top <= bottom + skin && top >= bottom + move.y - skin && Overlap(b, new Bounds(new Vector3(g.center.x, b.center.y, g.center.z), g.size), -1e-4f))
						{
							move.y = top - bottom;
							v.y = 0;
							bottom = top;
						}
					}
				}
				rb.velocity = v;
				rb.transform.position = rb.transform.position + move;
			}
			var now = new HashSet<(Collider, Collider)>();
			var begun = new List<(Collider, Collider)>();
			foreach (Rigidbody rb in bodies)
				foreach (Collider a in all.Where(c => c.gameObject == rb.gameObject))
				{
					Bounds ab = a.Box;
					foreach (Collider b in all.Where(c => c.gameObject != rb.gameObject && !now.Contains((c, a))))
					{
						if (!Overlap(ab, b.Box, 1e-4f)) continue;
						now.Add((a, b));
						if (!touching.Contains((a, b)) && !touching.Contains((b, a))) begun.Add((a, b));
					}
				}
			touching = now;
			foreach ((Collider a, Collider b) in begun)
			{
				bool trigger = a.isTrigger || b.isTrigger;
				a.gameObject.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)b : new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)a : new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
			}
		}

		internal static void Clear() { touching.Clear(); }
	}

	// No renderer: bounds are a point at the object, and the material is a blank one made when asked for.
	public class Renderer : Component
	{
		Material shared, own;
		public bool enabled = true;
		public Bounds bounds { get { return new Bounds(transform.position, new Vector3(0, 0, 0)); } }
		public Material sharedMaterial { get { return shared ?? (shared = new Material()); } }
		// Like the engine: the first read makes this renderer's own copy of the shared material.
		public Material material
		{
			get
			{
				if (own == null) shared = own = new Material(sharedMaterial);
				return own;
			}
		}
	}

	public sealed class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", new Color { a = 1 } } };
		public int renderQueue;
		public Texture2D mainTexture;
		public Vector2 mainTextureOffset;
		public Material() { }
		public Material(Material source)
		{
			colors = new Dictionary<string, Color>(source.colors);
			renderQueue = source.renderQueue;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
		}
		public bool HasProperty(string propertyName) { return colors.ContainsKey(propertyName); }
		public Color GetColor(string propertyName) { return colors[propertyName]; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public sealed class Texture2D : Object { }

	// A blank placeholder effect: it plays for one second of game time each time its object becomes active.
	public sealed class ParticleSystem : Component
	{
		double startedAt;
		internal override void OnActivated() { startedAt = Engine.time; }
		public bool IsAlive() { return go.activeInHierarchy && Engine.time - startedAt < 1; }
	}

	public sealed class AnimationClip : Object { }

	public enum WrapMode { Once, Loop }

	public sealed class AnimationState
	{
		internal double startedAt;
		internal bool playing;
		public string name { get; internal set; }
		public float speed = 1f;
		public WrapMode wrapMode = WrapMode.Once;
		internal bool IsPlaying { get { return playing && (wrapMode == WrapMode.Loop || (Engine.time - startedAt) * speed < 1); } }
	}

	// Plain data: playing a clip (a blank one-second placeholder) marks its state playing from now.
	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public void Play(string animation)
		{
			foreach (AnimationState s in states.Values) s.playing = false;
			AnimationState st = this[animation];
			st.playing = true;
			st.startedAt = Engine.time;
		}
		public void CrossFade(string animation) { Play(animation); }
		public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.IsPlaying; }
	}

	// The driver side: the host and the tests run frames through it.
	public static class EngineLoop
	{
		public static float FrameTime = 1f / 30f;
		public static string ScenesFolder = Path.Combine(Engine.GameDir(), "Scenes");
		public static string ResourcesFolder = Path.Combine(Engine.GameDir(), "Resources");
		public static string SceneName { get { return Engine.scene; } }
		public static bool QuitRequested { get { return Engine.quit; } }

		public static void Frame() { Engine.Frame(); }
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4); n > 0 && !Engine.quit; n--) Engine.Frame();
		}
		public static void Reset() { Engine.Reset(); }

		// An active object by its path from the top, or by the end of its path ("Main Panel/Button"),
		// without making a placeholder as GameObject.Find would; null when there is none.
		public static GameObject Lookup(string path)
		{
			path = path.TrimStart('/');
			Transform[] all = Object.FindObjectsOfType<Transform>();
			Transform t = all.FirstOrDefault(x => PathOf(x) == path) ?? all.FirstOrDefault(x => PathOf(x).EndsWith("/" + path));
			return t == null ? null : t.gameObject;
		}

		static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
	}

	static class Engine
	{
		internal class Invocation { internal MonoBehaviour owner; internal string method; internal double at; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, double>> toDestroy = new List<KeyValuePair<Object, double>>();
		internal static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
		internal static string pendingLoad, scene = "";
		internal static bool quit;
		internal static int frame;
		internal static double time, realtime, fixedTime;

		internal static string GameDir()
		{
			Assembly game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Game");
			try { game = game ?? Assembly.Load("Game"); } catch (IOException) { }
			return Path.GetDirectoryName(game != null ? game.Location : AppContext.BaseDirectory + "/");
		}

		internal static void Frame()
		{
			frame++;
			realtime += EngineLoop.FrameTime;
			Time.unscaledDeltaTime = EngineLoop.FrameTime;
			Time.deltaTime = EngineLoop.FrameTime * Time.timeScale;
			time += Time.deltaTime;
			Input.NextFrame();
			for (List<MonoBehaviour> todo; (todo = scripts.Where(b => !b.startDone && Ready(b)).ToList()).Count > 0; )
				foreach (MonoBehaviour b in todo)
				{
					if (b.startDone || !Ready(b)) continue;
					b.startDone = true;
					IEnumerator r = Call(b, "Start") as IEnumerator;
					if (r != null) b.StartCoroutine(r);
				}
			if (Time.fixedDeltaTime > 0 && Time.timeScale > 0)
			{
				float dt = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				// A pause from within a step (timeScale and fixedDeltaTime set to 0) ends the steps.
				for (fixedTime += dt; Time.fixedDeltaTime > 0 && Time.timeScale > 0 && fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
				{
					Each("FixedUpdate");
					Physics.Step(Time.fixedDeltaTime);
				}
				Time.deltaTime = dt;
			}
			Each("Update");
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (c.Ready) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Invocation i in invokes.Where(i => time >= i.at).ToList())
			{
				invokes.Remove(i);
				if (!i.owner.destroyed) Call(i.owner, i.method);
			}
			Each("LateUpdate");
			for (KeyValuePair<Object, double> due; (due = toDestroy.FirstOrDefault(d => time >= d.Value)).Key is object; )
			{
				toDestroy.Remove(due);
				DestroyNow(due.Key);
			}
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadScene(name);
			}
			foreach (AsyncOperation op in asyncLoads.ToList())
			{
				op.progress = 0.9f;
				if (!op.allowSceneActivation) continue;
				asyncLoads.Remove(op);
				LoadScene(op.scene);
				op.progress = 1;
				op.isDone = true;
			}
		}

		static bool Ready(MonoBehaviour b) { return !b.destroyed && b.awakeDone && b.enabled && b.gameObject.activeInHierarchy; }
		static void Each(string method)
		{
			foreach (MonoBehaviour b in scripts.ToList())
				if (b.startDone && Ready(b)) Call(b, method);
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
			objects.Clear(); scripts.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); asyncLoads.Clear();
			Resources.Clear();
			Input.Clear();
			Physics.Clear();
			pendingLoad = null;
			scene = "";
			quit = false;
			frame = 0;
			time = realtime = fixedTime = 0;
			Time.deltaTime = Time.unscaledDeltaTime = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
		}

		// Rule 1: the scene is built from its scene file.
		static void LoadScene(string name)
		{
			string file = Path.Combine(EngineLoop.ScenesFolder, name + ".txt");
			if (!File.Exists(file))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) DestroyNow(go);
			scene = name;
			GameObject holder = new GameObject(name, null, true);
			Build(File.ReadAllLines(file), holder, file);
			// Every object of the scene is there before the first Awake runs.
			List<Transform> roots = holder.transform.children.ToList();
			foreach (Transform t in roots)
			{
				SetAsset(t.gameObject, false);
				t.Attach(null);
			}
			foreach (Transform t in roots.Where(t => t.gameObject.activeSelf)) Activate(t.gameObject);
		}

		static void SetAsset(GameObject go, bool asset)
		{
			go.asset = asset;
			if (!asset)
			{
				objects.Add(go);
				scripts.AddRange(go.comps.OfType<MonoBehaviour>());
			}
			foreach (Transform t in go.transform.children) SetAsset(t.gameObject, asset);
		}

		static readonly Regex lineForm = new Regex(@"^(!?)\s*(.*?)\s*(?:\[(.*)\])?\s*(?:@([^:]*?))?\s*(?::\s*(.*))?$");
		static readonly Regex scriptForm = new Regex(@"\s*([\w.]+)\s*(?:\((.*)\))?\s*$");

		// Builds the objects of a scene or prefab file under `root` (an asset object, which stands for
		// the prefab's root `.`, or holds the scene's roots).
		internal static GameObject Build(string[] lines, GameObject root, string source)
		{
			var loaded = new List<Component>();
			foreach (string raw in lines)
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Match m = lineForm.Match(line);
				GameObject go = m.Groups[2].Value == "." ? root : root.transform.Find(m.Groups[2].Value.TrimStart('/')).gameObject;
				if (m.Groups[1].Value == "!") go.SetActiveRaw(false);
				if (m.Groups[3].Success) go.tag = m.Groups[3].Value.Trim();
				if (m.Groups[4].Success)
				{
					float[] v = m.Groups[4].Value.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
					go.transform.localPosition = new Vector3(v[0], v[1], v[2]);
				}
				if (!m.Groups[5].Success) continue;
				foreach (string part in Split(m.Groups[5].Value, ','))
				{
					Match s = scriptForm.Match(part);
					Type type = s.Success ? ScriptType(s.Groups[1].Value) : null;
					if (type == null)
					{
						Debug.LogWarning("The referenced script (" + part.Trim() + ") on this Behaviour (Game Object '" + go.name + "' in " + Path.GetFileName(source) + ") is missing!");
						continue;
					}
					Component c = go.AddRaw(type);
					loaded.Add(c);
					if (s.Groups[2].Value.Trim().Length > 0)
						foreach (string f in Split(s.Groups[2].Value, ','))
							SetField(c, f, source);
				}
			}
			foreach (Component c in loaded) FillDefaults(c);
			return root;
		}

		// Splits at `sep` outside double quotes and brackets.
		static IEnumerable<string> Split(string text, char sep)
		{
			int depth = 0, start = 0;
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char ch = text[i];
				if (ch == '"') quoted = !quoted;
				else if (!quoted && ch == '(') depth++;
				else if (!quoted && ch == ')') depth--;
				else if (!quoted && depth == 0 && ch == sep) { yield return text.Substring(start, i - start); start = i + 1; }
			}
			yield return text.Substring(start);
		}

		static void SetField(Component c, string assignment, string source)
		{
			int eq = assignment.IndexOf('=');
			string name = assignment.Substring(0, Math.Max(eq, 0)).Trim(), text = assignment.Substring(eq + 1).Trim();
			FieldInfo f = eq < 0 ? null : c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
			PropertyInfo p = f != null || eq < 0 ? null : c.GetType().GetProperty(name);
			if (f == null && (p == null || !p.CanWrite))
			{
				Debug.LogWarning("No field '" + assignment.Trim() + "' on " + c.GetType().Name + " in " + Path.GetFileName(source));
				return;
			}
			Type t = f != null ? f.FieldType : p.PropertyType;
			object value;
			if (text.StartsWith("\"") && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				((IList)f.GetValue(c)).Add(Activator.CreateInstance(t.GetGenericArguments()[0], text.Substring(1, text.Length - 2)));
				return;
			}
			if (text.StartsWith("\"")) value = text.Substring(1, text.Length - 2);
			else if (t.IsEnum) value = Enum.Parse(t, text);
			else if (t == typeof(Vector3))
			{
				float[] v = text.Trim('(', ')').Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
				value = new Vector3(v[0], v[1], v[2]);
			}
			else value = System.Convert.ChangeType(text, t, System.Globalization.CultureInfo.InvariantCulture);
			if (f != null) f.SetValue(c, value); else p.SetValue(c, value);
		}

		// What deserialising gives a script, and rule 4. Returns the placeholder children made.
		internal static List<GameObject> FillDefaults(Component c)
		{
			var made = new List<GameObject>();
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.DeclaringType.Assembly == typeof(Object).Assembly && f.DeclaringType.Namespace == "UnityEngine" || f.GetValue(c) != null) continue;
				object value = null;
				if (t == typeof(string)) value = "";
				else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
				else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour))
				{
					Transform held = c.transform.children.FirstOrDefault(x => x.name == f.Name);
					GameObject child = held != null ? held.gameObject : new GameObject(f.Name, c.transform, c.gameObject.asset);
					if (held == null) made.Add(child);
					value = t == typeof(GameObject) ? child : t == typeof(Transform) ? child.transform : (object)(child.comps.FirstOrDefault(t.IsInstanceOfType) ?? child.AddRaw(t));
				}
				if (value != null) f.SetValue(c, value);
			}
			return made;
		}

		// The lifecycle of a component just added at run time (placeholder children made for it after).
		internal static void Wake(Component c, List<GameObject> made)
		{
			GameObject go = c.gameObject;
			if (go.asset || !go.activeInHierarchy) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				b.awakeDone = true;
				Call(b, "Awake");
				if (b.enabled && !b.destroyed && go.activeInHierarchy) Call(b, "OnEnable");
			}
			else c.OnActivated();
			if (made != null) foreach (GameObject child in made) if (child.activeInHierarchy) Activate(child);
		}

		// Awake (the first time) and OnEnable for the scripts of an object that became active, and its
		// active children.
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.comps.ToList())
			{
				if (go.destroyed || !go.activeInHierarchy) return;
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) { c.OnActivated(); continue; }
				if (b.destroyed) continue;
				if (!b.awakeDone) { b.awakeDone = true; Call(b, "Awake"); }
				if (b.enabled && !b.destroyed && go.activeInHierarchy) Call(b, "OnEnable");
			}
			foreach (Transform t in go.transform.children.ToList())
				if (t.gameObject.activeSelf && go.activeInHierarchy) Activate(t.gameObject);
		}

		// OnDisable for the scripts of an object that became inactive, and of its children that were
		// active; their coroutines stop.
		internal static void Deactivate(GameObject go)
		{
			foreach (MonoBehaviour b in go.comps.OfType<MonoBehaviour>().ToList())
			{
				if (b.awakeDone && b.enabled && !b.destroyed) Call(b, "OnDisable");
				foreach (Coroutine c in coroutines) if (c.owner == b) c.done = true;
			}
			foreach (Transform t in go.transform.children.ToList())
				if (t.gameObject.activeSelf) Deactivate(t.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awakeDone && !c.gameObject.asset)
				{
					if (b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
					Call(b, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.comps.Remove(c);
				scripts.Remove(b);
				return;
			}
			if (!go.asset && go.activeInHierarchy) Deactivate(go);
			Destroyed(go);
			go.transform.Attach(null);
		}

		static void Destroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.comps.ToList())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awakeDone && !go.asset) Call(b, "OnDestroy");
				c.destroyed = true;
				scripts.Remove(b);
			}
			foreach (Transform t in go.transform.children.ToList()) Destroyed(t.gameObject);
			objects.Remove(go);
		}

		// GameObject.Find: a '/'-separated path, from the top when it starts with '/'; only active
		// objects are found. Rule 2: a path that is not there at all is made as a blank placeholder.
		internal static GameObject Find(string path)
		{
			bool top = path.StartsWith("/");
			string[] parts = path.TrimStart('/').Split('/');
			List<GameObject> found = objects.Where(o => o.name == parts[0] && (!top || o.transform.parent == null) && !o.destroyed).ToList();
			for (int i = 1; i < parts.Length; i++)
				found = found.SelectMany(o => o.transform.children).Where(t => t.name == parts[i]).Select(t => t.gameObject).ToList();
			if (found.Count > 0) return found.FirstOrDefault(o => o.activeInHierarchy);
			GameObject first = objects.FirstOrDefault(o => o.name == parts[0] && o.transform.parent == null && !o.destroyed);
			GameObject go = first ?? new GameObject(parts[0], null, false);
			if (parts.Length > 1) go = go.transform.Find(string.Join("/", parts.Skip(1))).gameObject;
			return go.activeInHierarchy ? go : null;
		}

		internal static void Collect<T>(GameObject go, List<T> list) where T : Component
		{
			if (!go.activeInHierarchy) return;
			list.AddRange(go.comps.OfType<T>().Where(c => !c.destroyed));
			foreach (Transform t in go.transform.children) Collect(t.gameObject, list);
		}

		// Instantiate clones the object tree with its components: the serialised fields of the game's
		// scripts (all fields of the stand-ins' components) are copied, and references into the cloned
		// tree are pointed at the clones.
		internal static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var pairs = new List<Component[]>();
			GameObject root = Clone(src, null, map, pairs);
			foreach (Component[] p in pairs) CopyFields(p[0], p[1], map);
			root.name = src.name + "(Clone)";
			if (root.activeSelf) Activate(root);
			return map[original];
		}

		static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component[]> pairs)
		{
			var go = new GameObject(src.name, parent, false);
			go.SetActiveRaw(src.activeSelf);
			go.tag = src.tag;
			go.layer = src.layer;
			go.transform.CopyLocal(src.transform);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.comps.Where(c => !(c is Transform)))
			{
				Component n = go.AddRaw(c.GetType());
				map[c] = n;
				pairs.Add(new[] { c, n });
			}
			foreach (Transform t in src.transform.children) Clone(t.gameObject, go.transform, map, pairs);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).SetEnabledRaw(((Behaviour)from).enabled);
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool stub = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) || !stub && (!f.IsPublic || f.IsDefined(typeof(NonSerializedAttribute), false))) continue;
					object v = f.GetValue(from);
					Object o = v as Object;
					IList list = v as IList;
					if ((object)o != null && map.ContainsKey(o)) v = map[o];
					else if (list != null && (v is Array || v.GetType().IsGenericType))
					{
						IList copy = v is Array ? (IList)Array.CreateInstance(v.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(v.GetType());
						for (int i = 0; i < list.Count; i++)
						{
							object e = list[i] is Object && map.ContainsKey((Object)list[i]) ? map[(Object)list[i]] : list[i];
							if (copy is Array) copy[i] = e; else copy.Add(e);
						}
						v = copy;
					}
					f.SetValue(to, v);
				}
			}
		}

		// Script names resolve against the game's assembly ("Game") and the stand-ins' component types.
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type ScriptType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			Assembly game = null;
			try { game = Assembly.Load("Game"); } catch (IOException) { }
			foreach (Assembly a in new[] { game, typeof(Object).Assembly })
			{
				if (a == null) continue;
				t = a.GetType(name) ?? a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) break;
				t = null;
			}
			return types[name] = t;
		}

		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		// A method by name on the script's class or its bases, private ones too (one parameter allowed
		// only for messages).
		internal static MethodInfo Method(Type type, string name, bool message)
		{
			var key = (type, name, message);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= (message ? 1 : 0)).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[key] = m;
		}

		internal static object Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Method(b.GetType(), name, false);
			return m == null ? null : Call(b, m, null);
		}
		internal static object Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}
		internal static void LogException(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		internal static object Convert(object value, Type to)
		{
			if (value == null || to.IsInstanceOfType(value)) return value;
			if (to.IsEnum) return Enum.Parse(to, value.ToString());
			return System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		static float Length(Vector3 v) { return (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z); }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float m = Length(d);
			return m <= maxDistanceDelta || m == 0 ? target : current + d / m * maxDistanceDelta;
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
		public static bool operator ==(Vector3 a, Vector3 b) { return Length(a - b) < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
	}

	public struct Color
	{
		public float a;
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Repeat(float t, float length) { return t - (float)Math.Floor(t / length) * length; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Max(0, Math.Min(1, t)); }
		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
		}
	}

	public static class Random
	{
		static System.Random rnd = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : rnd.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static float value { get { return rnd.Next(0, (1 << 24) + 1) / (float)(1 << 24); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine(message); }
		public static void LogError(object message) { Console.Out.WriteLine(message); }
	}

	// Keys live in memory and in one plain text file, a line per key: kind (i, f, s), tab, key, tab, value
	// (backslash, tab and newline escaped).
	public static class PlayerPrefs
	{
		static string filePath = "PlayerPrefs.txt";
		static Dictionary<string, object> keys;

		public static string FilePath
		{
			get { return filePath; }
			set { filePath = value; Load(); }
		}

		static Dictionary<string, object> Keys
		{
			get { if (keys == null) Load(); return keys; }
		}

		static void Load()
		{
			keys = new Dictionary<string, object>();
			if (!File.Exists(filePath))
				return;
			foreach (string line in File.ReadAllLines(filePath, Encoding.UTF8))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3)
					continue;
				string k = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i") keys[k] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "f") keys[k] = float.Parse(v, CultureInfo.InvariantCulture);
				else keys[k] = v;
			}
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Keys)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(filePath, sb.ToString(), Encoding.UTF8);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Keys.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Keys[key] = value; }
		public static void SetFloat(string key, float value) { Keys[key] = value; }
		public static void SetString(string key, string value) { Keys[key] = value ?? ""; }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
	}

	public delegate void AndroidJavaRunnable();

	// No Java VM here: each call is logged and does nothing; a static Java object read gives a stand-in
	// whose calls are logged the same way.
	public class AndroidJavaObject : IDisposable
	{
		protected string name;
		public AndroidJavaObject(string name) { this.name = name; }
		public void Call(string method, params object[] args) { Debug.Log("AndroidJavaObject " + name + "." + method + ": no Java VM"); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string field)
		{
			Debug.Log("AndroidJavaClass " + name + "." + field + ": no Java VM");
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name + "." + field) : default(T);
		}
	}
}
