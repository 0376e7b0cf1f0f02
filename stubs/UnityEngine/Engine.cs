// Stand-in for the Unity 4 engine (no Unity runs here): the frame loop, scenes, time, input, coroutines.
//
// Members that are not Unity's (the driver, used by the start program and the tests):
//   Engine.RegisterScene(string name, Action build)   a scene builder for Application.LoadLevel*; while it
//                                                      runs, Awake/OnEnable wait until it returns
//   Engine.Prefab(string name, Action<GameObject> build) -> GameObject
//                                                      an asset for Resources.Load (built once, never ticked)
//   Engine.Step()                                      one frame of 0.02 s (times Time.timeScale)
//   Engine.RunStarts()                                 the pending Start calls, as a frame runs them before
//                                                      its input is handled
//   Engine.Run(float seconds)                          Round(seconds / 0.02) frames
//   Engine.Find(string name) -> GameObject             a live scene object by name (active or not)
//   Engine.Objects -> IEnumerable<GameObject>          the live scene objects
//   Engine.SetButton(string button, bool down)         Input.GetButton
//   Engine.PressKey(KeyCode key)                       Input.GetKeyDown, for the next frame only
//   Engine.SetAcceleration(Vector3 a)                  Input.acceleration
//   Engine.Reset()                                     drops all scene objects, time, input (for tests)
//   Engine.scene                                       the last scene loaded with LoadLevel
// Unity members also offered for the start: new GameObject(name), GameObject.AddComponent<T>(),
// GameObject.tag {set}, GameObject.activeInHierarchy, Transform.SetParent, BoxCollider.size, Color.a,
// Random.seed {set}, PlayerPrefs.path (not Unity's: the prefs file).
//
// A frame: pending Start calls; the fixed steps (FixedUpdate, then triggers; one per 0.02 s of scaled
// time, so one a frame at timeScale 1 and none while the game is paused with timeScale ~0); Update;
// coroutines; LateUpdate; end of frame: destroys that are due, a pending LoadLevel, additive loads
// (progress 0.18 a frame up to 0.9, then at the sixth frame's end the scene is built, isDone,
// progress 1); then the one-frame input is cleared. Within a phase, behaviours are called in creation order.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		const float FrameTime = 0.02f;

		internal static List<GameObject> sceneObjects = new List<GameObject>();
		internal static int buildingAsset;

		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static int buildingScene;
		static List<Component> deferred = new List<Component>();
		internal static string pendingLevel;
		static List<AsyncLoad> additive = new List<AsyncLoad>();
		static double fixedTime;

		class AsyncLoad
		{
			public string scene;
			public AsyncOperation operation;
			public int frames;
		}

		public static string scene;

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			GameObject root;
			if (prefabs.TryGetValue(name, out root))
				return root;
			buildingAsset++;
			try
			{
				root = new GameObject(name);
				prefabs[name] = root;
				build(root);
			}
			finally
			{
				buildingAsset--;
			}
			return root;
		}

		internal static GameObject LoadAsset(string name)
		{
			GameObject go;
			prefabs.TryGetValue(name, out go);
			return go;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in sceneObjects)
			{
				if (!go.destroyed && go.name == name)
					return go;
			}
			return null;
		}

		public static IEnumerable<GameObject> Objects
		{
			get { return sceneObjects.FindAll(go => !go.destroyed); }
		}

		public static void SetButton(string button, bool down)
		{
			if (down)
				Input.buttons.Add(button);
			else
				Input.buttons.Remove(button);
		}

		public static void PressKey(KeyCode key)
		{
			Input.keysDown.Add(key);
		}

		public static void SetAcceleration(Vector3 a)
		{
			Input.m_Acceleration = a;
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++)
				Step();
		}

		public static void Step()
		{
			Time.m_DeltaTime = FrameTime * Time.timeScale;
			Time.m_Time += Time.m_DeltaTime;
			Time.m_Realtime += FrameTime;

			RunStarts();
			fixedTime += Time.m_DeltaTime;
			while (fixedTime >= FrameTime - 1e-6)
			{
				fixedTime -= FrameTime;
				float dt = Time.m_DeltaTime;
				Time.m_DeltaTime = FrameTime;
				Call("FixedUpdate");
				Physics.Step();
				Time.m_DeltaTime = dt;
			}
			Call("Update");
			StepCoroutines();
			Call("LateUpdate");
			EndOfFrame();
			Input.keysDown.Clear();
		}

		public static void Reset()
		{
			foreach (GameObject go in sceneObjects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			sceneObjects.Clear();
			behaviours.Clear();
			startQueue.Clear();
			coroutines.Clear();
			destroys.Clear();
			deferred.Clear();
			additive.Clear();
			pendingLevel = null;
			buildingScene = 0;
			buildingAsset = 0;
			scene = null;
			fixedTime = 0;
			Physics.Reset();
			Time.m_Time = 0;
			Time.m_DeltaTime = 0;
			Time.m_Realtime = 0;
			Time.timeScale = 1f;
			Input.buttons.Clear();
			Input.keysDown.Clear();
			Input.m_Acceleration = Vector3.zero;
		}

		// ---- objects and the lifecycle ----

		internal static void Register(GameObject go)
		{
			if (!go.isAsset)
				sceneObjects.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.isAsset)
				return;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
				behaviours.Add(mb);
			if (buildingScene > 0)
			{
				c.pendingActivation = true;
				deferred.Add(c);
				return;
			}
			if (c.gameObject.activeInHierarchy)
				Activate(c);
		}

		// Awake the first time, then OnEnable if enabled; Start is queued.
		static void Activate(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null || mb.pendingActivation || mb.destroyed || mb.gameObject.isAsset)
				return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Call(mb, "Awake");
			}
			if (mb.destroyed || !mb.gameObject.activeInHierarchy || !mb.m_Enabled)
				return;
			if (!mb.onEnabled)
			{
				mb.onEnabled = true;
				Messages.Call(mb, "OnEnable");
			}
			if (!mb.started && !mb.startQueued)
			{
				mb.startQueued = true;
				startQueue.Add(mb);
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (mb.onEnabled)
			{
				mb.onEnabled = false;
				Messages.Call(mb, "OnDisable");
			}
		}

		static void Subtree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform child in t.children.ToArray())
				Subtree(child, list);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (go.isAsset)
				return;
			List<GameObject> list = new List<GameObject>();
			Subtree(go.transform, list);
			foreach (GameObject g in list)
			{
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb == null)
						continue;
					if (nowActive && g.activeInHierarchy)
						Activate(mb);
					else if (!nowActive)
						Deactivate(mb);
				}
			}
			if (!nowActive)
				coroutines.RemoveAll(co => co.owner.destroyed || !co.owner.gameObject.activeInHierarchy);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if ((object)mb == null || mb.pendingActivation || mb.destroyed || mb.gameObject.isAsset || !mb.awoken)
				return;
			if (!mb.gameObject.activeInHierarchy)
				return;
			if (mb.m_Enabled)
				Activate(mb);
			else
				Deactivate(mb);
		}

		public static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				MonoBehaviour[] batch = startQueue.ToArray();
				startQueue.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					mb.startQueued = false;
					if (mb.destroyed || mb.started || !mb.m_Enabled || !mb.gameObject.activeInHierarchy)
						continue;
					mb.started = true;
					IEnumerator routine = Messages.Call(mb, "Start") as IEnumerator;
					if (routine != null)
						StartCoroutine(mb, routine);
				}
			}
		}

		// FixedUpdate or Update on every started, enabled behaviour of an active object, in creation order.
		static void Call(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.destroyed && mb.started && mb.m_Enabled && mb.gameObject.activeInHierarchy)
					Messages.Call(mb, message);
			}
		}

		// ---- destroying ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (!obj)
				return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			if (((object)go != null && go.isAsset) || ((object)c != null && c.gameObject.isAsset))
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			destroys.Add(new KeyValuePair<Object, double>(obj, Time.m_Time + t));
		}

		static void DestroyDue()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				List<Object> due = new List<Object>();
				destroys.RemoveAll(e =>
				{
					if (e.Value > Time.m_Time + 1e-4)
						return false;
					due.Add(e.Key);
					return true;
				});
				if (due.Count == 0)
					return;
				foreach (Object o in due)
					DestroyNow(o);
			}
		}

		// OnDisable, then OnDestroy; the object and its children are gone.
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if ((object)go == null)
			{
				Component c = obj as Component;
				if ((object)c == null)
				{
					obj.destroyed = true;
					return;
				}
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null)
				{
					Deactivate(mb);
					if (mb.awoken)
						Messages.Call(mb, "OnDestroy");
					behaviours.Remove(mb);
					coroutines.RemoveAll(co => co.owner == (object)mb);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}

			List<GameObject> list = new List<GameObject>();
			Subtree(go.transform, list);
			foreach (GameObject g in list)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour)
						Deactivate((MonoBehaviour)c);
			foreach (GameObject g in list)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
						Messages.Call((MonoBehaviour)c, "OnDestroy");
			foreach (GameObject g in list)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
				{
					c.destroyed = true;
					if (c is MonoBehaviour)
						behaviours.Remove((MonoBehaviour)c);
				}
				sceneObjects.Remove(g);
			}
			Transform p = go.transform.parentTransform;
			if ((object)p != null)
				p.children.Remove(go.transform);
			coroutines.RemoveAll(co => co.owner.destroyed);
		}

		// ---- scenes ----

		static void EndOfFrame()
		{
			DestroyDue();
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				pendingLevel = null;
				foreach (GameObject go in sceneObjects.ToArray())
				{
					if (!go.destroyed && (object)go.transform.parentTransform == null && !go.dontDestroyOnLoad)
						DestroyNow(go);
				}
				scene = name;
				Build(name);
			}
			foreach (AsyncLoad load in additive.ToArray())
			{
				load.frames++;
				load.operation.m_Progress = Math.Min(0.9f, load.frames * 0.18f);
				if (load.frames > 5)
				{
					additive.Remove(load);
					Build(load.scene);
					load.operation.m_IsDone = true;
					load.operation.m_Progress = 1f;
				}
			}
		}

		internal static bool HasScene(string name)
		{
			return scenes.ContainsKey(name);
		}

		// Runs a scene builder; its new components come alive (Awake, OnEnable) after it returns.
		static void Build(string name)
		{
			buildingScene++;
			try
			{
				scenes[name]();
			}
			catch (Exception e)
			{
				Debug.LogError("Building scene " + name + ": " + e);
			}
			finally
			{
				buildingScene--;
			}
			if (buildingScene > 0)
				return;
			Component[] built = deferred.ToArray();
			deferred.Clear();
			foreach (Component c in built)
				c.pendingActivation = false;
			foreach (Component c in built)
			{
				if (!c.destroyed && c.gameObject.activeInHierarchy)
					Activate(c);
			}
		}

		internal static AsyncOperation LoadAdditive(string name)
		{
			AsyncLoad load = new AsyncLoad();
			load.scene = name;
			load.operation = new AsyncOperation();
			additive.Add(load);
			return load.operation;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + " (coroutine of " + co.owner.GetType().Name + ")");
				more = false;
			}
			if (more)
				co.waitFor = co.routine.Current;
			else
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		// yield null waits a frame; an AsyncOperation or Coroutine waits until it is done.
		static void StepCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !coroutines.Contains(co))
					continue;
				AsyncOperation op = co.waitFor as AsyncOperation;
				if (op != null && !op.isDone)
					continue;
				Coroutine other = co.waitFor as Coroutine;
				if (other != null && !other.done)
					continue;
				Advance(co);
			}
		}
	}

	public class YieldInstruction
	{
		internal YieldInstruction()
		{
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal bool done;

		internal Coroutine()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;

		internal AsyncOperation()
		{
		}

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public float progress
		{
			get { return m_Progress; }
		}
	}

	public enum ThreadPriority
	{
		High = 4
	}

	public sealed class Application
	{
		Application()
		{
		}

		// Carried out at the end of the frame: every scene object but those kept with
		// DontDestroyOnLoad is destroyed, then the scene's builder runs.
		public static void LoadLevel(string name)
		{
			if (!Engine.HasScene(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Engine.pendingLevel = name;
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			if (!Engine.HasScene(levelName))
			{
				Debug.LogError("Level '" + levelName + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			return Engine.LoadAdditive(levelName);
		}

		public static void Quit()
		{
			Console.Out.WriteLine("Application.Quit");
		}

		// Additive loads here take a fixed number of frames, so the priority changes nothing.
		public static ThreadPriority backgroundLoadingPriority
		{
			set { }
		}
	}

	// Time is simulated: Engine.Step moves it on by 0.02 s times timeScale.
	public sealed class Time
	{
		internal static double m_Time;
		internal static float m_DeltaTime;
		internal static float m_Realtime;
		static float m_TimeScale = 1f;

		Time()
		{
		}

		public static float time
		{
			get { return (float)m_Time; }
		}

		public static float deltaTime
		{
			get { return m_DeltaTime; }
		}

		public static float fixedDeltaTime
		{
			get { return 0.02f; }
		}

		public static float timeScale
		{
			get { return m_TimeScale; }
			set { m_TimeScale = Math.Max(0f, value); }
		}

		public static float realtimeSinceStartup
		{
			get { return m_Realtime; }
		}
	}

	public enum KeyCode
	{
		Escape = 27
	}

	// Set by the driver (Engine.SetButton, PressKey, SetAcceleration).
	public sealed class Input
	{
		internal static HashSet<string> buttons = new HashSet<string>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static Vector3 m_Acceleration;

		Input()
		{
		}

		public static bool GetButton(string buttonName)
		{
			return buttons.Contains(buttonName);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static Vector3 acceleration
		{
			get { return m_Acceleration; }
		}
	}

	public sealed class Resources
	{
		Resources()
		{
		}

		// The prefabs registered with Engine.Prefab.
		public static Object Load(string path, Type systemTypeInstance)
		{
			GameObject go = Engine.LoadAsset(path);
			if ((object)go == null)
				return null;
			if (systemTypeInstance.IsInstanceOfType(go))
				return go;
			return null;
		}
	}
}
