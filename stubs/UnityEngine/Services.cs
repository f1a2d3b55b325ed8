// Stand-in for the Unity engine (Time, Input, Screen, PlayerPrefs, Resources, Application, Debug, ...):
// not the engine, a plain replacement that lets the game's scripts run. The host sets input and screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		/// <summary>
		/// Advances by the host's step, not by wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }
		internal static float _levelLoadTime;
		public static float timeSinceLevelLoad { get { return time - _levelLoadTime; } }
		internal static void Advance(float step) {
			frameCount++;
			deltaTime = step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
		}
		internal static void Reset() { deltaTime = time = realtimeSinceStartup = _levelLoadTime = 0f; frameCount = 0; timeScale = 1f; }
	}

	public enum KeyCode { None, Escape, Space, A, D, S, W, X, UpArrow, DownArrow, Mouse0, Menu }

	/// <summary>Input: the state the host sets; "down" and "up" last one frame.</summary>
	public static class Input {
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static bool GetKey(KeyCode k) { return _held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return _down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return _up.Contains(k); }
		/// <summary>
		/// Only button 0 is kept, so buttons 1 and 2 always read as not pressed here, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int b) { return b == 0 && GetKey(KeyCode.Mouse0); }
		public static bool GetMouseButtonDown(int b) { return b == 0 && GetKeyDown(KeyCode.Mouse0); }
		public static bool GetMouseButtonUp(int b) { return b == 0 && GetKeyUp(KeyCode.Mouse0); }

		/// <summary>The host presses a key (held until KeyUp).</summary>
		public static void KeyDown(KeyCode k) { _held.Add(k); _down.Add(k); }
		public static void KeyUp(KeyCode k) { _held.Remove(k); _up.Add(k); }
		public static void MouseDown(Vector3 position) { mousePosition = position; KeyDown(KeyCode.Mouse0); }
		public static void MouseUp(Vector3 position) { mousePosition = position; KeyUp(KeyCode.Mouse0); }
		internal static void EndFrame() { _down.Clear(); _up.Clear(); }
		internal static void Reset() { _held.Clear(); EndFrame(); mousePosition = Vector3.zero; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen {
		public static int width = 800;
		public static int height = 480;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation = ScreenOrientation.Unknown;
		public static bool fullScreen;
		public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown = true;
	}

	/// <summary>PlayerPrefs kept in a JSON file (Host.PlayerPrefsFile), written on every change.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, JsonElement> _values;
		static Dictionary<string, JsonElement> Values {
			get {
				if (_values != null) return _values;
				_values = File.Exists(Host.PlayerPrefsFile)
					? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Host.PlayerPrefsFile))
					: new Dictionary<string, JsonElement>();
				return _values;
			}
		}
		internal static void Reload() { _values = null; }
		static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) {
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f) {
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "") {
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void Save() {
			string dir = Path.GetDirectoryName(Path.GetFullPath(Host.PlayerPrefsFile));
			Directory.CreateDirectory(dir);
			File.WriteAllText(Host.PlayerPrefsFile, JsonSerializer.Serialize(Values));
		}
	}

	public class TextAsset : Object {
		public string text;
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
	}

	/// <summary>Resources.Load: text files under Resources/ beside the game (Host.ResourcesFolder).</summary>
	public static class Resources {
		public static Object Load(string path) {
			foreach (string ext in new[] { ".txt", ".json", ".bytes", "" }) {
				string file = Path.Combine(Host.ResourcesFolder, path + ext);
				// Only files found under the resources folder give an asset, and it is always a
				// TextAsset; Unity loads any asset type.
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
		public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer, WindowsEditor }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		internal static string _loadedLevelName = "";
		public static string loadedLevelName { get { return _loadedLevelName; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate = -1;
		public static void LoadLevel(string name) { Host.RequestLoad(name); }
		public static void Quit() { Host.QuitRequested = true; }
		internal static void Reset() { _loadedLevelName = ""; internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
	}

	public class UnityException : Exception {
		public UnityException(string message) : base(message) { }
	}

	public static class Debug {
		/// <summary>
		/// Messages go to Host.Log with their kind prefixed, not to a console as in Unity.
		/// </summary>
		static void Write(string kind, object message) { Host.Log.Add(kind + message); }
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("warning: ", message); }
		public static void LogError(object message) { Write("error: ", message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
	}

	public static class SystemInfo {
		/// <summary>
		/// A fixed value in this stub; Unity gives an identifier of the real device.
		/// </summary>
		public static string deviceUniqueIdentifier = "device-0001";
	}

	public static class Gizmos {
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public class Shader : Object {
		/// <summary>
		/// Never gives null in this stub, even for a name that matches no shader; Unity returns
		/// null then.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void WarmupAllShaders() { }
	}
}

namespace UnityEngine {
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
}
