// Stand-in for the Facebook SDK sample helper Util: logging and reading of Graph API answers.
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;

public static class Util {
	public static void Log(string message) { Debug.Log(message); }
	public static void LogError(string message) { Debug.LogError(message); }

	/// <summary>The text fields of a /me answer (id, first_name, ...).</summary>
	public static Dictionary<string, string> DeserializeJSONProfile(string response) {
		var me = (Dictionary<string, object>) Json.Deserialize(response);
		return me.Where(p => p.Value is string).ToDictionary(p => p.Key, p => (string) p.Value);
	}
	/// <summary>The friends of a /me answer that asked for them.</summary>
	public static List<object> DeserializeJSONFriends(string response) {
		var me = (Dictionary<string, object>) Json.Deserialize(response);
		return me.TryGetValue("friends", out object friends) ? (List<object>) ((Dictionary<string, object>) friends)["data"] : new List<object>();
	}
	public static List<object> DeserializeScores(string response) {
		return (List<object>) ((Dictionary<string, object>) Json.Deserialize(response))["data"];
	}
}
