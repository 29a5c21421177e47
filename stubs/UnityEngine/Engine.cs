/*
 * Stand-in for the engine's runtime (UnityEngine): the frame loop that a host drives with Engine.Step,
 * and the static services the scripts call (Time, Input, Screen, Application, Debug,
 * QualitySettings, Resources, SceneManager, SplashScreen). Each step runs, as the engine does, Start
 * once for scripts that have not started, then FixedUpdate, Update, due Invoke calls, LateUpdate and
 * OnGUI, and then the destroys that are due. An exception in a script method is logged and the frame
 * goes on. Nothing is rendered: input is state that the host sets, and scenes are built by a builder
 * that the host registers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Behaviour> behaviours = new List<Behaviour>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time;
			public Invocation(MonoBehaviour target, string method, float time) { this.target = target; this.method = method; this.time = time; }
		}

		/// <summary>The root objects of the loaded scenes.</summary>
		public static GameObject[] GetRootObjects()
		{
			return objects.FindAll(o => o.transform.parent == null && !o.destroyed).ToArray();
		}

		/// <summary>Runs one frame of deltaTime seconds.</summary>
		public static void Step(float deltaTime)
		{
			SceneManagement.SceneManager.LoadPending();
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;

			foreach (Behaviour b in behaviours.ToArray())
			{
				if (!b.started && b.awoken && Live(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			RunAll("FixedUpdate");
			RunAll("Update");
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.time > Time.time) continue;
				invokes.Remove(inv);
				if (inv.target != null && inv.target.gameObject.activeInHierarchy) Call(inv.target, inv.method);
			}
			RunAll("LateUpdate");
			RunAll("OnGUI");

			foreach (KeyValuePair<Object, float> d in _destroys.ToArray())
			{
				if (d.Value > Time.time) continue;
				_destroys.Remove(d);
				d.Key.DestroyNow();
			}
			behaviours.RemoveAll(b => b.destroyed);
			invokes.RemoveAll(i => i.target.destroyed);
		}

		static bool Live(Behaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void RunAll(string method)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (b.started && Live(b)) Call(b, method);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		/// <summary>Destroys every object at once, as loading a single scene does.</summary>
		internal static void Clear()
		{
			foreach (GameObject o in GetRootObjects()) o.DestroyNow();
			behaviours.RemoveAll(b => b.destroyed);
			invokes.Clear();
			_destroys.RemoveAll(d => d.Key.destroyed);
		}

		internal static void AwakeHierarchy(GameObject o)
		{
			if (!o.activeInHierarchy) return;
			foreach (Component c in o.components.ToArray()) Awake(c);
			foreach (Transform child in o.transform.children.ToArray()) AwakeHierarchy(child.gameObject);
		}

		internal static void Awake(Component c)
		{
			if (c is Behaviour b && !b.awoken && !b.destroyed)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		/// <summary>Calls a script's method of that name with no parameters, if it has one.</summary>
		internal static void Call(Behaviour b, string method)
		{
			MethodInfo m = Find(b.GetType(), method);
			if (m == null) return;
			try
			{
				m.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}

		static MethodInfo Find(Type type, string method)
		{
			(Type, string) key = (type, method);
			if (_methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found != null) break;
			}
			_methods[key] = found;
			return found;
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	public enum KeyCode { A, D, R, S, X }

	/// <summary>The mouse position, which a host may set; no mouse button or key is ever down here.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;

		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 0f;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public enum LogType { Log, Exception }

	public delegate void LogCallback(string condition, string stackTrace, LogType type);

	public static class Application
	{
		/// <summary>The saves folder; a host or test points it where it wants.</summary>
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-saves");
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string version = "1.0";
		public static int targetFrameRate = -1;
		public static bool runInBackground;

		/// <summary>Receives every log message; with no receiver they go to standard error.</summary>
		public static event LogCallback logMessageReceived;

		internal static void Log(string message, string stackTrace, LogType type)
		{
			if (logMessageReceived != null) logMessageReceived(message, stackTrace, type);
			else if (type == LogType.Log) Console.Error.WriteLine(message);
			else Console.Error.WriteLine(type + ": " + message + (string.IsNullOrEmpty(stackTrace) ? string.Empty : "\n" + stackTrace));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Application.Log(message + string.Empty, string.Empty, LogType.Log); }
		public static void LogException(Exception exception) { Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception); }
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
		public static int masterTextureLimit;
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	/// <summary>
	/// Loads assets from the Resources folder beside the build. Only text assets exist here (the
	/// .json data); anything else comes back null, as a missing asset does.
	/// </summary>
	public static class Resources
	{
		static Dictionary<string, TextAsset> _cache = new Dictionary<string, TextAsset>();

		public static Object Load(string path)
		{
			if (_cache.TryGetValue(path, out TextAsset cached)) return cached;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			TextAsset asset = new TextAsset(File.ReadAllText(file));
			asset.name = Path.GetFileName(path);
			_cache[path] = asset;
			return asset;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	/// <summary>
	/// Loads scenes at the start of the next frame, as the engine does. A single load destroys every
	/// object first. The scene's objects come from the builder that a host registers; a name with no
	/// builder is only recorded.
	/// </summary>
	public static class SceneManager
	{
		public static Action<string> builder;
		public static List<string> loaded = new List<string>();
		public static readonly List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
		}

		internal static void LoadPending()
		{
			while (pending.Count > 0)
			{
				KeyValuePair<string, LoadSceneMode> load = pending[0];
				pending.RemoveAt(0);
				if (load.Value == LoadSceneMode.Single)
				{
					Engine.Clear();
					loaded.Clear();
				}
				loaded.Add(load.Key);
				if (builder != null) builder(load.Key);
			}
		}
	}
}

namespace UnityEngine.Rendering
{
	public static class SplashScreen
	{
		public static bool isFinished { get { return true; } }
	}
}
