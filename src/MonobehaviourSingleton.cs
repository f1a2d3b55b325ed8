/*
 * Keeps one shared T. Each Awake replaces the stored T. When none is stored, Instance searches the
 * scene and then creates a GameObject named after T.
 */
using UnityEngine;

public class MonobehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T _instance;

	public virtual void Awake() {
		T self = this as T;
		if (self != null) {
			_instance = self;
		}
	}

	public static T Instance() {
		if (_instance == null) {
			_instance = (T) FindObjectOfType(typeof(T));
		}
		if (_instance == null) {
			_instance = new GameObject(typeof(T).Name).AddComponent<T>();
		}
		return _instance;
	}
}
