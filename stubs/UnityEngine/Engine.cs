// Host API of the engine stand-in: scenes and prefabs built in code, the frame loop, messages by name, invokes and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frameTime = 0.02f;
		public static List<string> logLines = new List<string>();
		public static Action<string> onLog = Console.WriteLine;
		public static bool quitRequested;

		internal class Invocation { public MonoBehaviour owner; public string method; public float time; }
		internal class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public Coroutine handle = new Coroutine();
			public Coroutine waitFor;
			public int resumeFrame;
		}
		internal class Pending { public Object target; public float time; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Pending> destroyQueue = new List<Pending>();
		internal static int assetDepth, version;
		internal static int loadedLevel = -1, pendingLoad = -1;
		internal static string loadedLevelName = "";
		static bool building;
		static double fixedTime;
		static Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		public static void Log(string line)
		{
			logLines.Add(line);
			if (onLog != null) onLog(line);
		}

		public static void RegisterScene(int buildIndex, string name, Action build) { scenes[buildIndex] = new KeyValuePair<string, Action>(name, build); }
		public static void RegisterPrefab(string resourcesPath, GameObject prefab) { Resources.prefabs[resourcesPath] = prefab; }
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			assetDepth++;
			try
			{
				GameObject root = new GameObject(name);
				build(root);
				return root;
			}
			finally { assetDepth--; }
		}

		internal static int SceneIndex(string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes) if (s.Value.Key == name) return s.Key;
			return -1;
		}
		internal static void RequestLoad(int index, string what)
		{
			if (scenes.ContainsKey(index)) pendingLoad = index;
			else Debug.LogError("Level '" + what + "' couldn't be loaded because it has not been added to the build settings.");
		}

		public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }

		public static void Step()
		{
			if (pendingLoad >= 0) LoadNow();
			float dt = frameTime * Time.timeScale;
			Time.frameCount++;
			Time.deltaTime = dt;
			Time.now += dt;
			Time.realtimeSinceStartup += frameTime;
			RunStarts();
			fixedTime += dt;
			for (int steps = 0; Time.fixedDeltaTime > 0f && fixedTime >= Time.fixedDeltaTime - 1e-6; steps++)
			{
				// At most ten fixed steps run in one frame, and any time still left over is
				// dropped; Unity instead limits catch-up through Time.maximumDeltaTime.
				if (steps == 10) { fixedTime = 0; break; }
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Call("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.deltaTime = dt;
			}
			if (Time.fixedDeltaTime <= 0f) fixedTime = 0;
			Call("Update");
			RunInvokes();
			RunRoutines();
			Call("LateUpdate");
			List<Pending> due = destroyQueue.FindAll(p => p.time <= Time.time);
			destroyQueue.RemoveAll(p => p.time <= Time.time);
			foreach (Pending p in due) DestroyNow(p.target);
			Cleanup();
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && (object)g.transform.parent == null) DestroyNow(g);
			objects.Clear();
			behaviours.Clear();
			invokes.Clear();
			routines.Clear();
			destroyQueue.Clear();
			pendingLoad = loadedLevel = -1;
			loadedLevelName = "";
			quitRequested = false;
			fixedTime = 0;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			logLines.Clear();
		}

		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnApplicationPause", paused);
		}

		static void LoadNow()
		{
			int index = pendingLoad;
			pendingLoad = -1;
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && (object)g.transform.parent == null && !g.dontDestroy) DestroyNow(g);
			Cleanup();
			loadedLevel = index;
			loadedLevelName = scenes[index].Key;
			Time.levelLoadTime = Time.now;
			building = true;
			try { scenes[index].Value(); }
			finally { building = false; }
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components.ToArray()) Refresh(c);
		}

		static void Cleanup()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (!mb.live || mb.started) continue;
					mb.started = true;
					any = true;
					Send(mb, "Start", null);
				}
				if (!any) break;
			}
		}

		static void Call(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.live && mb.started) Send(mb, message, null);
		}

		static void RunInvokes()
		{
			List<Invocation> due = invokes.FindAll(i => i.time <= Time.time);
			due.Sort((a, b) => a.time.CompareTo(b.time));
			foreach (Invocation i in due)
			{
				if (!invokes.Remove(i) || i.owner.destroyed || i.owner.gameObject.isAsset || !i.owner.gameObject.activeInHierarchy) continue;
				if (!Send(i.owner, i.method, null)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// Lifecycle: Awake once the object is active in a scene, then OnEnable/OnDisable whenever active-and-enabled changes.
		internal static void Refresh(Component c)
		{
			GameObject g = c.go;
			if (c.destroyed || g.isAsset || building) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (!c.awoken && g.activeInHierarchy)
			{
				c.awoken = true;
				if (mb != null)
				{
					behaviours.Add(mb);
					Send(mb, "Awake", null);
					if (c.destroyed) return;
				}
			}
			bool act = g.activeInHierarchy;
			bool on = c.awoken && act && (!(c is Behaviour) || ((Behaviour)c).enabledFlag);
			if (on == c.live) return;
			c.live = on;
			version++;
			if (mb == null) return;
			if (!act) routines.RemoveAll(r => r.owner == (object)mb);
			Send(mb, on ? "OnEnable" : "OnDisable", null);
		}

		internal static void RefreshTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) Refresh(c);
			foreach (Transform child in g.transform.children.ToArray()) RefreshTree(child.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			GameObject g = o as GameObject;
			Component comp = o as Component;
			if (g != null)
			{
				foreach (Component c in g.components.ToArray()) Kill(c);
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				g.transform.Attach(null);
				g.destroyed = true;
			}
			else if (comp != null)
			{
				if (comp is Transform) return;
				Kill(comp);
				comp.go.components.Remove(comp);
			}
			else o.destroyed = true;
			version++;
		}

		static void Kill(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && c.live) Send(mb, "OnDisable", null);
			c.live = false;
			if (mb != null && c.awoken) Send(mb, "OnDestroy", null);
			c.destroyed = true;
		}

		// Sends a message by name to every MonoBehaviour of an active object, enabled or not; true when one had the method.
		internal static bool SendToObject(GameObject g, string message, object arg)
		{
			bool found = false;
			if (!g.activeInHierarchy) return false;
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && !mb.destroyed) found |= Send(mb, message, arg);
			}
			return found;
		}

		internal static bool Send(MonoBehaviour mb, string message, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
				args = new object[] { arg == null && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : arg };
			try
			{
				IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return true;
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= 1) { found = m; break; }
			byName[name] = found;
			return found;
		}

		static void LogException(Exception e) { Log(e.ToString()); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy || owner.gameObject.isAsset)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		// Runs a coroutine to its next yield: 0/null waits a frame, a Coroutine its end; an IEnumerator runs nested.
		static void Advance(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); break; }
				if (!more) { r.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				// Any other yielded value, such as a WaitForSeconds, resumes on the next frame
				// here, unlike Unity, where WaitForSeconds waits out its seconds.
				r.waitFor = y as Coroutine;
				r.resumeFrame = Time.frameCount + 1;
				return;
			}
			r.handle.done = true;
			routines.Remove(r);
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r)) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (Time.frameCount < r.resumeFrame || (r.waitFor != null && !r.waitFor.done)) continue;
				Advance(r);
			}
		}
	}
}
