// The engine stand-in's own control surface (not part of Unity): the frame loop, scene table, prefab builder and test hooks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static Action<string, GameObject> PrefabBuilder;
		public static string ResourcesPath = AppContext.BaseDirectory + "/Resources";
		public static string PrefsPath = AppContext.BaseDirectory + "/PlayerPrefs.txt";
		public static string Version = "3.0";
		public static SystemLanguage SystemLanguage = SystemLanguage.English;

		public static string CurrentScene { get; private set; }
		public static string[] Layers = new string[32]; // named layers beyond Unity's built-in ones (LayerMask.NameToLayer), set by the start

		public static int ExceptionCount; // exceptions the game's callbacks threw (logged to stderr, as Unity does)
		internal static double time;
		internal static double realTime;
		internal static int frameCount;
		internal static bool deferWake;
		internal static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<(Object obj, double due)> timedDestroys = new List<(Object, double)>();
		static readonly object sync = new object();
		static List<Action> posted = new List<Action>();
		static List<(Task task, Action onDone)> tracked = new List<(Task, Action)>();
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> downKeys = new HashSet<KeyCode>();
		static string pendingScene;
		static readonly List<AsyncOperation> sceneOperations = new List<AsyncOperation>();

		public static IEnumerable<GameObject> RootObjects
		{
			get { return objects.Where(o => Object.Alive(o) && (object)o.transform.parent == null && !o.isPrefab).ToList(); }
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return objects.Where(o => Lifecycle.InScene(o)).ToList();
		}

		public static void LoadScene(string name)
		{
			pendingScene = name;
		}

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			pendingScene = name;
			AsyncOperation op = new AsyncOperation();
			// Progress is 0.9 at once, where Unity raises it while loading; the scene is built at
			// the end of the first Step in which every pending operation allows activation, and
			// only then is isDone set.
			op.progress = 0.9f;
			sceneOperations.Add(op);
			return op;
		}

		public static void Post(Action action)
		{
			lock (sync)
			{
				posted.Add(action);
			}
		}

		public static void Track(Task task, Action onDone)
		{
			lock (sync)
			{
				tracked.Add((task, onDone));
			}
		}

		public static void PressKey(KeyCode key)
		{
			pendingKeys.Add(key);
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		public static void Step()
		{
			RunTracked();
			List<Action> actions;
			lock (sync)
			{
				actions = posted;
				posted = new List<Action>();
			}
			foreach (Action a in actions)
			{
				Guard(a);
			}

			frameCount++;
			// Every frame lasts exactly FrameTime scaled by timeScale, and real time grows by
			// FrameTime, where Unity measures the wall-clock time between frames.
			Time.deltaTime = FrameTime * Time.timeScale;
			time += Time.deltaTime;
			realTime += FrameTime;
			downKeys.Clear();
			downKeys.UnionWith(pendingKeys);
			pendingKeys.Clear();

			foreach (var d in timedDestroys.ToArray())
			{
				if (time >= d.due - 1e-5)
				{
					timedDestroys.Remove(d);
					if (Object.Alive(d.obj))
					{
						destroyQueue.Add(d.obj);
					}
				}
			}

			RunStarts();
			ForEachRunning("Update");
			Scheduler.RunInvokes();
			Scheduler.RunCoroutines(false);
			ForEachRunning("LateUpdate");
			Scheduler.RunCoroutines(true);
			FlushDestroys();
			if (pendingScene != null && sceneOperations.TrueForAll(op => op.allowSceneActivation))
			{
				BuildScene();
			}
			downKeys.Clear();
			behaviours.RemoveAll(b => b.destroyed);
		}

		static void RunTracked()
		{
			List<(Task task, Action onDone)> list;
			lock (sync)
			{
				list = tracked;
				tracked = new List<(Task, Action)>();
			}
			if (list.Count == 0)
			{
				return;
			}
			try
			{
				// The frame blocks here for up to 30 seconds until the tracked tasks end, so work
				// that would span frames in Unity finishes within one Step; a task still running
				// afterwards is tracked again for the next Step.
				Task.WaitAll(list.Select(t => t.task).ToArray(), TimeSpan.FromSeconds(30));
			}
			catch (AggregateException)
			{
			}
			foreach (var t in list)
			{
				if (t.task.IsCompleted)
				{
					Guard(t.onDone);
				}
				else
				{
					Track(t.task, t.onDone);
				}
			}
		}

		static void Guard(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		static void RunStarts()
		{
			for (int round = 0; round < 10; round++)
			{
				List<MonoBehaviour> todo = behaviours.Where(b => !b.started && !b.destroyed && b.isActiveAndEnabled).ToList();
				if (todo.Count == 0)
				{
					return;
				}
				foreach (MonoBehaviour mb in todo)
				{
					if (mb.started || !Object.Alive(mb) || !mb.isActiveAndEnabled)
					{
						continue;
					}
					mb.started = true;
					Messages.Send(mb, "Start", null, false);
				}
			}
		}

		static void ForEachRunning(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && Object.Alive(mb) && mb.isActiveAndEnabled && Messages.Has(mb, message))
				{
					Messages.Send(mb, message, null, false);
				}
			}
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (delay > 0f)
			{
				timedDestroys.Add((obj, time + delay));
				return;
			}
			if (!obj.destroyQueued)
			{
				obj.destroyQueued = true;
				destroyQueue.Add(obj);
			}
		}

		static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch)
				{
					if (Object.Alive(o))
					{
						DestroyNow(o);
					}
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				if (Lifecycle.InScene(go))
				{
					Lifecycle.SleepTree(go);
				}
				EndTree(go);
				Transform parent = go.transform.parent;
				if ((object)parent != null)
				{
					parent.children.Remove(go.transform);
				}
				return;
			}
			Component c = obj as Component;
			if ((object)c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
					return;
				}
				EndComponent(c, true);
				if ((object)c.gameObject != null)
				{
					c.gameObject.components.Remove(c);
				}
				return;
			}
			obj.destroyed = true;
		}

		static void EndTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				EndComponent(c, false);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				EndTree(child.gameObject);
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		static void EndComponent(Component c, bool sleep)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				if (sleep)
				{
					Lifecycle.Sleep(mb, true);
				}
				Scheduler.Forget(mb);
				if (mb.awoken && !mb.destroyed)
				{
					Messages.Send(mb, "OnDestroy", null, false);
				}
				Scheduler.Forget(mb);
			}
			c.destroyed = true;
		}

		static void BuildScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject root in RootObjects)
			{
				if (!root.keepOnLoad && Object.Alive(root))
				{
					DestroyNow(root);
				}
			}
			timedDestroys.RemoveAll(d => !Object.Alive(d.obj));
			CurrentScene = name;
			Action build;
			// Unity rejects an unknown name and keeps the current scene; here the old roots are
			// already destroyed and CurrentScene already names the missing scene.
			if (Scenes == null || !Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it is not in the scene table (Engine.Scenes).");
			}
			else
			{
				BuildWith(build);
			}
			foreach (AsyncOperation op in sceneOperations)
			{
				op.isDone = true;
				op.progress = 1f;
			}
			sceneOperations.Clear();
		}

		// Runs a builder with Awake/OnEnable held back until it returns, as Unity does while loading a scene.
		public static void BuildWith(Action build)
		{
			bool outer = !deferWake;
			deferWake = true;
			try
			{
				build();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			if (!outer)
			{
				return;
			}
			deferWake = false;
			while (pendingWake.Count > 0)
			{
				MonoBehaviour[] batch = pendingWake.ToArray();
				pendingWake.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					Lifecycle.Wake(mb);
				}
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (Object.Alive(go) && (object)go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			timedDestroys.Clear();
			pendingWake.Clear();
			deferWake = false;
			Scheduler.Clear();
			lock (sync)
			{
				posted.Clear();
				tracked.Clear();
			}
			pendingKeys.Clear();
			downKeys.Clear();
			pendingScene = null;
			sceneOperations.Clear();
			CurrentScene = null;
			time = 0;
			ExceptionCount = 0;
			realTime = 0;
			frameCount = 0;
			Time.timeScale = 1f;
			Time.deltaTime = 0f;
			Resources.ClearCache();
			PlayerPrefs.Forget();
		}
	}
}
