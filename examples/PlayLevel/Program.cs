using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays one level as a person would: sets the slot from the arguments, loads `testscene`, taps where
/// the dinos are (and drags specials onto them), prints what happens, then the results screen.
/// Arguments: [--level N] [--slot N] [--no-shoot] [--specials] [--weapon N] [--grenade N] [--poison N]
/// [--tazer N] [--upgrade TYPE=N]... [--prefs FILE] [--seconds N]
/// </summary>
public static class Program {
	public static int Main(string[] args) {
		var options = new Dictionary<string, string>();
		var upgrades = new List<string>();
		for (int i = 0; i < args.Length; i++) {
			string key = args[i].TrimStart('-');
			bool flag = i + 1 >= args.Length || args[i + 1].StartsWith("--");
			string value = flag ? "true" : args[++i];
			if (key == "upgrade") upgrades.Add(value); else options[key] = value;
		}
		string Get(string key, string fallback) { return options.TryGetValue(key, out string v) ? v : fallback; }
		int slotNr = int.Parse(Get("slot", "0"));

		Host.PlayerPrefsFile = Path.GetFullPath(Get("prefs", Path.Combine(Path.GetTempPath(), "playlevel-prefs.json")));
		Host.Reset();
		PlayerSlotSettings slot = new GameObject("Setup").AddComponent<PlayerSettingsManagerBehaviour>().GetSlot(slotNr);
		slot._level = int.Parse(Get("level", "1"));
		slot._selectedWeapon = int.Parse(Get("weapon", "0"));
		slot._selectedGrenade = int.Parse(Get("grenade", "0"));
		slot._selectedPoison = int.Parse(Get("poison", "0"));
		slot._selectedTazer = int.Parse(Get("tazer", "0"));
		foreach (string u in upgrades) {
			string[] kv = u.Split('=');
			slot.GetProperty((UpgradableType) Enum.Parse(typeof(UpgradableType), kv[0])).Value = int.Parse(kv[1]);
		}
		UnityEngine.Object.FindObjectOfType<PlayerSettingsManagerBehaviour>().SaveSlot(slotNr);
		Console.WriteLine("Slot " + slotNr + ": level " + slot._level + ", coins " + slot._coins + ", crystals " + slot._gas);

		LevelScene.Start(slotNr);
		var player = new LevelPlayer(Get("no-shoot", "false") != "true", Get("specials", "false") == "true");
		player.Report = Console.WriteLine;
		bool ended = player.PlayToResults(float.Parse(Get("seconds", "300")));
		if (!ended) {
			Console.WriteLine("The level did not end in time.");
			return 1;
		}
		foreach (string line in player.Results()) Console.WriteLine(line);
		return 0;
	}
}
