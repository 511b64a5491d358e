// Stand-in for the Unity 4 engine (UnityEngine): objects, components, the script life cycle,
// coroutines, Invoke, SendMessage, input and picks, time, prefs and levels. Plain on purpose:
// it only lets the game's scripts run. Engine (Host.cs) builds the levels and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// Only this conversion treats a destroyed object as missing; == and != are not overloaded,
		/// so a destroyed object still compares unequal to null, unlike Unity, where it compares
		/// equal.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		bool active = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity, which calls them
		/// on the object's scripts.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		// An engine or plug-in part that the object lacks is made on demand (the object is a blank
		// placeholder for what the scene held); a game script must have been added.
		public Component GetComponent(Type type)
		{
			Component c = Existing(type);
			if (c == null && type.Assembly == typeof(GameObject).Assembly) c = AddComponent(type);
			return c;
		}

		internal Component Existing(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			var m = c as MonoBehaviour;
			if (m != null && !Engine.building) Engine.Awake(m);
			return c;
		}

		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				var m = c as MonoBehaviour;
				if (m != null && !m.destroyed && Engine.Call(m, methodName, value)) received = true;
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active objects by name, or by path from a root object. A name that the level lacks gets
		// a blank placeholder.
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				int cut = name.IndexOf('/');
				GameObject root = Find(name.Substring(0, cut));
				if (root == null) return null;
				GameObject found = root.transform.Find(name.Substring(cut + 1)).gameObject;
				return found.activeInHierarchy ? found : null;
			}
			bool exists = false;
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.destroyed || go.name != name) continue;
				if (go.activeInHierarchy) return go;
				exists = true;
			}
			return exists ? null : new GameObject(name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public Collider collider { get { return gameObject.collider; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.camera; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position
		{
			// Positions only add along the parents, ignoring the parent's rotation and scale,
			// which Unity applies.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		// Children by path, inactive ones too; a path the level lacks gets blank placeholders.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.children.Find(c => c.name == part && !c.gameObject.destroyed);
				if (next == null)
				{
					next = new GameObject(part).transform;
					next.parent = t;
				}
				t = next;
			}
			return t;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Collider2D : Component
	{
		public bool enabled = true;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Camera : Behaviour
	{
		static Camera mainCamera;

		/// <summary>
		/// One camera made on first use, with no game object, unlike Unity, which returns the
		/// enabled camera tagged MainCamera or null.
		/// </summary>
		public static Camera main { get { return mainCamera ?? (mainCamera = new Camera()); } }

		/// <summary>
		/// The ray starts at the screen point with a fixed direction, and the conversions below
		/// return their input unchanged; Unity projects through the camera.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, new Vector3(0, 0, 1)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public class AnimationState
	{
		public float speed = 1f;
		public float time;
		public float length = 1f;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string clip]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(clip, out s)) states[clip] = s = new AnimationState();
				return s;
			}
		}

		/// <summary>
		/// Play always returns true and plays nothing, state times never advance and Stop does
		/// nothing; Unity's Play returns false for a missing clip.
		/// </summary>
		public bool Play(string clip) { return this[clip] != null; }
		public void Stop(string clip) { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return Engine.StartCoroutine(this, (IEnumerator)Engine.Invoke(this, Engine.Method(GetType(), methodName, value), value), methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Timed(this, methodName, Time.time + time)); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal Coroutine waitFor;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public class ScriptableObject : Object { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored; Unity adds the required component along with the script.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Transform transform { get { return collider.transform; } }
		public Collider collider { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	// What the start delivers: the tapped object, a finger, the device's tilt.
	public static class Input
	{
		internal static bool mouseDown;
		internal static GameObject target;
		internal static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get; internal set; }
		public static int touchCount { get { return touches.Length; } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static Touch GetTouch(int index) { return touches[index]; }

		// The ray hits the object under the finger while it is active and its collider enabled.
		internal static bool Hit(out Collider collider)
		{
			collider = null;
			if (target == null || target.destroyed || !target.activeInHierarchy) return false;
			collider = target.collider;
			return collider.enabled;
		}
	}

	public static class Physics
	{
		/// <summary>
		/// The ray and distance are ignored: the hit is the tapped object, not the result of a
		/// physics cast as in Unity.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			Collider c;
			bool hit = Input.Hit(out c);
			hitInfo = new RaycastHit { collider = hit ? c : null };
			return hit;
		}
	}

	public static class Physics2D
	{
		/// <summary>
		/// The point is ignored: the result is the tapped object's enabled 2D collider, where Unity
		/// tests the point.
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			GameObject t = Input.target;
			if (t == null || !t.activeInHierarchy) return null;
			var c = (Collider2D)t.Existing(typeof(Collider2D));
			return c != null && c.enabled ? c : null;
		}
	}

	public static class Time
	{
		public const float step = 0.02f;
		internal static int frame;

		/// <summary>
		/// Each frame is exactly 0.02 seconds and the time is frames times that (50 frames make 1
		/// second); Unity measures real time.
		/// </summary>
		public static float deltaTime { get { return step; } }
		public static float time { get { return (float)(frame * (double)step); } }
	}

	public static class Random
	{
		/// <summary>
		/// The fixed seed 0 repeats the same numbers every run, unlike Unity, whose seed differs
		/// between runs.
		/// </summary>
		static readonly System.Random random = new System.Random(0);

		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 960, unlike Unity, which reports the real screen.
		/// </summary>
		public static int height { get { return 960; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log: " + message); }
		public static void LogWarning(object message) { Engine.Print("warning: " + message); }
		public static void LogError(object message) { Engine.Print("error: " + message); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		// The level is swapped at the end of the frame; one the level file lacks is only logged.
		public static void LoadLevel(string name)
		{
			if (!Levels.Has(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Engine.pendingLevel = name;
		}

		public static void OpenURL(string url) { Engine.Print("open: " + url); }
	}

	public static class WWW
	{
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	// Kept in a file that outlives the program: PLAYERPREFS_FILE, else one in the user's home.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string Path
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return string.IsNullOrEmpty(path) ? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs") : path;
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(Path))
						foreach (string line in File.ReadAllLines(Path))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			var lines = new List<string>();
			foreach (var kv in values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(Path, lines);
		}

		// Read anew from the file when a run starts.
		internal static void Reload() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { string v; return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetString(string key, string value) { Set(key, value); }
	}
}
