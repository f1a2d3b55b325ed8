/*
 * Passes info, warning and error messages to the matching Unity console log calls.
 */
using UnityEngine;

public static class LoggerManager {
	public static void Info(string message) {
		Debug.Log(message);
	}

	public static void Warning(string message) {
		Debug.LogWarning(message);
	}

	public static void Error(string message) {
		Debug.LogError(message);
	}
}
