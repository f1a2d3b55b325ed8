// Stand-in for the Unity engine (GameObject): not the engine, a plain replacement that lets the game's scripts run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	/// <summary>
	/// Holds the components in a list led by the Transform and registers each new object with Host,
	/// which makes every engine call into the scripts.
	/// </summary>
	public sealed class GameObject : Object {
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _keepOnLoad;
		internal bool _isAsset;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			Host.Register(this);
			AddComponent(typeof(Transform));
		}
		public GameObject(string name, params Type[] components) : this(name) {
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return (Transform) _components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy {
			get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool CompareTag(string t) { return tag == t; }
		internal bool InScene { get { return !_destroyed && !transform.root.gameObject._isAsset; } }

		public void SetActive(bool value) {
			if (_activeSelf == value) return;
			_activeSelf = value;
			Host.Refresh(this);
		}

		public Component AddComponent(Type type) {
			if (type == typeof(Transform) && _components.Count > 0) return transform;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r._type) == null) AddComponent(r._type);
			var c = (Component) Activator.CreateInstance(type);
			c._gameObject = this;
			_components.Add(c);
			Host.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T) AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return _components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed); }
		internal Component GetComponent(Type type, int index) {
			return _components.Where(c => c.GetType() == type).ElementAtOrDefault(index);
		}
		public T GetComponent<T>() { return (T) (object) GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return _components.FirstOrDefault(c => c.GetType().Name == type && !c._destroyed); }
		public Component[] GetComponents(Type type) { return _components.Where(c => type.IsInstanceOfType(c) && !c._destroyed).ToArray(); }
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return (T) (object) GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
			var found = new List<Component>();
			Collect(this, type, includeInactive, found);
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found) {
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.GetComponents(type));
			foreach (Transform c in go.transform._children) Collect(c.gameObject, type, includeInactive, found);
		}

		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string[] parts = name.TrimStart('/').Split('/');
				foreach (GameObject root in Host.SceneObjects().Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy)) {
					Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (parts.Length == 1) return root;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Host.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		/// <summary>
		/// A tag that is not defined is compared here as a plain string, unlike Unity, which throws
		/// for it.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Host.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		/// <summary>
		/// A method that no script here has is skipped silently, unlike Unity, which by default
		/// logs an error for a message with no receiver.
		/// </summary>
		public void SendMessage(string method, object value = null) { Host.Send(this, method, value); }
	}
}
