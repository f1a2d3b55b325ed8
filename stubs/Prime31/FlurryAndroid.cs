// Stand-in for Prime31 Flurry (Android): the analytics service keeps its sessions and logged events.
using System.Collections.Generic;

public static class FlurryAndroid {
	public static readonly List<string> Sessions = new List<string>();
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

	/// <summary>A fresh device: no sessions or events.</summary>
	public static void Reset() {
		Sessions.Clear();
		Events.Clear();
	}

	public static void onStartSession(string apiKey, bool initializeInMainThread, bool enableTestAds) { Sessions.Add(apiKey); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters) {
		Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters));
	}
}
