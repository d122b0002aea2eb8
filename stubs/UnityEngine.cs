// Stand-in for the Unity engine (UnityEngine.dll), not Unity itself: only the members that the game's scripts
// call. It runs scripts as the engine does (Awake, Start, Update, OnDestroy, coroutines, Invoke, SendMessage),
// loads scenes by name and keeps the state that rendering, physics, particles, animation and audio are given.
// Host is not Unity's: it is what the player program (example/) and the tests drive the engine through.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The player's side: scenes and resources it registers, the frame it runs, and the input of that frame.
	/// </summary>
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static bool loading;
		internal static AsyncOperation pendingLoad;
		internal static string pendingName;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool tapped;
		public static Vector3 tilt;
		public static Vector3 mousePosition;
		public static bool quit;
		/// <summary>
		/// The file that PlayerPrefs.Save writes and a new start reads back; none keeps them in memory only.
		/// </summary>
		public static string prefsFile;

		public static void AddScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>
		/// Makes a GameObject an asset (a prefab out of the scene) or keeps a clip, for Resources.Load.
		/// </summary>
		public static void AddResource(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null) {
				foreach (Transform t in go.transform.Tree(true)) {
					t.gameObject.inScene = false;
					objects.Remove(t.gameObject);
				}
			}
			resources[path] = asset;
		}

		/// <summary>
		/// A new start of the player: no objects, time or input are left from before, and the saved prefs are read back.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) {
				Destroy(go);
			}
			resources.Clear();
			pendingLoad = null;
			keysDown.Clear();
			tapped = quit = false;
			tilt = Vector3.zero;
			Time.time = Time.deltaTime = 0;
			Time.frameCount = 0;
			Random.rng = new System.Random(0);
			PlayerPrefs.Load();
		}

		/// <summary>
		/// Destroys the old scene's objects but those kept with DontDestroyOnLoad, builds the new one, then wakes it.
		/// </summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !go.keep) {
					Destroy(go);
				}
			}
			loading = true;
			scenes[name]();
			loading = false;
			Application.loadedLevelName = name;
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null) {
					Awaken(go);
				}
			}
		}

		public static void Tap()
		{
			tapped = true;
		}

		public static void Press(KeyCode key)
		{
			keysDown.Add(key);
		}

		/// <summary>
		/// One frame of dt seconds: Start, Update and coroutines, then the input is up again and a loaded level switches.
		/// </summary>
		public static void Frame(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			List<MonoBehaviour> list = objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in list) {
				if (b.Running && !b.started) {
					b.started = true;
					b.Call("Start");
				}
			}
			foreach (MonoBehaviour b in list) {
				if (b.Running && b.started) {
					b.Call("Update");
				}
			}
			foreach (MonoBehaviour b in list) {
				b.StepRoutines();
			}
			keysDown.Clear();
			tapped = false;
			if (pendingLoad != null) {
				pendingLoad.progress = Mathf.Min(1, pendingLoad.progress + 0.25f);
				if (pendingLoad.progress >= 1) {
					pendingLoad.isDone = true;
					pendingLoad = null;
					LoadScene(pendingName);
				}
			}
		}

		internal static void Awaken(GameObject go)
		{
			if (loading || !go.inScene || !go.activeInHierarchy) {
				return;
			}
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) {
				if (!b.awoken && !b.destroyed) {
					b.awoken = true;
					b.Call("Awake");
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				Awaken(child.gameObject);
			}
		}

		internal static void Destroy(GameObject go)
		{
			if (go.destroyed) {
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				Destroy(child.gameObject);
			}
			foreach (Component c in go.components) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awoken) {
					b.Call("OnDestroy");
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			go.transform.parent = null;
			objects.Remove(go);
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>
		/// The script method of that name, private ones of base classes too, as the engine finds them.
		/// </summary>
		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType) {
					m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				}
				methods[key] = m;
			}
			return m;
		}
	}

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		/// <summary>
		/// As in Unity, a destroyed object compares equal to null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Copies the whole hierarchy with its components; the copy is named "name(Clone)" and wakes in the scene.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
			GameObject copy = source.Copy(null);
			copy.name = source.name + "(Clone)";
			Host.Awaken(copy);
			return original is GameObject ? (T)(object)copy : (T)(object)copy.GetComponent(original.GetType());
		}

		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null) {
				Host.Destroy(go);
			}
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Host.objects) {
				Component c = go.activeInHierarchy ? go.GetComponent(type) : null;
				if (c != null) {
					return c;
				}
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene = true;
		internal bool keep;
		private bool _active = true;
		public string tag = "Untagged";

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			Host.objects.Add(this);
			foreach (Type type in types) {
				AddComponent(type);
			}
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return _active; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			_active = value;
			if (value) {
				Host.Awaken(this);
			}
		}

		public void SetActiveRecursively(bool value)
		{
			foreach (Transform t in transform.Tree(true)) {
				t.gameObject._active = value;
			}
			Host.Awaken(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) {
				Host.Awaken(this);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return transform.Tree(includeInactive).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		/// <summary>
		/// An active object by name, or by its path from the root when the name starts with "/".
		/// </summary>
		public static GameObject Find(string name)
		{
			GameObject found = null;
			if (name.StartsWith("/")) {
				string[] parts = name.Substring(1).Split(new[] { '/' }, 2);
				GameObject root = Host.objects.FirstOrDefault(go => go.transform.parent == null && go.name == parts[0]);
				Transform t = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
				found = t == null ? null : t.gameObject;
			} else {
				found = Host.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
			}
			return found != null && found.activeInHierarchy ? found : null;
		}

		/// <summary>
		/// Calls the method of that name on every script of an active object, with the value when it takes one.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) {
				return;
			}
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) {
				MethodInfo m = Host.Method(b.GetType(), methodName);
				if (m != null) {
					m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
				}
			}
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy._active = _active;
			Transform t = copy.transform;
			t.parent = parent;
			t.localPosition = transform.localPosition;
			t.localEulerAngles = transform.localEulerAngles;
			t.localScale = transform.localScale;
			foreach (Component c in components.Skip(1)) {
				Component cc = (Component)c.MemberwiseCopy();
				cc.gameObject = copy;
				MonoBehaviour b = cc as MonoBehaviour;
				if (b != null) {
					b.awoken = b.started = false;
					b.routines = new List<MonoBehaviour.Routine>();
				}
				copy.components.Add(cc);
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Copy(t);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, object value = null)
		{
			gameObject.SendMessage(methodName, value);
		}

		internal object MemberwiseCopy()
		{
			return MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal class Routine
		{
			public IEnumerator it;
			public float resumeAt;
		}

		internal bool awoken, started;
		internal List<Routine> routines = new List<Routine>();

		internal bool Running { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

		internal void Call(string method)
		{
			MethodInfo m = Host.Method(GetType(), method);
			if (m != null) {
				m.Invoke(this, null);
			}
		}

		/// <summary>
		/// Runs the routine to its first yield now, and on from there in the frames after (WaitForSeconds waits).
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Routine r = new Routine { it = routine };
			if (Step(r)) {
				routines.Add(r);
			}
			return new Coroutine();
		}

		static bool Step(Routine r)
		{
			if (!r.it.MoveNext()) {
				return false;
			}
			WaitForSeconds wait = r.it.Current as WaitForSeconds;
			r.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
			return true;
		}

		/// <summary>
		/// Routines of an object that is destroyed or made inactive stop, as in Unity.
		/// </summary>
		internal void StepRoutines()
		{
			if (destroyed || !gameObject.activeInHierarchy) {
				routines.Clear();
				return;
			}
			foreach (Routine r in routines.ToArray()) {
				if (Time.time >= r.resumeAt && !Step(r)) {
					routines.Remove(r);
				}
			}
		}

		public void Invoke(string methodName, float time)
		{
			StartCoroutine(InvokeLater(methodName, time, -1));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			StartCoroutine(InvokeLater(methodName, time, repeatRate));
		}

		IEnumerator InvokeLater(string methodName, float time, float repeatRate)
		{
			yield return new WaitForSeconds(time);
			while (true) {
				Call(methodName);
				if (repeatRate < 0) {
					yield break;
				}
				yield return new WaitForSeconds(repeatRate);
			}
		}
	}

	public class Coroutine
	{
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// A child's position is its parent's plus its own; rotations are kept as Euler angles.
	/// </summary>
	public class Transform : Component
	{
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Vector3 eulerAngles
		{
			get { return _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles; }
			set { localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
		}

		public Quaternion rotation
		{
			get { return new Quaternion { eulerAngles = eulerAngles }; }
			set { eulerAngles = value.eulerAngles; }
		}

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent
		{
			get { return _parent; }
			set {
				Vector3 pos = position;
				if (_parent != null) {
					_parent.children.Remove(this);
				}
				_parent = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = pos;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>
		/// A descendant by its path of names, such as "A/B", active or not.
		/// </summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) {
					break;
				}
			}
			return t;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}

		internal IEnumerable<Transform> Tree(bool includeInactive)
		{
			if (includeInactive || gameObject.activeInHierarchy) {
				yield return this;
				foreach (Transform t in children.ToArray().SelectMany(c => c.Tree(includeInactive))) {
					yield return t;
				}
			}
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return this * (1 / magnitude); } }

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		public override string ToString()
		{
			return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Math.Max(0, Math.Min(1, t));
		}

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random(0);

		/// <summary>
		/// From min up to but not including max.
		/// </summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : rng.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)rng.NextDouble() * (max - min);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	/// <summary>
	/// A key or tap is down for the one frame that the host gives it to.
	/// </summary>
	public static class Input
	{
		public static Vector3 acceleration { get { return Host.tilt; } }
		public static Vector3 mousePosition { get { return Host.mousePosition; } }

		public static bool GetKeyDown(KeyCode key)
		{
			return Host.keysDown.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && Host.tapped;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public class AsyncOperation
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static bool runInBackground;
		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// The progress goes up a quarter each frame; the level switches at the end of the frame it is done.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Host.pendingName = name;
			return Host.pendingLoad = new AsyncOperation();
		}

		public static void Quit()
		{
			Host.quit = true;
		}
	}

	public static class Resources
	{
		/// <summary>
		/// The asset the host registered under that path; for a component type, that component of the prefab.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			Object asset;
			Host.resources.TryGetValue(path, out asset);
			GameObject go = asset as GameObject;
			return go != null && typeof(Component).IsAssignableFrom(typeof(T)) ? (T)(object)go.GetComponent(typeof(T)) : asset as T;
		}
	}

	/// <summary>
	/// Kept in memory, and written by Save to the host's prefsFile as "key=value" lines.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		internal static void Load()
		{
			ints.Clear();
			if (Host.prefsFile != null && System.IO.File.Exists(Host.prefsFile)) {
				foreach (string line in System.IO.File.ReadAllLines(Host.prefsFile)) {
					string[] pair = line.Split('=');
					ints[pair[0]] = int.Parse(pair[1]);
				}
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}

		public static void Save()
		{
			if (Host.prefsFile != null) {
				System.IO.File.WriteAllLines(Host.prefsFile, ints.Select(p => p.Key + "=" + p.Value));
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }

		public bool Intersects(Bounds b)
		{
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	/// <summary>
	/// Its bounds follow its transform.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>
		/// Hits the nearest bounds of an enabled collider on an active object within maxDistance.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float nearest = maxDistance;
			foreach (Collider c in Host.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Collider>())) {
				Bounds b = c.bounds;
				float near = 0, far = nearest;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
				for (int i = 0; i < 3 && near <= far; i++) {
					if (d[i] == 0) {
						if (o[i] < lo[i] || o[i] > hi[i]) {
							near = far + 1;
						}
						continue;
					}
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (c.enabled && near <= far) {
					nearest = near;
					hit.point = ray.origin + ray.direction * near;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}

	/// <summary>
	/// Looks along +z from its position; the projection uses fieldOfView (vertical) and the screen size.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get {
				GameObject go = Host.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy);
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		float Scale { get { return (float)Math.Tan(fieldOfView * Math.PI / 360) / (Screen.height / 2f); } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(transform.position, new Vector3((p.x - Screen.width / 2f) * Scale, (p.y - Screen.height / 2f) * Scale, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(Screen.width / 2f + d.x / d.z / Scale, Screen.height / 2f + d.y / d.z / Scale, d.z);
		}
	}

	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeAll = 126,
	}

	/// <summary>
	/// Keeps the forces it is given; nothing is simulated.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public float mass = 1;
		public float drag;
		public Vector3 force, torque;

		public void AddRelativeForce(Vector3 f) { force += f; }
		public void AddTorque(Vector3 t) { torque += t; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader shader;
			if (!shaders.TryGetValue(name, out shader)) {
				shaders[name] = shader = new Shader { name = name };
			}
			return shader;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		private Material _material;

		/// <summary>
		/// The renderer's own copy of its shared material, made on first use.
		/// </summary>
		public Material material
		{
			get {
				if (_material == null) {
					_material = new Material(sharedMaterial.shader) { name = sharedMaterial.name + " (Instance)" };
				}
				return _material;
			}
		}
	}

	public class ParticleSystem : Component
	{
		public float time;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
	}

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public float normalizedTime;
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2,
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4,
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public string playing;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get {
				AnimationState state;
				if (!states.TryGetValue(name, out state)) {
					states[name] = state = new AnimationState();
				}
				return state;
			}
		}

		public void PlayQueued(string animation, QueueMode queue, PlayMode mode) { playing = animation; }
		public void Stop() { playing = null; }
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public void SetInteger(string name, int value) { ints[name] = value; }
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	/// <summary>
	/// Plays nothing; a sound is playing from Play until Stop, or until its clip's length has passed unless it loops.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		private bool playing;
		private float playedAt;

		public bool isPlaying { get { return playing && (loop || Time.time < playedAt + clip.length); } }

		public void Play()
		{
			playing = true;
			playedAt = Time.time;
		}

		public void Stop() { playing = false; }
	}

	public class HideInInspector : Attribute
	{
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}
