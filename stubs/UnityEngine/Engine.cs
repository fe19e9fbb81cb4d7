/*
 * Stand-in for the Unity engine's runtime (not Unity's code): the host's side of the engine.
 * The host (example/ and tests/) drives it through this small API:
 *   Engine.Reset()                      start afresh: no objects, scenes, time or input
 *   Engine.AddScene(name, build)        register a scene in build order; build creates its objects
 *   Application.LoadLevel(name|index)   then Step: the level loads at the end of that frame
 *   Engine.Build(action)                create objects outside a scene load, awakened once it returns
 *   Engine.MakePrefab(gameObject)       hold an object outside the scene (no messages, no Find)
 *   Engine.Step(dt) / Engine.Run(s)     run one frame / s seconds of frames at 60 a second
 *   Engine.Press/Release(key), Engine.MouseDown(x, y) / MouseUp(), Engine.Touches
 *   Engine.AddAnimationEvent(animator, trigger, method, delay)
 *   Engine.Errors                       exceptions that the scripts threw, as Unity logs them
 * Each frame: Start, FixedUpdate with the physics step (fixed 1/50 s of scaled time) and its
 * contact messages, Update, coroutines and Invokes, LateUpdate, OnRenderObject, end-of-frame
 * coroutines and screenshots, destruction, then a pending level load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Timer { public object target; public string method; public float due; public bool scaled = true; public int frame = Time.frameCount; }

		static List<GameObject> objects = new List<GameObject>();
		static List<(string name, Action build)> scenes = new List<(string, Action)>();
		static List<Timer> timers = new List<Timer>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<(Object obj, float due)> doomed = new List<(Object, float)>();
		static List<Component> pendingAwake = new List<Component>();
		static List<Action> endOfFrame = new List<Action>();
		static int deferDepth, pendingLevel = -1;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool inFixedUpdate;
		internal static float fixedAccumulator;
		public static List<Exception> Errors = new List<Exception>();

		public static void Reset()
		{
			objects = new List<GameObject>(); scenes.Clear(); timers.Clear(); coroutines.Clear();
			doomed.Clear(); pendingAwake.Clear(); endOfFrame.Clear(); Errors.Clear();
			deferDepth = 0; pendingLevel = -1; inFixedUpdate = false; fixedAccumulator = 0f;
			Time.Reset(); Input.Reset(); Physics2D.Reset(); Application.Reset();
			Camera.ResetAll(); RenderTexture.active = null; Random.InitState(0);
		}

		// ---- scenes ----
		public static void AddScene(string name, Action build) => scenes.Add((name, build));
		internal static bool RequestLevel(int index)
		{
			if (index < 0 || index >= scenes.Count) return false;
			pendingLevel = index;
			return true;
		}
		internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
		static void LoadPending()
		{
			int index = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
			coroutines.RemoveAll(c => c.owner.destroyed || c.owner.gameObject.destroyed);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].name;
			Application.isLoadingLevel = false;
			Time.timeSinceLevelLoad = 0f;
			Build(scenes[index].build);
		}

		public static void Build(Action build)
		{
			deferDepth++;
			try { build(); }
			finally { deferDepth--; }
			FlushAwake();
		}

		public static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
		}

		// ---- objects ----
		internal static void Created(GameObject go) => objects.Add(go);
		internal static IEnumerable<GameObject> Scene() => objects.Where(g => !g.destroyed && !g.isPrefab).ToArray();
		internal static IEnumerable<Object> Live(Type type)
		{
			if (type == typeof(GameObject)) return Scene().Where(g => g.activeInHierarchy);
			return Scene().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
		}

		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			if (deferDepth > 0) pendingAwake.Add(c);
			else Awaken((MonoBehaviour)c);
		}
		static void FlushAwake()
		{
			if (deferDepth > 0) return;
			while (pendingAwake.Count > 0)
			{
				Component[] list = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (MonoBehaviour mb in list) Awaken(mb);
			}
		}
		static void Awaken(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.gameObject.isPrefab || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (go.isPrefab) return;
			if (nowActive) { foreach (MonoBehaviour mb in Subtree(go, true)) Awaken(mb); return; }
			foreach (MonoBehaviour mb in Subtree(go, false))
				if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
			HashSet<GameObject> set = new HashSet<GameObject>(SubtreeObjects(go));
			StopCoroutines(c => set.Contains(c.owner.gameObject));
		}
		static IEnumerable<GameObject> SubtreeObjects(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (GameObject g in SubtreeObjects(child.gameObject)) yield return g;
		}
		// The behaviours whose activity follows this object: children that are inactive themselves stay out.
		static List<MonoBehaviour> Subtree(GameObject go, bool activating)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			void Walk(GameObject g, bool root)
			{
				if (!root && !g.activeSelf) return;
				list.AddRange(g.components.OfType<MonoBehaviour>());
				foreach (Transform child in g.transform.children.ToArray()) Walk(child.gameObject, false);
			}
			Walk(go, true);
			return list;
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? position = null, Quaternion? rotation = null)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Anything that is neither a GameObject nor a Component is returned as is, not copied;
			// Unity's Instantiate makes a new object, so instantiating a material there gives a
			// copy.
			if (source == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			deferDepth++;
			GameObject copy;
			try
			{
				copy = CloneTree(source, null, map);
				copy.name = source.name + "(Clone)";
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
				foreach (var pair in map.ToArray())
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			}
			finally { deferDepth--; }
			FlushAwake();
			return map[original];
		}
		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			if (source.transform.GetType() != typeof(Transform)) copy.AddComponent(source.transform.GetType());
			CopyFields(source.transform, copy.transform, map);
			map[source.transform] = copy.transform;
			if (parent != null) copy.transform.SetParent(parent, false);
			if (!source.activeSelf) copy.SetActive(false);
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component d = copy.GetComponent(c.GetType()) is Component existing && !map.ContainsValue(existing) ? existing : copy.AddComponent(c.GetType());
					map[c] = d;
				}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}
		static readonly Assembly engineAssembly = typeof(Engine).Assembly;
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					bool engineType = t.Assembly == engineAssembly;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object m) ? m : o;
				case Array a:
					Array copy = (Array)a.Clone();
					for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
					return copy;
				case string _: return value;
				case IDictionary _:
				case IList _:
					// Lists and dictionaries are copied with their elements unchanged, so an
					// element pointing into the source tree keeps pointing there. In Unity,
					// Instantiate points such references in a serialized list at the clone's
					// objects, which this stub does only for arrays.
					return Activator.CreateInstance(value.GetType(), value);
			}
			Type type = value.GetType();
			if (type.IsClass && type.IsSerializable)
				return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
			return value;
		}

		// ---- Destroy ----
		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			doomed.Add((obj, Time.time + t));
		}
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
				go.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform destroys its whole object here; Unity refuses and logs an
				// error instead.
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}
		static void DestroyComponent(Component c, bool active)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				if (active && mb.enabled) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			c.destroyed = true;
			timers.RemoveAll(t => t.target == c);
			StopCoroutines(co => co.owner == c);
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methods[(type, name)] = m;
			return m;
		}
		internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			if (hasArg || m.GetParameters().Length > 0)
			{
				MethodInfo withArg = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 1 && (arg == null || arg is string || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
				m = withArg ?? m;
			}
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type p = m.GetParameters()[0].ParameterType;
				// A string argument is converted to the parameter's type (an enum by name,
				// anything else with invariant culture), so the host's click command can pass
				// numbers and enum names; Unity's SendMessage passes the argument unchanged.
				object v = arg is string s && p != typeof(string) && p != typeof(object)
					? (p.IsEnum ? Enum.Parse(p, s) : Convert.ChangeType(s, p, System.Globalization.CultureInfo.InvariantCulture)) : arg;
				args = new[] { v };
			}
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return true;
		}
		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e.ToString());
		}
		internal static void SendMessage(GameObject go, string name, object arg, bool hasArg)
		{
			bool received = false;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				if (!mb.destroyed) received |= Call(mb, name, arg, hasArg);
			if (!received) Debug.LogError("SendMessage " + name + " has no receiver on " + go.name);
		}
		static IEnumerable<MonoBehaviour> Running() =>
			Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(mb => !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy).ToArray();
		static void Broadcast(string name, bool onlyStarted = true)
		{
			foreach (MonoBehaviour mb in Running())
				if ((mb.started || !onlyStarted) && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, name);
		}
		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Running())
				if (!mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					Call(mb, "Start");
				}
		}

		// ---- Invoke, timers and coroutines ----
		internal static void Invoke(MonoBehaviour mb, string method, float time) => timers.Add(new Timer { target = mb, method = method, due = Time.time + time });
		internal static void SendLater(GameObject go, string method, float delay) => timers.Add(new Timer { target = go, method = method, due = Time.time + delay });
		/// <summary>Runs an action of a stand-in (an ad closing, say) at a later frame's timer phase.</summary>
		public static void Later(Action action) => timers.Add(new Timer { target = action, due = Time.realtimeSinceStartup, scaled = false });
		public static void AddAnimationEvent(Animator animator, string trigger, string method, float delay) => animator.events.Add((trigger, method, delay));

		static void RunTimers()
		{
			foreach (Timer t in timers.ToArray())
			{
				if (t.frame == Time.frameCount || t.due > (t.scaled ? Time.time : Time.realtimeSinceStartup) || !timers.Contains(t)) continue;
				timers.Remove(t);
				switch (t.target)
				{
					case MonoBehaviour mb when !mb.destroyed: Call(mb, t.method); break;
					case GameObject go when !go.destroyed && go.activeInHierarchy: SendMessage(go, t.method, null, false); break;
					case Action a:
						try { a(); } catch (Exception e) { Report(e); }
						break;
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = mb, routine = routine };
			Advance(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}
		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines.Where(c => which(c))) c.done = true;
			coroutines.RemoveAll(which);
		}
		static void Advance(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; Report(e); return; }
			object w = c.routine.Current;
			c.waitFor = w is WaitForSeconds s ? (object)(Time.time + s.seconds) : w;
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.lastFrame == Time.frameCount && !(endOfFrame && c.waitFor is WaitForEndOfFrame)) continue;
				bool ready = c.waitFor switch
				{
					null => !endOfFrame,
					float due => !endOfFrame && Time.time >= due,
					WaitForEndOfFrame _ => endOfFrame,
					_ => !endOfFrame,
				};
				if (!ready) continue;
				Advance(c);
				if (c.done) coroutines.Remove(c);
			}
		}
		internal static void AtEndOfFrame(Action a) => endOfFrame.Add(a);

		// ---- the frame ----
		public static void Step(float dt = 1f / 60f)
		{
			Time.BeginFrame(dt);
			Input.BeginFrame();
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				inFixedUpdate = true;
				try
				{
					Broadcast("FixedUpdate");
					Physics2D.Simulate(Time.fixedDeltaTime);
				}
				finally { inFixedUpdate = false; }
			}
			RunStarts();
			Broadcast("Update");
			RunTimers();
			RunCoroutines(false);
			Broadcast("LateUpdate");
			Broadcast("OnRenderObject");
			RunCoroutines(true);
			foreach (Action a in endOfFrame.ToArray()) a();
			endOfFrame.Clear();
			foreach (var d in doomed.ToArray())
				if (d.due <= Time.time) { doomed.Remove(d); DestroyNow(d.obj); }
			if (pendingLevel >= 0) LoadPending();
			Input.EndFrame();
		}
		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (int i = 0, n = (int)Math.Round(seconds / dt); i < n; i++) Step(dt);
		}

		// ---- input from the host ----
		public static void Press(KeyCode key) => Input.Press(key);
		public static void Release(KeyCode key) => Input.Release(key);
		public static void MouseDown(float x, float y) => Input.Mouse(true, new Vector3(x, y, 0f));
		public static void MouseUp() => Input.Mouse(false, Input.mousePosition);
		public static List<Touch> Touches => Input.touches;
	}
}
