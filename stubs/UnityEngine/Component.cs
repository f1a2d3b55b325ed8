// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour, coroutines): not the engine, a plain replacement that lets the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Component : Object {
		internal GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } }
		public override string name { get { return _gameObject != null ? _gameObject.name : base.name; } set { if (_gameObject != null) _gameObject.name = value; else base.name = value; } }
		public Transform transform { get { return _gameObject.transform; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return _gameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public bool CompareTag(string t) { return _gameObject.CompareTag(t); }
		public void SendMessage(string method, object value = null) { _gameObject.SendMessage(method, value); }
	}

	public class Behaviour : Component {
		internal bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb) Host.Refresh(mb);
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && _gameObject.activeInHierarchy; } }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction {
		internal float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal readonly MonoBehaviour _owner;
		internal readonly string _method;
		internal float _waitUntil = -1f;
		internal int _waitFrame = -1;
		internal Coroutine _waitFor;
		internal bool _done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method) { _owner = owner; _stack.Push(routine); _method = method; }

		/// <summary>Runs the routine until its next yield; false once it has finished.</summary>
		internal bool Step() {
			while (_stack.Count > 0) {
				if (_waitFor != null && !_waitFor._done) return true;
				if (_waitUntil >= 0 && Time.time < _waitUntil) return true;
				if (_waitFrame >= 0 && Time.frameCount < _waitFrame) return true;
				_waitFor = null; _waitUntil = -1; _waitFrame = -1;
				IEnumerator top = _stack.Peek();
				if (!top.MoveNext()) { _stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { _stack.Push(nested); continue; }
				if (y is WaitForSeconds w) _waitUntil = Time.time + w._seconds;
				else if (y is Coroutine c) _waitFor = c;
				else _waitFrame = Time.frameCount + 1;
				return true;
			}
			_done = true;
			return false;
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool _awoken, _started, _onEnabled;
		internal readonly List<Coroutine> _coroutines = new List<Coroutine>();
		internal readonly List<KeyValuePair<string, float>> _invokes = new List<KeyValuePair<string, float>>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) throw new MissingMethodException(GetType().Name, methodName);
			object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return result is IEnumerator e ? Begin(e, methodName) : null;
		}
		Coroutine Begin(IEnumerator routine, string method) {
			var c = new Coroutine(this, routine, method);
			if (c.Step()) _coroutines.Add(c);
			return c;
		}
		public void StopCoroutine(string methodName) { _coroutines.RemoveAll(c => c._method == methodName); }
		public void StopCoroutine(Coroutine routine) { _coroutines.Remove(routine); }

		internal void RunCoroutines() {
			foreach (Coroutine c in _coroutines.ToArray()) {
				if (!_coroutines.Contains(c)) continue;
				if (!c.Step()) _coroutines.Remove(c);
			}
		}

		public void Invoke(string methodName, float time) { _invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time)); }
		public void CancelInvoke() { _invokes.Clear(); }
		public void CancelInvoke(string methodName) { _invokes.RemoveAll(i => i.Key == methodName); }
		internal void RunInvokes() {
			foreach (var i in _invokes.ToArray()) {
				if (Time.time < i.Value) continue;
				_invokes.Remove(i);
				Host.Call(this, i.Key);
			}
		}
	}
}
