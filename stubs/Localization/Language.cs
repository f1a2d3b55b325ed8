// Stand-in for the Localization package (Language.Get): looks the key up in the current language's table,
// a JSON object of key to text in Resources/Languages/<language>.txt; a missing key shows as itself.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class Language {
	public static string Current = "en";
	static string _loaded;
	static Dictionary<string, string> _table;

	public static string Get(string key) {
		if (_loaded != Current) {
			var file = Resources.Load<TextAsset>("Languages/" + Current);
			_table = file == null ? new Dictionary<string, string>() : JsonSerializer.Deserialize<Dictionary<string, string>>(file.text);
			_loaded = Current;
		}
		return key != null && _table.TryGetValue(key, out string text) ? text : key;
	}
}
