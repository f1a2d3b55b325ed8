using System;
using System.IO;
using UnityEngine;

/// <summary>Each test starts a fresh player with its own PlayerPrefs file.</summary>
public abstract class GameTest : IDisposable {
	readonly string _prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

	protected GameTest() {
		Host.PlayerPrefsFile = _prefs;
		Restart();
	}

	/// <summary>Quits and starts the player again: every object goes, the PlayerPrefs file stays.</summary>
	protected static void Restart() {
		Host.Reset();
		SceneChangeParameters._parameters.Clear();
	}

	public void Dispose() { File.Delete(_prefs); }
}
