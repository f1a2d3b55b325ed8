/*
 * Logs one Flurry event named by the title, with app, level, detail and device id as its
 * parameters.
 */
using System.Collections.Generic;

public static class RemoteEventLogger {
	public static void LogEvent(string app, string level, string title, string detail, string deviceId) {
		FlurryAndroid.logEvent(title, new Dictionary<string, string> {
			{ "app", app }, { "level", level }, { "detail", detail }, { "deviceId", deviceId }
		});
	}
}
