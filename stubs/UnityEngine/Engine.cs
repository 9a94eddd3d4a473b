// Stand-in for the Unity engine, the host's side (members Unity does not have): scenes, the
// frame loop and a reset for tests; also the lifecycle calls by reflection that Unity makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static bool quit;                                          // set by Application.Quit
		public static readonly List<string> openedURLs = new List<string>(); // by Application.OpenURL

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool inFrame;
		static List<MonoBehaviour> building;
		static string pendingLevel;
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Registers a scene; its index is Application.loadedLevel. Application.LoadLevel runs
		// the builder, and the scene's behaviours get Awake/OnEnable once it is built.
		public static void AddScene (string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		// One frame: time, input edges, pending Starts, FixedUpdate, triggers, Update, coroutines,
		// animation events, LateUpdate, then the frame's destroys and a level load asked for during it.
		public static void Frame (float deltaTime) {
			inFrame = true;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			Time.timeSinceLevelLoad += deltaTime;
			Time.frameCount++;
			Input.Latch();
			foreach (MonoBehaviour b in Live()) Begin(b);
			foreach (MonoBehaviour b in Live()) { Begin(b); Call(b, "FixedUpdate"); }
			Physics.Triggers();
			foreach (MonoBehaviour b in Live()) { Begin(b); Call(b, "Update"); }
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.frame < Time.frameCount && Time.time >= c.until && (c.wait == null || c.wait.done)) Step(c);
			Animation.Tick();
			foreach (MonoBehaviour b in Live()) { Begin(b); Call(b, "LateUpdate"); }
			inFrame = false;
			foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
			pendingDestroy.Clear();
			if (pendingLevel != null) { string n = pendingLevel; pendingLevel = null; Load(n); }
		}

		// Destroys every object (DontDestroyOnLoad ones too), forgets the scenes, clears
		// PlayerPrefs and input. Time runs on, as the game keeps times in statics.
		public static void Reset () {
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			objects.Clear(); pendingDestroy.Clear(); coroutines.Clear(); Animation.running.Clear(); scenes.Clear(); openedURLs.Clear();
			pendingLevel = null; building = null; inFrame = quit = false;
			Physics.Clear(); Input.Clear(); PlayerPrefs.DeleteAll();
			Time.deltaTime = Time.timeSinceLevelLoad = 0;
			Application.loadedLevel = 0;
		}

		internal static void LoadLevel (string name) {
			if (scenes.FindIndex(s => s.Key == name) < 0)
				Debug.Log("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			else if (inFrame) pendingLevel = name;
			else Load(name);
		}

		static void Load (string name) {
			int i = scenes.FindIndex(s => s.Key == name);
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyNow(go);
			Time.timeSinceLevelLoad = 0;
			Application.loadedLevel = i;
			building = new List<MonoBehaviour>();
			scenes[i].Value();
			List<MonoBehaviour> built = building;
			building = null;
			foreach (MonoBehaviour b in built) if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
		}

		static IEnumerable<MonoBehaviour> Live () {
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.comps.ToArray())
					if (c is MonoBehaviour b && b.on && !b.destroyed && go.activeInHierarchy) yield return b;
		}

		static void Begin (MonoBehaviour b) {
			if (b.started) return;
			b.started = true;
			if (Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
		}

		internal static void Wake (MonoBehaviour b) {
			if (building != null) { if (!building.Contains(b)) building.Add(b); return; }
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.on && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void Step (Coroutine c) {
			bool more = false;
			if (c.owner && c.owner.gameObject.activeInHierarchy)
				try { more = c.routine.MoveNext(); } catch (Exception e) { Debug.Log(e); }
			if (!more) {
				c.done = true;
				coroutines.Remove(c);
				foreach (Coroutine p in coroutines.ToArray()) if (p.wait == c) Step(p);
				return;
			}
			object y = c.routine.Current;
			c.frame = Time.frameCount;
			c.until = y is WaitForSeconds w ? Time.time + w.seconds : 0;
			c.wait = y as Coroutine;
		}

		internal static void DestroyNow (Object o) {
			if (o.destroyed || o is Transform) return;
			if (o is GameObject go) {
				List<GameObject> all = go.Hierarchy();
				var active = all.ConvertAll(g => g.activeInHierarchy);
				for (int i = 0; i < all.Count; i++)
					foreach (Component c in all[i].comps.ToArray())
						if (c is MonoBehaviour b) {
							if (active[i] && b.on) Call(b, "OnDisable");
							if (b.awoken) Call(b, "OnDestroy");
						}
				foreach (GameObject g in all) {
					g.destroyed = true;
					foreach (Component c in g.comps) c.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.p != null) go.transform.p.children.Remove(go.transform);
			} else if (o is Component k) {
				if (k is MonoBehaviour b) {
					if (b.on && b.awoken && k.gameObject.activeInHierarchy) Call(b, "OnDisable");
					if (b.awoken) Call(b, "OnDestroy");
				}
				k.gameObject.comps.Remove(k);
			}
			o.destroyed = true;
		}

		// Lifecycle and trigger messages: private and inherited methods too.
		internal static object Call (Object target, string name, object arg = null) {
			var key = (target.GetType(), name);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) methods[key] = m = Find(key.Item1, name, arg);
			return m == null ? null : Invoke(target, m, arg);
		}

		// The most derived method of that name taking nothing, or taking the argument given.
		internal static MethodInfo Find (Type t, string name, object arg) {
			for (; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || ps.Length == 1 && arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) return m;
				}
			return null;
		}

		// As Unity, an exception in a script is logged and the frame goes on.
		internal static object Invoke (object target, MethodInfo m, object arg) {
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException); return null; }
		}
	}
}
