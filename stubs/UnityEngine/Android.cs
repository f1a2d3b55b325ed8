// Stand-in for the Unity engine's Java bridge: there is no Java VM. A static call on an AndroidJavaClass goes to
// the stand-in object registered under that Java class name, whose public method of the same name is called.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class AndroidJavaObject : IDisposable {
		/// <summary>Stand-ins of Java classes by their full name.</summary>
		public static readonly Dictionary<string, object> JavaClasses = new Dictionary<string, object>();
		protected readonly object _target;
		protected AndroidJavaObject(object target) { _target = target; }
		public AndroidJavaObject(string className, params object[] args) {
			JavaClasses.TryGetValue(className, out _target);
		}
		object Invoke(string method, object[] args) {
			if (_target == null) throw new Exception("java.lang.ClassNotFoundException");
			MethodInfo m = _target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + method);
			return m.Invoke(_target, args);
		}
		public void CallStatic(string method, params object[] args) { Invoke(method, args); }
		public T CallStatic<T>(string method, params object[] args) { return Wrap<T>(Invoke(method, args)); }
		public T GetStatic<T>(string field) {
			if (_target == null) throw new Exception("java.lang.ClassNotFoundException");
			PropertyInfo p = _target.GetType().GetProperty(field);
			FieldInfo f = _target.GetType().GetField(field);
			return Wrap<T>(p != null ? p.GetValue(_target) : f?.GetValue(_target));
		}
		static T Wrap<T>(object value) {
			if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject)) return (T) (object) new AndroidJavaObject(value);
			return value == null ? default(T) : (T) Convert.ChangeType(value, typeof(T));
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
}
