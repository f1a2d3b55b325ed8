// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour, coroutines): not the engine, a plain replacement that lets the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Component : Object {
		internal GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } }
		public override string name { get { return _gameObject != null ? _gameObject.name : base.name; } set { if (_gameObject != null) _gameObject.name = value; else base.name = value; } }
		public Transform transform { get { return _gameObject.transform; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return _gameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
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

	public sealed class Coroutine : YieldInstruction {
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal float _waitUntil = -1f;
		internal int _waitFrame = -1;
		internal Coroutine _waitFor;
		internal bool _done;
		internal Coroutine(IEnumerator routine) { _stack.Push(routine); }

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
				// Every other yield, WaitForEndOfFrame included, resumes on the next frame in this
				// stub, whereas Unity resumes WaitForEndOfFrame at the end of the current frame,
				// after rendering.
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
		[NonSerialized] internal bool _awoken, _started, _onEnabled;
		internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine(routine);
			if (c.Step()) _coroutines.Add(c);
			return c;
		}
		/// <summary>By name: the method runs, and what it yields runs as a coroutine (a void method just runs).</summary>
		public void StartCoroutine(string methodName) { Host.Call(this, methodName); }
		public void StartCoroutine(string methodName, object value) { Host.Call(this, methodName, value); }

		internal void RunCoroutines() {
			foreach (Coroutine c in _coroutines.ToArray()) {
				if (!_coroutines.Contains(c)) continue;
				if (!c.Step()) _coroutines.Remove(c);
			}
		}
	}
}
