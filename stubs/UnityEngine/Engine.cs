// Stand-in for the Unity 4 engine's player loop (UnityEngine): messages, frames, scenes, cloning and
// destruction, time, input, screen, log, resources and the social API. Engine is the stand-in's own
// API, through which a host (the example, the tests) registers scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// The unscaled length of one frame, in seconds.
		/// </summary>
		public const float step = 0.02f;

		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		/// <summary>
		/// While set, new game objects are assets (prefabs): outside every scene, never updated.
		/// </summary>
		public static bool assetMode;

		/// <summary>
		/// Exceptions thrown by the scripts' messages, logged as Unity logs them and kept here.
		/// </summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Object> s_pendingDestroy = new List<Object>();
		static readonly HashSet<Tuple<Collider, Collider>> s_touching = new HashSet<Tuple<Collider, Collider>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> s_methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		internal static string s_pendingLoad;
		static int s_loadDelay;

		/// <summary>
		/// Destroys every object and resets time, input and the level state.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.Where(g => !g.transform.parent).ToList()) { DestroyNow(go); }
			s_objects.Clear();
			s_coroutines.Clear();
			s_pendingDestroy.Clear();
			s_touching.Clear();
			scenes.Clear();
			exceptions.Clear();
			s_pendingLoad = null;
			assetMode = false;
			Application.loadedLevelName = string.Empty;
			Application.isLoadingLevel = false;
			Time.Reset();
			Input.Reset();
			GUI.s_drawn.Clear();
		}

		/// <summary>
		/// Loads a registered scene at once, as the player loads the first scene.
		/// </summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in s_objects.Where(g => !g.transform.parent && !g.m_keep).ToList()) { DestroyNow(go); }
			Application.loadedLevelName = name;
			Application.isLoadingLevel = false;
			Action build;
			if (scenes.TryGetValue(name, out build)) { build(); }
			else { Debug.LogError(string.Format("Level '{0}' couldn't be loaded because it has not been added to the build settings.", name)); }
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) { Frame(); }
		}

		/// <summary>
		/// Unlike Unity's loop, a frame here has no FixedUpdate or LateUpdate, and triggers are
		/// checked after Update and the coroutines rather than before Update.
		/// </summary>
		public static void Frame()
		{
			Time.Advance();
			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour b in live.Where(b => !b.m_started && IsLive(b)))
			{
				b.m_started = true;
				Send(b, "Start");
			}
			foreach (MonoBehaviour b in live) { if (IsLive(b)) { Send(b, "Update"); } }
			foreach (Coroutine co in s_coroutines.ToList())
			{
				// Each coroutine moves one step per frame, whatever it yielded. Unity waits for
				// yielded instructions such as WaitForSeconds.
				if (!IsLive(co.m_owner) || !Run(co)) { s_coroutines.Remove(co); }
			}
			CheckTriggers();
			GUI.s_drawn.Clear();
			if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) { OnGUI(false, Live().OrderBy(b => b.m_guiDepth)); }
			OnGUI(true, Live().OrderByDescending(b => b.m_guiDepth));
			Input.EndFrame();
			foreach (Object o in s_pendingDestroy.ToList()) { DestroyNow(o); }
			s_pendingDestroy.Clear();
			if (s_pendingLoad != null)
			{
				if (s_loadDelay > 0) { s_loadDelay--; }
				else
				{
					string name = s_pendingLoad;
					s_pendingLoad = null;
					LoadScene(name);
				}
			}
		}

		/// <summary>
		/// One OnGUI pass: for the input, front to back, or to repaint, back to front; each behaviour
		/// keeps the GUI.depth that it set last.
		/// </summary>
		static void OnGUI(bool repaint, IEnumerable<MonoBehaviour> order)
		{
			GUI.s_repaint = repaint;
			GUI.s_used = false;
			foreach (MonoBehaviour b in order.ToList())
			{
				if (!IsLive(b)) { continue; }
				GUI.Begin(b);
				Send(b, "OnGUI");
				b.m_guiDepth = GUI.depth;
			}
		}

		internal static void RequestLoad(string name, bool async)
		{
			if (s_pendingLoad == name) { return; }
			s_pendingLoad = name;
			s_loadDelay = async ? 1 : 0;
			Application.isLoadingLevel = async;
		}

		static bool Run(Coroutine co)
		{
			try
			{
				return co.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				return false;
			}
		}

		static bool IsLive(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Live()
		{
			return s_objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_components.OfType<MonoBehaviour>()).Where(IsLive).ToList();
		}

		internal static void Wake(Component c)
		{
			if (c.gameObject.m_asset) { return; }
			var mb = c as MonoBehaviour;
			if (mb && !mb.m_awake)
			{
				mb.m_awake = true;
				Send(mb, "Awake");
			}
			var b = c as Behaviour;
			if (b && b.enabled) { Send(b, "OnEnable"); }
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo m;
			var key = Tuple.Create(type, name);
			if (!s_methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
				{
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				}
				s_methods[key] = m;
			}
			return m;
		}

		/// <summary>
		/// Calls the message on the component when its type has it, whatever its access; answers
		/// whether it had it.
		/// </summary>
		internal static bool Send(Component c, string name, object arg = null)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) { return false; }
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (result is IEnumerator && c is MonoBehaviour) { ((MonoBehaviour)c).StartCoroutine((IEnumerator)result); }
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			return true;
		}

		static void Report(Exception e)
		{
			exceptions.Add(e);
			Debug.LogError(string.Format("{0}: {1}\n{2}", e.GetType().Name, e.Message, e.StackTrace.Split('\n').FirstOrDefault()));
		}

		static void CheckTriggers()
		{
			// Pairs are found by overlapping bounds. Unlike Unity, neither side needs a Rigidbody,
			// and no OnTriggerStay is ever sent.
			Collider[] colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
			var now = new HashSet<Tuple<Collider, Collider>>();
			foreach (Collider trigger in colliders.Where(c => c.isTrigger))
			{
				foreach (Collider other in colliders)
				{
					if (other.gameObject == trigger.gameObject || (other.isTrigger && now.Contains(Tuple.Create(other, trigger)))) { continue; }
					if (trigger.bounds.Intersects(other.bounds)) { now.Add(Tuple.Create(trigger, other)); }
				}
			}
			foreach (var pair in now.Where(p => !s_touching.Contains(p)).ToList()) { Touch(pair, "OnTriggerEnter"); }
			foreach (var pair in s_touching.Where(p => !now.Contains(p)).ToList()) { Touch(pair, "OnTriggerExit"); }
			s_touching.Clear();
			s_touching.UnionWith(now);
		}

		static void Touch(Tuple<Collider, Collider> pair, string message)
		{
			if (!pair.Item1 || !pair.Item2) { return; }
			foreach (Component c in pair.Item1.gameObject.m_components.ToArray()) { Send(c, message, pair.Item2); }
			foreach (Component c in pair.Item2.gameObject.m_components.ToArray()) { Send(c, message, pair.Item1); }
		}

		internal static void Destroy(Object obj)
		{
			if (obj && !s_pendingDestroy.Contains(obj)) { s_pendingDestroy.Add(obj); }
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) { return; }
			var go = obj as GameObject;
			if (go == null)
			{
				var c = obj as Component;
				if (c) { c.gameObject.m_components.Remove(c); }
				End(obj);
				return;
			}
			foreach (GameObject g in go.transform.Subtree().ToList())
			{
				foreach (Component c in g.m_components.ToArray()) { End(c); }
				g.m_destroyed = true;
				s_objects.Remove(g);
			}
			if (go.transform.parent) { go.transform.parent.m_children.Remove(go.transform); }
		}

		/// <summary>
		/// Sends OnDestroy to a script that woke, then marks the object destroyed.
		/// </summary>
		static void End(Object obj)
		{
			// OnDisable is never sent before OnDestroy here, unlike in Unity.
			var mb = obj as MonoBehaviour;
			if ((object)mb != null && mb.m_awake) { Send(mb, "OnDestroy"); }
			obj.m_destroyed = true;
		}

		// ----------------------------------------------------------------- serialized fields

		static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		/// <summary>
		/// The serialized fields of a script's own types, and every field of the engine's.
		/// </summary>
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) { continue; }
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (IsEngineType(t) ? !f.IsInitOnly : IsSerialized(f)) { yield return f; }
				}
			}
		}

		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		/// <summary>
		/// Leaves no serializable-class, string, array or List field null, as Unity's serializer.
		/// </summary>
		internal static void FillSerialized(object target, int depth = 0)
		{
			if (depth > 6 || IsEngineType(target.GetType())) { return; }
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				Type t = f.FieldType;
				object value = f.GetValue(target);
				bool serializable = t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
				if (value != null) { }
				else if (t == typeof(string)) { f.SetValue(target, string.Empty); }
				else if (t.IsArray) { f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0)); }
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(target, Activator.CreateInstance(t)); }
				else if (serializable) { f.SetValue(target, value = Activator.CreateInstance(t)); }
				if (serializable && value != null) { FillSerialized(value, depth + 1); }
			}
		}

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) { return value; }
			var o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			var array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) { copy.SetValue(Copy(array.GetValue(i), map), i); }
				return copy;
			}
			Type t = value.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) { list.Add(Copy(item, map)); }
				return list;
			}
			if (t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(t);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				f.SetValue(to, Copy(f.GetValue(from), map));
			}
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.m_activeSelf = src.m_activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components.Where(c => !(c is Transform))) { map[c] = go.Add(c.GetType()); }
			foreach (Transform child in src.transform.m_children)
			{
				Transform copy = CloneTree(child.gameObject, map).transform;
				copy.m_parentRaw = go.transform;
			}
			return go;
		}

		/// <summary>
		/// Clones the object's whole tree with its components; values are copied, references into
		/// the tree point at the copies, assets are shared.
		/// </summary>
		internal static Object Clone(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			root.transform.localScale = src.transform.lossyScale;
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList()) { CopyFields(pair.Key, pair.Value, map); }
			foreach (GameObject go in root.transform.Subtree().Where(g => g.activeInHierarchy).ToList())
			{
				foreach (Component c in go.m_components.ToArray()) { Wake(c); }
			}
			return map[original];
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1f;

		internal static void Advance()
		{
			// Time moves by the fixed step each frame, and realtimeSinceStartup counts those steps
			// rather than wall-clock time as it does in Unity. For example, 50 frames advance it
			// by exactly 0.02 × 50 = 1 second.
			deltaTime = Engine.step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += Engine.step;
		}

		internal static void Reset()
		{
			deltaTime = time = realtimeSinceStartup = 0;
			timeScale = 1f;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Plain writable fields with fixed values here; in Unity these are read-only properties
		/// taken from the display.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
	}

	public enum KeyCode
	{
		None,
		Space,
		Escape,
		Return,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>
	/// The host sets the mouse, keys and touches before a frame; the scripts read them.
	/// </summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		static readonly bool[] s_buttons = new bool[3];
		static readonly bool[] s_wasDown = new bool[3];
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_wasHeld = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Length; } }
		public static bool anyKeyDown { get { return s_keys.Any(k => !s_wasHeld.Contains(k)) || GetMouseButtonDown(0) || GetMouseButtonDown(1); } }

		public static bool GetMouseButton(int button) { return s_buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return s_buttons[button] && !s_wasDown[button]; }
		internal static bool GetMouseButtonUp(int button) { return !s_buttons[button] && s_wasDown[button]; }
		public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }

		public static void SetMouseButton(int button, bool down) { s_buttons[button] = down; }

		public static void SetKey(KeyCode key, bool held)
		{
			if (held) { s_keys.Add(key); } else { s_keys.Remove(key); }
		}

		internal static void EndFrame()
		{
			Array.Copy(s_buttons, s_wasDown, 3);
			s_wasHeld.Clear();
			s_wasHeld.UnionWith(s_keys);
		}

		internal static void Reset()
		{
			mousePosition = Vector3.zero;
			touches = new Touch[0];
			Array.Clear(s_buttons, 0, 3);
			Array.Clear(s_wasDown, 0, 3);
			s_keys.Clear();
			s_wasHeld.Clear();
		}
	}

	/// <summary>
	/// Has no members, so Unity's isDone and progress are missing.
	/// </summary>
	public sealed class AsyncOperation
	{
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static bool isLoadingLevel { get; internal set; }

		public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.RequestLoad(name, true);
			return new AsyncOperation();
		}
	}

	public static class Debug
	{
		public static void Log(object message, Object context = null) { Console.WriteLine("[log] " + message); }
		public static void LogWarning(object message, Object context = null) { Console.WriteLine("[warning] " + message); }
		public static void LogError(object message, Object context = null) { Console.WriteLine("[error] " + message); }
	}

	public static class Gizmos
	{
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>
		/// A text file under the output's Resources folder, by its path without extension.
		/// </summary>
		public static Object Load(string path)
		{
			// Loads only text files from disk, as TextAssets. Unity loads any asset type found in
			// Resources folders.
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}

		/// <summary>
		/// The scene's objects of that type, inactive ones too.
		/// </summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			// Returns only game objects in the engine's object list and their components. Unity's
			// version also returns assets such as textures and materials.
			return Engine.s_objects.SelectMany(g => new Object[] { g }.Concat(g.m_components)).Where(type.IsInstanceOfType).ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class Social
	{
		static readonly Dictionary<string, double> s_progress = new Dictionary<string, double>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			s_progress[achievementID] = progress;
			if (callback != null) { callback(true); }
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(s_progress.Select(p => (IAchievement)new Achievement { id = p.Key, percentCompleted = p.Value }).ToArray());
		}

		class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return percentCompleted >= 100; } }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}
}
