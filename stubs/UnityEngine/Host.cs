// Stand-in for the Unity engine's player: not the engine. The host (an example or a test) builds scenes
// from code, sets input and steps the player loop with a fixed time step; every call the engine would
// make into the game's scripts (Awake, OnEnable, Start, Update, coroutines, triggers, OnGUI, ...) is made from here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<Component> _pendingAwake = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> _destroyAt = new List<KeyValuePair<Object, float>>();
		static readonly HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		static int _loading;
		static bool _inStep;
		static string _pendingLevel;

		/// <summary>Seconds one Step advances the clock (before Time.timeScale).</summary>
		public static float FixedStep = 0.02f;
		/// <summary>Scenes by name, built by Application.LoadLevel.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>Every line the game logged through Debug.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Where PlayerPrefs are kept, so that a second run continues.</summary>
		public static string PlayerPrefsFile = Path.Combine(AppContext.BaseDirectory, "playerprefs.json");
		internal static readonly string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>The labels of the GUI buttons the person clicks on the next OnGUI pass.</summary>
		public static readonly HashSet<string> ClickedGUI = new HashSet<string>();
		public static bool QuitRequested;

		/// <summary>Quits (every object is destroyed, with OnDisable and OnDestroy) and forgets all clocks and input: a new run of the player.</summary>
		public static void Reset() {
			_loading = 0;
			foreach (GameObject go in _objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
			_objects.Clear(); _pendingAwake.Clear(); _destroyAt.Clear(); _touching.Clear();
			_loading = 0; _inStep = false; _pendingLevel = null;
			Scenes.Clear(); Log.Clear(); ClickedGUI.Clear(); GUI.Typed.Clear(); QuitRequested = false;
			Time.Reset(); Input.Reset(); Application.Reset(); PlayerPrefs.Reload();
		}

		/// <summary>A prefab: an asset that is never awake nor updated; Instantiate copies it into the scene.</summary>
		public static GameObject Prefab(string name) {
			var go = new GameObject(name);
			go._isAsset = true;
			return go;
		}

		/// <summary>While this scope is open, components get Awake/OnEnable only when it closes, as in a scene load.</summary>
		public static IDisposable Loading() { _loading++; return new Scope(); }
		sealed class Scope : IDisposable {
			bool _closed;
			public void Dispose() {
				if (_closed) return;
				_closed = true;
				if (--_loading > 0) return;
				var pending = _pendingAwake.ToList();
				_pendingAwake.Clear();
				foreach (GameObject go in pending.Select(c => c.gameObject).Distinct().ToList()) Refresh(go);
			}
		}

		/// <summary>Builds a scene as the engine loads one: fields set first, then Awake and OnEnable.</summary>
		public static void Build(Action build) { using (Loading()) build(); }

		public static void LoadScene(string level) {
			foreach (GameObject go in _objects.ToList())
				if (go.transform.parent == null && !go._keepOnLoad && !go._isAsset) DestroyNow(go);
			Application._loadedLevelName = level;
			Time._levelLoadTime = Time.time;
			if (Scenes.TryGetValue(level, out Action build)) Build(build);
			else Debug.Log("Host: no scene registered under " + level);
		}
		internal static void RequestLoad(string level) {
			if (_inStep) _pendingLevel = level;
			else LoadScene(level);
		}

		/// <summary>One frame of the player loop.</summary>
		public static void Step() {
			Time.Advance(FixedStep);
			_inStep = true;
			try {
				foreach (MonoBehaviour mb in Behaviours()) {
					if (mb._started || !mb.isActiveAndEnabled) continue;
					mb._started = true;
					Call(mb, "Start");
				}
				foreach (MonoBehaviour mb in Behaviours()) if (mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
				foreach (GameObject go in SceneObjects()) if (go.activeInHierarchy) foreach (Rigidbody rb in go._components.OfType<Rigidbody>()) rb.Simulate();
				Triggers();
				if (Input.GetMouseButtonDown(0) && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
					Send(hit.collider.gameObject, "OnMouseDown", null);
				foreach (MonoBehaviour mb in Behaviours()) if (mb.isActiveAndEnabled && mb._started) Call(mb, "Update");
				foreach (MonoBehaviour mb in Behaviours()) mb.RunCoroutines();
				foreach (MonoBehaviour mb in Behaviours()) if (mb.isActiveAndEnabled && mb._started) Call(mb, "LateUpdate");
				if (Camera.main != null) foreach (MonoBehaviour mb in Behaviours()) if (mb.isActiveAndEnabled && mb.GetComponent<Renderer>() is Renderer r && r.isVisible) Call(mb, "OnWillRenderObject");
				GUI.Drawn.Clear();
				foreach (MonoBehaviour mb in Behaviours()) if (mb.isActiveAndEnabled && mb._started) Call(mb, "OnGUI");
				ClickedGUI.Clear();
				foreach (var d in _destroyAt.ToList()) if (d.Value <= Time.time) { _destroyAt.Remove(d); DestroyNow(d.Key); }
			} finally {
				_inStep = false;
				Input.EndFrame();
			}
			if (_pendingLevel != null) { string level = _pendingLevel; _pendingLevel = null; LoadScene(level); }
		}
		public static void Steps(int frames) { for (int i = 0; i < frames; i++) Step(); }
		/// <summary>Steps until the game clock (scaled time) has advanced by seconds, or until the frame limit.</summary>
		public static void RunFor(float seconds, int maxFrames = 100000) {
			float end = Time.time + seconds;
			for (int i = 0; i < maxFrames && Time.time < end - 1e-5f; i++) Step();
		}
		/// <summary>Steps until the condition holds; false if it never did within maxFrames.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 100000) {
			for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Step(); }
			return condition();
		}

		internal static void Register(GameObject go) { _objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() { return _objects.Where(g => g.InScene).ToList(); }
		static List<MonoBehaviour> Behaviours() {
			return _objects.Where(g => g.InScene && g.activeInHierarchy).SelectMany(g => g._components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void Added(Component c) {
			if (_loading > 0) _pendingAwake.Add(c);
			else if (c is MonoBehaviour mb) Refresh(mb);
		}

		/// <summary>Brings the engine messages of a subtree in step with its active and enabled state.</summary>
		internal static void Refresh(GameObject go) {
			if (go._destroyed) return;
			foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToList()) Refresh(mb);
			foreach (Transform t in go.transform._children.ToList()) Refresh(t.gameObject);
		}
		internal static void Refresh(MonoBehaviour mb) {
			GameObject go = mb.gameObject;
			if (mb._destroyed || !go.InScene || _loading > 0) return;
			if (!mb._awoken && go.activeInHierarchy) { mb._awoken = true; Call(mb, "Awake"); }
			bool on = mb._awoken && mb.isActiveAndEnabled && !mb._destroyed;
			if (on && !mb._onEnabled) { mb._onEnabled = true; Call(mb, "OnEnable"); }
			else if (!on && mb._onEnabled) {
				mb._onEnabled = false;
				if (!go.activeInHierarchy) mb._coroutines.Clear();
				Call(mb, "OnDisable");
			}
		}

		internal static void DestroyLater(Object obj, float t) {
			if (t <= 0f && !_inStep) DestroyNow(obj);
			else _destroyAt.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		internal static void DestroyNow(Object obj) {
			if (ReferenceEquals(obj, null) || obj._destroyed) return;
			if (obj is GameObject go) {
				foreach (Transform c in go.transform._children.ToList()) DestroyNow(c.gameObject);
				foreach (Component c in go._components.ToList()) DestroyNow(c);
				go._destroyed = true;
				go.transform.SetParent(null, false);
				_objects.Remove(go);
			} else if (obj is Component c) {
				if (c is MonoBehaviour mb) {
					if (mb._onEnabled) { mb._onEnabled = false; Call(mb, "OnDisable"); }
					if (mb._awoken) Call(mb, "OnDestroy");
					mb._coroutines.Clear();
				}
				c._destroyed = true;
				if (!(c is Transform)) c.gameObject._components.RemoveAll(x => ReferenceEquals(x, c));
			} else obj._destroyed = true;
		}

		/// <summary>Calls an engine message or a named method on a script, as the engine does by name.</summary>
		internal static object Call(MonoBehaviour mb, string method, params object[] args) {
			MethodInfo m = Find(mb.GetType(), method, args.Length);
			if (m == null) return null;
			object[] call = m.GetParameters().Length == 0 ? null : m.GetParameters().Select((p, i) => i < args.Length ? args[i] : null).ToArray();
			try {
				object result = m.Invoke(mb, call);
				if (result is IEnumerator e) mb.StartCoroutine(e);
				return result;
			} catch (TargetInvocationException ex) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				throw;
			}
		}
		/// <summary>The most derived method of that name, one taking the given number of arguments first.</summary>
		static MethodInfo Find(Type type, string method, int argc) {
			if (_methods.TryGetValue((type, method + argc), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == method)
					.OrderBy(m => m.GetParameters().Length != argc).FirstOrDefault();
			return _methods[(type, method + argc)] = found;
		}
		internal static void Send(GameObject go, string method, object value) {
			foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToList()) Call(mb, method, value);
		}

		static void Triggers() {
			var colliders = SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g._components.OfType<Collider>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					if (_touching.Contains((a, b))) continue;
					Send(a.gameObject, "OnTriggerEnter", b);
					if (b) Send(b.gameObject, "OnTriggerEnter", a);
				}
			}
			_touching.Clear();
			_touching.UnionWith(now);
		}
	}
}
