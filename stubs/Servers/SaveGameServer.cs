// Stand-in for the game's save-game backup server (getDinoDefenderSlot.php, PlayerSettingsManagerBehaviour):
// keeps slots by name and password (the password is posted as a form field, the rest is in the query).
// action=save stores the json under a free name ("OK"), a taken name answers "ERROR"; action=select
// answers "#N" (restores left, this one included) and the escaped json, "#0" once three restores are
// used, and "ERROR" for an unknown name or a wrong password.
// The host registers it: WWW.Servers["savegames.example"] = new SaveGameServer().Handle.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SaveGameServer {
	public const int MaxRestores = 3;

	class Backup {
		public string Pass, Json;
		public int Restores;
	}
	readonly Dictionary<string, Backup> _backups = new Dictionary<string, Backup>();

	public int Count { get { return _backups.Count; } }

	public WebResponse Handle(Uri uri, WWWForm form) {
		if (!uri.AbsolutePath.EndsWith("/getDinoDefenderSlot.php")) return new WebResponse { Error = "404 Not Found" };
		Dictionary<string, string> q = uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)
			.Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "");
		if (form != null) foreach (KeyValuePair<string, string> f in form.Fields) q[f.Key] = f.Value;
		q.TryGetValue("name", out string name);
		q.TryGetValue("pass", out string pass);
		q.TryGetValue("action", out string action);
		if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pass)) return new WebResponse { Text = "ERROR: name and pass needed" };
		_backups.TryGetValue(name, out Backup b);
		if (action == "save") {
			if (b != null) return new WebResponse { Text = "ERROR: name taken" };
			if (!q.TryGetValue("json", out string json) || json == "") return new WebResponse { Text = "ERROR: no json" };
			_backups[name] = new Backup { Pass = pass, Json = json };
			return new WebResponse { Text = "OK" };
		}
		if (action == "select") {
			if (b == null || b.Pass != pass) return new WebResponse { Text = "ERROR: wrong name or pass" };
			int left = MaxRestores - b.Restores;
			if (left <= 0) return new WebResponse { Text = "#0" };
			b.Restores++;
			return new WebResponse { Text = "#" + left + Uri.EscapeDataString(b.Json) };
		}
		return new WebResponse { Text = "ERROR: unknown action" };
	}
}
