// Stand-in for HOTween (Holoville.HOTween.HOTween): To and From tween a named field or property (float, Vector3, Color)
// of a target linearly over time; an object kept across scene loads advances every tween each frame by Time.deltaTime.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween {

	public static class HOTween {
		static TweenRunner _runner;

		public static void To(object target, float duration, string property, object endValue, bool isRelative = false) {
			Add(target, duration, property, endValue, isRelative, false);
		}
		/// <summary>Jumps to the given value and tweens back to the current one.</summary>
		public static void From(object target, float duration, string property, object fromValue, bool isRelative = false) {
			Add(target, duration, property, fromValue, isRelative, true);
		}

		static void Add(object target, float duration, string property, object value, bool isRelative, bool from) {
			if (!_runner) {
				var go = new GameObject("HOTween");
				Object.DontDestroyOnLoad(go);
				_runner = go.AddComponent<TweenRunner>();
			}
			var t = new Tween { _target = target, _duration = duration };
			PropertyInfo p = target.GetType().GetProperty(property);
			FieldInfo f = target.GetType().GetField(property);
			object now = p != null ? p.GetValue(target) : f.GetValue(target);
			t._set = v => { if (p != null) p.SetValue(target, v); else f.SetValue(target, v); };
			object other = isRelative ? Lerp(now, value, 1f, true) : value;
			t._start = from ? other : now;
			t._end = from ? now : other;
			if (from) t._set(t._start);
			_runner._tweens.Add(t);
		}

		/// <summary>a + (b - a) * t, or a + b * t when relative.</summary>
		static object Lerp(object a, object b, float t, bool relative = false) {
			if (a is float f) return f + ((float) b - (relative ? 0f : f)) * t;
			if (a is Vector3 v) return v + ((Vector3) b - (relative ? Vector3.zero : v)) * t;
			Color c = (Color) a;
			return c + ((Color) b - (relative ? new Color(0, 0, 0, 0) : c)) * t;
		}

		sealed class Tween {
			internal object _target, _start, _end;
			internal float _duration, _time;
			internal System.Action<object> _set;

			/// <summary>False once the tween has finished or its target is gone.</summary>
			internal bool Advance(float dt) {
				if (_target is Object o && !o) return false;
				_time += dt;
				float k = _duration > 0f ? Mathf.Clamp01(_time / _duration) : 1f;
				_set(Lerp(_start, _end, k));
				return k < 1f;
			}
		}

		sealed class TweenRunner : MonoBehaviour {
			internal readonly List<Tween> _tweens = new List<Tween>();
			void Update() { _tweens.RemoveAll(t => !t.Advance(Time.deltaTime)); }
		}
	}
}
