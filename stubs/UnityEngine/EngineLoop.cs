// Stand-in for Unity's player loop (not Unity API): the scene's objects, the frame step and the script lifecycle.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>Drives the engine stand-in: the player and the tests call Step/Run to play frames.</summary>
	public static class EngineLoop
	{
		public const float FrameTime = 1f / 30f;

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static bool buildingTemplate;
		internal static bool inEndOfFrame;

		/// <summary>Set by Application.Quit; the player stops on it.</summary>
		public static bool QuitRequested;

		public static int FrameCount { get; private set; }

		/// <summary>The folder Resources.Load reads (default: Resources beside the program).</summary>
		public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Plays one frame: Start, FixedUpdate, Update, Invoke timers, coroutines, LateUpdate, end-of-frame coroutines, destroys.</summary>
		public static void Step()
		{
			FrameCount++;
			Time.Advance(FrameTime);
			Input.BeginFrame();
			ProgressLoads();

			List<Component> live = LiveComponents();
			foreach (Component c in live)
				StartIfNeeded(c);
			if (Time.timeScale > 0f)
				CallAll(live, "FixedUpdate");
			foreach (Component c in live)
			{
				StartIfNeeded(c);
				if (c.enabledState && !c.destroyed)
					Messages.Call(c, "Update");
			}
			Invoker.Run();
			Coroutines.Resume(false);
			// Components added during Update start before LateUpdate and the end of the frame, as the game expects.
			live = LiveComponents();
			foreach (Component c in live)
				StartIfNeeded(c);
			CallAll(live, "LateUpdate");

			inEndOfFrame = true;
			try
			{
				Coroutines.Resume(true);
				RunDestroys();
				ActivateLoads();
			}
			finally
			{
				inEndOfFrame = false;
			}
			Input.EndFrame();
		}

		/// <summary>Plays frames for that much game time (ceil(seconds * 30) frames).</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds * 30f - 1e-4f);
			for (int i = 0; i < frames; i++)
				Step();
		}

		/// <summary>The key is down (Input.GetKeyDown true) during the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.Press(key); }

		/// <summary>A drag with the left mouse button (a finger on the phone): down at from, moving to to over that time, then up.</summary>
		public static void Drag(Vector3 from, Vector3 to, float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds * 30f - 1e-4f));
			for (int i = 0; i <= frames; i++)
			{
				Input.SetMouse(true, Vector3.Lerp(from, to, (float)i / frames));
				Step();
			}
			Input.SetMouse(false, to);
			Step();
		}

		/// <summary>Destroys every scene object at once (DontDestroyOnLoad ones too) and resets time and input.</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToArray())
				DestroyNow(go);
			roots.Clear();
			pendingDestroys.Clear();
			loads.Clear();
			Coroutines.running.Clear();
			Invoker.Clear();
			Resources.ClearCache();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			FrameCount = 0;
			QuitRequested = false;
		}

		static void StartIfNeeded(Component c)
		{
			if (c.started || c.destroyed || !c.enabledState)
				return;
			c.started = true;
			Messages.Call(c, "Start");
		}

		static void CallAll(List<Component> comps, string message)
		{
			foreach (Component c in comps)
				if (c.enabledState && c.started && !c.destroyed)
					Messages.Call(c, message);
		}

		/// <summary>The scripts of active scene objects, in tree order.</summary>
		static List<Component> LiveComponents()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in AllSceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && c.enabledState)
							list.Add(c);
			return list;
		}

		// ---- scene registry ----

		internal static void AddRoot(GameObject go)
		{
			if (!roots.Contains(go))
				roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

		internal static int RootIndex(GameObject go) { return roots.IndexOf(go); }

		/// <summary>Every scene object, depth first in tree order (a snapshot).</summary>
		internal static List<GameObject> AllSceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in roots.ToArray())
				Collect(root, list);
			return list;
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			if (go.destroyed)
				return;
			list.Add(go);
			foreach (Transform child in go.transform.children)
				Collect(child.gameObject, list);
		}

		/// <summary>Active scene objects of that type (GameObjects or components).</summary>
		internal static List<Object> FindSceneObjects(Type type, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in AllSceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				else
					foreach (Component c in go.components)
						if (!c.destroyed && type.IsInstanceOfType(c))
							found.Add(c);
				if (firstOnly && found.Count > 0)
					break;
			}
			return found;
		}

		/// <summary>GameObject.Find: an active object by name, or by slash path from a root ("/Root/Child" only from roots).</summary>
		internal static GameObject FindActive(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in AllSceneObjects())
					if (go.name == name && go.activeInHierarchy)
						return go;
				return null;
			}
			bool rootOnly = name.StartsWith("/");
			string path = name.Trim('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? "" : path.Substring(slash + 1);
			List<GameObject> starts = new List<GameObject>();
			foreach (GameObject root in roots)
				if (root.name == first)
					starts.Add(root);
			if (!rootOnly)
				foreach (GameObject go in AllSceneObjects())
					if (go.name == first && go.transform.parent != null)
						starts.Add(go);
			foreach (GameObject start in starts)
			{
				Transform t = rest.Length == 0 ? start.transform : start.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		/// <summary>Moves a tree into the scene (or out of it, for templates) and runs what that starts or stops.</summary>
		internal static void SetInScene(GameObject go, bool inScene)
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(go, tree);
			foreach (GameObject g in tree)
				g.inScene = inScene;
		}

		// ---- lifecycle ----

		/// <summary>Brings every component of the tree in line with its object's state (Awake, OnEnable, OnDisable).</summary>
		internal static void Refresh(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(go, tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					RefreshComponent(c);
		}

		internal static void RefreshComponent(Component c)
		{
			GameObject go = c.go;
			if (c.destroyed || go == null)
				return;
			if (!c.awoken && go.IsLive)
			{
				c.awoken = true;
				Messages.Call(c, "Awake");
			}
			bool enable = go.IsLive && !c.destroyed && c.awoken && c.IsEnabledFlag;
			if (enable && !c.enabledState)
			{
				c.enabledState = true;
				Messages.Call(c, "OnEnable");
			}
			else if (!enable && c.enabledState)
			{
				c.enabledState = false;
				Messages.Call(c, "OnDisable");
			}
			if (!go.IsLive && c is MonoBehaviour mb && Coroutines.running.Count > 0)
				Coroutines.StopAll(mb);
		}

		// ---- destroying ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroys.Add((obj, Time.timeD + Math.Max(0f, delay)));
		}

		static void RunDestroys()
		{
			while (true)
			{
				List<Object> due = new List<Object>();
				for (int i = pendingDestroys.Count - 1; i >= 0; i--)
					if (pendingDestroys[i].due <= Time.timeD + 1e-5)
					{
						due.Insert(0, pendingDestroys[i].obj);
						pendingDestroys.RemoveAt(i);
					}
				if (due.Count == 0)
					return;
				foreach (Object obj in due)
					DestroyNow(obj);
			}
		}

		/// <summary>Destroys at once: OnDisable and OnDestroy of the scripts, then the object leaves the tree.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
				return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (!(c is Transform))
							DestroyComponent(c, false);
				go.transform.DetachForDestroy();
				foreach (GameObject g in tree)
				{
					g.transform.destroyed = true;
					g.destroyed = true;
				}
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
			else if (obj is Component c)
				DestroyComponent(c, true);
			else
				obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool remove)
		{
			if (c.destroyed)
				return;
			if (c.enabledState)
			{
				c.enabledState = false;
				Messages.Call(c, "OnDisable");
			}
			if (c.awoken)
				Messages.Call(c, "OnDestroy");
			if (c is MonoBehaviour mb)
			{
				Coroutines.StopAll(mb);
				Invoker.Cancel(mb, null);
			}
			c.destroyed = true;
			if (remove && c.go != null)
				c.go.components.Remove(c);
		}

		// ---- level loading ----

		internal static AsyncOperation StartLoad(string level, bool async)
		{
			AsyncOperation op = new AsyncOperation { level = level, isAsyncLoad = async };
			if (!async)
				op.progress = 0.9f;
			loads.Add(op);
			return op;
		}

		static void ProgressLoads()
		{
			foreach (AsyncOperation op in loads)
				if (op.isAsyncLoad && op.progress < 0.9f)
					op.progress = Math.Min(0.9f, op.progress + 0.3f);
				else if (op.progress >= 0.9f && op.allowSceneActivation)
					op.activateAtEnd = true;
		}

		/// <summary>Completes the loads that may activate: scenes are not written, so the new scene is empty.</summary>
		static void ActivateLoads()
		{
			foreach (AsyncOperation op in loads.ToArray())
			{
				if (!op.activateAtEnd && (op.isAsyncLoad || !op.allowSceneActivation))
					continue;
				loads.Remove(op);
				foreach (GameObject root in roots.ToArray())
					if (!root.keepOnLoad)
						DestroyNow(root);
				Application.loadedLevelName = op.level;
				Time.levelLoadTime = Time.timeD;
				op.progress = 1f;
				op.isDone = true;
				foreach (GameObject go in AllSceneObjects())
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && go.activeInHierarchy)
							Messages.Send(c, "OnLevelWasLoaded", Application.loadedLevel, true);
			}
		}
	}
}
