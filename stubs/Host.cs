// Stand-in for the engine's own work around the scripts: it builds each level from the level file
// (Data/Levels.txt, what the game's scenes held), wires the scripts' inspector fields, runs the
// frames, and delivers the start's taps, button events, swipes, tilts and pauses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static TextWriter Out = Console.Out;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Timed> invokes = new List<Timed>();
		internal static readonly List<Timed> destroys = new List<Timed>();
		internal static string pendingLevel;
		internal static bool building;
		static Assembly scripts;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal sealed class Timed
		{
			public readonly Object target;
			public readonly string method;
			public readonly float at;
			public Timed(Object target, string method, float at) { this.target = target; this.method = method; this.at = at; }
		}

		static string DataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

		internal static void Print(string line) { Out.WriteLine(line); }

		// A run of the program: the game's scripts, then its first level.
		public static void Start(Assembly gameScripts, string level)
		{
			scripts = gameScripts;
			PlayerPrefs.Reload();
			Levels.Read(Path.Combine(DataPath, "Levels.txt"));
			if (Levels.Has(level)) Load(level);
			else
			{
				Unload();
				Application.LoadLevel(level);
			}
		}

		#region levels

		static void Unload()
		{
			foreach (MonoBehaviour m in Scripts(false)) if (m.awoken) Call(m, "OnDestroy", null);
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			pendingLevel = null;
		}

		static void Load(string level)
		{
			Unload();
			Application.loadedLevelName = level;
			Print("level: " + level);
			building = true;
			var values = new Dictionary<GameObject, Dictionary<string, string>>();
			foreach (string line in Levels.Lines(level))
			{
				int colon = line.IndexOf(':');
				GameObject go = Place(colon < 0 ? line.Trim() : line.Substring(0, colon).Trim());
				if (!values.ContainsKey(go)) values[go] = new Dictionary<string, string>();
				if (colon < 0) continue;
				foreach (string token in line.Substring(colon + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
				{
					int eq = token.IndexOf('=');
					if (eq > 0) values[go][token.Substring(0, eq)] = token.Substring(eq + 1);
					else if (!Flag(go, token)) go.AddComponent(Type(token));
				}
				string v;
				if (values[go].TryGetValue("tag", out v)) go.tag = v;
				if (values[go].TryGetValue("sprite", out v)) SetSprite(go, v);
			}
			foreach (var entry in values)
				foreach (MonoBehaviour m in entry.Key.components.FindAll(c => c is MonoBehaviour))
					if (m.GetType().Assembly == scripts) Fill(m, entry.Value);
			building = false;
			// Scripts on inactive objects are woken here too, unlike Unity, which delays Awake
			// until the object becomes active.
			foreach (MonoBehaviour m in Scripts(false)) if (!m.awoken) Awake(m);
		}

		static GameObject Place(string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			GameObject root = objects.Find(go => go.name == parts[0] && go.transform.parent == null) ?? new GameObject(parts[0]);
			return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
		}

		static Type Type(string name)
		{
			foreach (Assembly a in new[] { scripts, typeof(Engine).Assembly })
				foreach (Type t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			throw new InvalidDataException("Levels.txt: no component named " + name);
		}

		// off: inactive; nohit: no collider to tap; hidden: not drawn; clear: fully transparent.
		static bool Flag(GameObject go, string flag)
		{
			switch (flag)
			{
				case "off": go.SetActive(false); return true;
				case "nohit": go.collider.enabled = false; go.collider2D.enabled = false; return true;
				case "hidden":
					go.renderer.enabled = false;
					foreach (Component c in go.components) if (c is UIWidget) ((UIWidget)c).enabled = false;
					return true;
				case "clear":
					foreach (Component c in go.components)
					{
						if (c is UIWidget) ((UIWidget)c).color = new Color(1, 1, 1, 0);
						if (c is tk2dSprite) ((tk2dSprite)c).color = new Color(1, 1, 1, 0);
					}
					return true;
			}
			return false;
		}

		static void SetSprite(GameObject go, string sprite)
		{
			foreach (Component c in go.components)
			{
				if (c is UISprite) ((UISprite)c).spriteName = sprite;
				if (c is tk2dSprite) ((tk2dSprite)c).spriteName = sprite;
				if (c is UI2DSprite) ((UI2DSprite)c).spriteName = sprite;
			}
		}

		// Serialized fields are filled as a scene fills them: a script of the level, else the object
		// of the field's name (or of the name the level file gives), a text table, a list of names.
		static void Fill(MonoBehaviour m, Dictionary<string, string> values)
		{
			for (Type t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || !(f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(SerializeField), false))) continue;
					string given;
					values.TryGetValue(f.Name, out given);
					Type type = f.FieldType;
					if (type.IsArray && given != null)
					{
						string[] names = given.Split(',');
						Array array = Array.CreateInstance(type.GetElementType(), names.Length);
						for (int i = 0; i < names.Length; i++) array.SetValue(Value(type.GetElementType(), names[i], names[i]), i);
						f.SetValue(m, array);
					}
					else if (!type.IsArray && (type == typeof(string) || typeof(Object).IsAssignableFrom(type)))
						f.SetValue(m, Value(type, f.Name, given));
				}
		}

		static object Value(Type type, string fieldName, string given)
		{
			if (type == typeof(string)) return given ?? "";
			if (typeof(ScriptableObject).IsAssignableFrom(type)) return given == null ? null : Asset(type, given);
			if (type.Assembly == scripts && given == null)
			{
				foreach (GameObject go in objects)
				{
					Component c = go.Existing(type);
					if (c != null) return c;
				}
				return null;
			}
			string name = given ?? fieldName;
			// A GameObject field always gets an object, a new blank one if none has the name,
			// whereas a Unity scene leaves an unassigned reference null.
			GameObject named = objects.Find(go => go.name == name) ?? new GameObject(name);
			return type == typeof(GameObject) ? (object)named : named.GetComponent(type);
		}

		// A data asset: a table file whose header names the fields of the asset's list rows.
		static object Asset(Type type, string name)
		{
			var asset = (ScriptableObject)Activator.CreateInstance(type);
			asset.name = name;
			string[] lines = File.ReadAllLines(Path.Combine(DataPath, name + ".txt"));
			string[] header = lines[0].Split('\t');
			foreach (FieldInfo list in type.GetFields())
			{
				if (!typeof(IList).IsAssignableFrom(list.FieldType)) continue;
				Type row = list.FieldType.IsArray ? list.FieldType.GetElementType() : list.FieldType.GetGenericArguments()[0];
				var rows = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(row));
				for (int i = 1; i < lines.Length; i++)
				{
					object r = Activator.CreateInstance(row);
					string[] cells = lines[i].Split('\t');
					for (int k = 0; k < header.Length && k < cells.Length; k++) row.GetField(header[k]).SetValue(r, cells[k]);
					rows.Add(r);
				}
				if (list.FieldType.IsArray)
				{
					Array array = Array.CreateInstance(row, rows.Count);
					rows.CopyTo(array, 0);
					list.SetValue(asset, array);
				}
				else list.SetValue(asset, rows);
				break;
			}
			return asset;
		}

		#endregion

		#region life cycle

		static List<MonoBehaviour> Scripts(bool running)
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
				{
					var m = c as MonoBehaviour;
					if (m != null && !m.destroyed && (!running || m.awoken && m.enabled && Live(m))) list.Add(m);
				}
			return list;
		}

		static bool Live(MonoBehaviour m) { return !m.destroyed && !m.gameObject.destroyed && m.gameObject.activeInHierarchy; }

		internal static void Awake(MonoBehaviour m)
		{
			m.awoken = true;
			Call(m, "Awake", null);
		}

		// One frame: Start for new scripts, Update, the coroutines, Invoke and Destroy timers, and at
		// its end the level that was asked for.
		public static void Frame()
		{
			// No FixedUpdate, LateUpdate, OnEnable or OnDisable is ever called, unlike in a Unity
			// frame.
			Time.frame++;
			foreach (MonoBehaviour m in Scripts(true))
				if (!m.started)
				{
					m.started = true;
					Call(m, "Start", null);
				}
			foreach (MonoBehaviour m in Scripts(true)) if (Live(m)) Call(m, "Update", null);
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!Live(c.owner)) c.done = true;
				else if (c.frame != Time.frame && (c.waitFor == null || c.waitFor.done) && Time.time + 0.0001f >= c.resumeAt) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Timed t in invokes.ToArray())
				if (Time.time + 0.0001f >= t.at)
				{
					invokes.Remove(t);
					if (t.target) Call((MonoBehaviour)t.target, t.method, null);
				}
			foreach (Timed t in destroys.ToArray())
				if (Time.time + 0.0001f >= t.at)
				{
					destroys.Remove(t);
					DestroyNow(t.target);
				}
			if (pendingLevel != null) Load(pendingLevel);
		}

		internal static MethodInfo Method(Type type, string name, object value)
		{
			string key = type.FullName + "." + name + (value == null ? "" : "+");
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = mi.GetParameters().Length;
					if (mi.Name != name || n > 1) continue;
					if (found == null || n == (value == null ? 0 : 1)) found = mi;
				}
			return methods[key] = found;
		}

		internal static object Invoke(MonoBehaviour m, MethodInfo mi, object value)
		{
			if (mi == null) return null;
			try
			{
				object[] args = null;
				if (mi.GetParameters().Length == 1)
				{
					Type p = mi.GetParameters()[0].ParameterType;
					args = new[] { value == null || p.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p, CultureInfo.InvariantCulture) };
				}
				return mi.Invoke(m, args);
			}
			catch (Exception e)
			{
				Error(e is TargetInvocationException ? e.InnerException : e, m, mi.Name);
				return null;
			}
		}

		static void Error(Exception e, MonoBehaviour m, string method)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + m.GetType().Name + "." + method + ")");
		}

		// Calls a method of the script by name, private ones too; one that returns an enumerator
		// runs as a coroutine.
		internal static bool Call(MonoBehaviour m, string name, object value)
		{
			MethodInfo mi = Method(m.GetType(), name, value);
			if (mi == null) return false;
			var routine = Invoke(m, mi, value) as IEnumerator;
			if (routine != null) StartCoroutine(m, routine, name);
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, routine = routine, methodName = name, done = routine == null };
			if (routine == null) Debug.LogError("Coroutine '" + name + "' couldn't be started!");
			else
			{
				coroutines.Add(c);
				Step(c);
			}
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Error(e, c.owner, c.methodName ?? "coroutine");
				more = false;
			}
			if (!more || c.done)
			{
				c.done = true;
				return;
			}
			object current = c.routine.Current;
			c.frame = Time.frame;
			c.waitFor = current as Coroutine;
			var wait = current as WaitForSeconds;
			c.resumeAt = wait == null ? 0f : Time.time + wait.seconds;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines) if (c.owner == owner && which(c)) c.done = true;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj != null) destroys.Add(new Timed(obj, null, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			var go = obj as GameObject;
			if (go != null)
			{
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				for (int i = go.transform.childCount - 1; i >= 0; i--) DestroyNow(go.transform.GetChild(i).gameObject);
				go.transform.parent = null;
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			var comp = (Component)obj;
			var m = comp as MonoBehaviour;
			if (m != null && m.awoken) Call(m, "OnDestroy", null);
			comp.destroyed = true;
			comp.gameObject.components.Remove(comp);
		}

		#endregion

		#region the start's input

		static GameObject Named(string name)
		{
			GameObject go = objects.Find(o => o.name == name && o.activeInHierarchy) ?? objects.Find(o => o.name == name);
			if (go == null) Debug.LogError("No object named " + name);
			return go;
		}

		// A touch on the object: that frame the mouse button is down and the ray hits it, so the
		// object gets OnMouseDown, then OnMouseOver as the pointer is over it.
		public static void Tap(string name)
		{
			GameObject go = Named(name);
			Input.target = go;
			Input.mouseDown = true;
			Collider hit;
			// The press is never released, so no OnMouseUp or OnMouseUpAsButton is sent, unlike a
			// press and release in Unity.
			if (Input.Hit(out hit))
				foreach (string message in new[] { "OnMouseDown", "OnMouseOver" })
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call((MonoBehaviour)c, message, null);
			Frame();
			Input.mouseDown = false;
			Input.target = null;
		}

		// A button's event: the message to the object, then one frame.
		public static void Click(string name, string method, string arg)
		{
			GameObject go = Named(name);
			int number;
			bool flag;
			object value = arg == null ? null : int.TryParse(arg, out number) ? number : bool.TryParse(arg, out flag) ? (object)flag : arg;
			if (go != null) go.SendMessage(method, value);
			Frame();
		}

		// A finger put down on the object, drawn dx pixels to the right over five frames and lifted.
		public static void Swipe(string name, float dx)
		{
			Input.target = Named(name);
			for (int i = 0; i <= 6; i++)
			{
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == 6 ? TouchPhase.Ended : TouchPhase.Moved;
				Input.touches = new[] { new Touch { position = new Vector2(dx * Math.Min(i, 5) / 5f, 0), phase = phase } };
				Frame();
			}
			Input.touches = new Touch[0];
			Input.target = null;
		}

		public static void Tilt(float x, float y)
		{
			Input.acceleration = new Vector3(x, y, 0);
			Frame();
		}

		public static void Wait(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Time.step); i > 0; i--) Frame();
		}

		// The app goes to the background (true) or comes back (false).
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour m in Scripts(true)) Call(m, "OnApplicationPause", paused);
		}

		// The level, every active label's text and every shown sprite's name.
		public static void Show()
		{
			Print("showing: " + Application.loadedLevelName);
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					var label = c as UILabel;
					if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) Print("label " + go.name + ": " + label.text);
					var sprite = c as UISprite;
					if (sprite != null && sprite.enabled && sprite.color.a > 0 && !string.IsNullOrEmpty(sprite.spriteName)) Print("sprite " + go.name + ": " + sprite.spriteName);
					var tk = c as tk2dSprite;
					if (tk != null && go.renderer.enabled && tk.color.a > 0 && !string.IsNullOrEmpty(tk.spriteName)) Print("sprite " + go.name + ": " + tk.spriteName);
					var image = c as UI2DSprite;
					if (image != null && image.enabled && image.color.a > 0 && !string.IsNullOrEmpty(image.spriteName)) Print("sprite " + go.name + ": " + image.spriteName);
				}
			}
		}

		// One command of the start: tap, click, swipe, tilt, wait, pause, resume, show.
		public static void Run(string command)
		{
			string[] w = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			CultureInfo inv = CultureInfo.InvariantCulture;
			switch (w[0] + "/" + w.Length)
			{
				case "tap/2": Tap(w[1]); break;
				case "click/3": Click(w[1], w[2], null); break;
				case "click/4": Click(w[1], w[2], w[3]); break;
				case "swipe/3": Swipe(w[1], float.Parse(w[2], inv)); break;
				case "tilt/3": Tilt(float.Parse(w[1], inv), float.Parse(w[2], inv)); break;
				case "wait/2": Wait(float.Parse(w[1], inv)); break;
				case "pause/1": Pause(true); break;
				case "resume/1": Pause(false); break;
				case "show/1": Show(); break;
				default: Print("error: unknown command: " + command.Trim()); break;
			}
		}

		#endregion
	}

	// The level file: one block a level, [Name]; a block named *Name is only used by others
	// ("use *Name"). Each line is an object's path, then after a colon its components and scripts,
	// its flags (off, nohit, hidden, clear), tag=, sprite=, and Field=value for its scripts.
	static class Levels
	{
		static Dictionary<string, List<string>> blocks = new Dictionary<string, List<string>>();

		internal static void Read(string file)
		{
			blocks = new Dictionary<string, List<string>>();
			List<string> block = null;
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				if (line.StartsWith("[")) blocks[line.Trim('[', ']')] = block = new List<string>();
				else block.Add(line);
			}
		}

		internal static bool Has(string name) { return blocks.ContainsKey(name) && !name.StartsWith("*"); }

		internal static IEnumerable<string> Lines(string name)
		{
			foreach (string line in blocks[name])
			{
				if (!line.StartsWith("use ")) yield return line;
				else foreach (string used in Lines(line.Substring(4).Trim())) yield return used;
			}
		}
	}
}
