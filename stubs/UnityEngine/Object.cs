// Stand-in for the Unity engine (UnityEngine.Object): not the engine, a plain replacement that lets the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		private static int _nextId = 1;
		private readonly int _id = _nextId++;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }
		internal bool _destroyed;

		/// <summary>
		/// Gives the type's short name after the object name, such as "Cube (GameObject)"; Unity
		/// gives the full type name, such as "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && IsNull(this)); }
		public override int GetHashCode() { return _id; }

		public static T Instantiate<T>(T original) where T : Object { return (T) Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T) Cloner.Clone(original, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) return;
			Host.DestroyLater(obj, t);
		}
		public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject._keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T) FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type) {
			var found = new List<Object>();
			foreach (GameObject go in Host.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go._components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	/// <summary>Instantiate: a deep copy of a GameObject tree; references inside the copy point into the copy.</summary>
	static class Cloner {
		public static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			if (original is GameObject go) return CloneTree(go, position, rotation);
			if (original is Component c) return CloneTree(c.gameObject, position, rotation).GetComponent(c.GetType(), c.gameObject._components.Where(x => x.GetType() == c.GetType()).ToList().IndexOf(c));
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var copy = (Object) Activator.CreateInstance(original.GetType());
			CopyFields(original, copy, new Dictionary<object, object>());
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CloneTree(GameObject original, Vector3? position, Quaternion? rotation) {
			var map = new Dictionary<object, object>();
			var pending = new List<Component>();
			GameObject copy;
			using (Host.Loading()) {
				copy = CopyObject(original, null, map, pending);
				foreach (Component c in pending) CopyFields(FindOriginal(map, c), c, map);
				copy.name = original.name + "(Clone)";
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			}
			return copy;
		}

		static object FindOriginal(Dictionary<object, object> map, object copy) {
			foreach (var kv in map) if (ReferenceEquals(kv.Value, copy)) return kv.Key;
			return null;
		}

		static GameObject CopyObject(GameObject original, Transform parent, Dictionary<object, object> map, List<Component> pending) {
			var go = new GameObject(original.name);
			map[original] = go;
			go.tag = original.tag;
			go._activeSelf = original._activeSelf;
			map[original.transform] = go.transform;
			go.transform.SetLocal(original.transform);
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Component c in original._components) {
				if (c is Transform) continue;
				Component nc = go.AddComponent(c.GetType());
				map[c] = nc;
				pending.Add(nc);
			}
			foreach (Transform child in original.transform._children.ToList()) CopyObject(child.gameObject, go.transform, map, pending);
			return go;
		}

		static bool Serialized(FieldInfo f) {
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly) return false;
			if (f.GetCustomAttribute<NonSerializedAttribute>() != null) return false;
			return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null || f.DeclaringType.Assembly == typeof(Object).Assembly;
		}

		internal static void CopyFields(object from, object to, Dictionary<object, object> map) {
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!Serialized(f) || f.Name == "_gameObject" || f.Name == "_id") continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map) {
			if (v == null) return null;
			if (v is Object uo) return map.TryGetValue(uo, out object mapped) ? mapped : uo;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Array a) {
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList list && t.IsGenericType) {
				var nl = (IList) Activator.CreateInstance(t);
				foreach (object e in list) nl.Add(CopyValue(e, map));
				return nl;
			}
			if (t.GetCustomAttribute<SerializableAttribute>() != null && !(v is Delegate) && t.GetConstructor(Type.EmptyTypes) != null) {
				object n = Activator.CreateInstance(t);
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type _type;
		public RequireComponent(Type type) { _type = type; }
	}
}
