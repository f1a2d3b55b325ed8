// Stand-in for Prime31's shared pieces (MonoBehaviourGUI, Utils) and for the next-frame delivery of device callbacks.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Prime31 {
	public class MonoBehaviourGUI : MonoBehaviour { }

	public static class Utils {
		public static void logObject(object obj) { Debug.Log(JsonSerializer.Serialize(obj)); }
	}

	/// <summary>Runs device callbacks on the next frame, as a plugin answers through the engine's message queue.</summary>
	class NextFrame : MonoBehaviour {
		static NextFrame _runner;
		readonly List<Action> _queue = new List<Action>();

		internal static void Run(Action action) {
			if (!_runner) {
				var go = new GameObject("Prime31.NextFrame");
				DontDestroyOnLoad(go);
				_runner = go.AddComponent<NextFrame>();
			}
			_runner._queue.Add(action);
		}

		void Update() {
			var due = new List<Action>(_queue);
			_queue.Clear();
			foreach (Action a in due) a();
		}
	}
}
