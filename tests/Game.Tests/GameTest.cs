using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Each test starts a fresh player with its own PlayerPrefs file.</summary>
public abstract class GameTest : IDisposable {
	readonly string _prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

	protected GameTest() {
		Host.PlayerPrefsFile = _prefs;
		Restart();
		// A fresh device: the stand-ins of its services forget what an earlier test did.
		AndroidDevice.Install();
		Language.Current = "en";
		EtceteraAndroid.Reset(); FlurryAndroid.Reset(); AdMobAndroid.Reset(); GoogleIAB.Reset(); PlayGameServices.Reset();
		FB.Reset(); ChartboostSDK.Chartboost.Reset(); VungleAndroid.Reset(); StartApp.StartAppWrapper.Reset();
	}

	// The game's static fields as a run starts (debug flag, loaded settings, once-only guards), given back on each start.
	static readonly (FieldInfo, object)[] _statics = typeof(BalanceManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

	/// <summary>Quits and starts the player again: every object goes, the game's static fields start afresh, the PlayerPrefs file stays.</summary>
	protected static void Restart() {
		Host.Reset();
		foreach ((FieldInfo f, object v) in _statics) f.SetValue(null, v);
		SceneChangeParameters._parameters.Clear();
		UnityEngine.Random.seed = 1;
	}

	/// <summary>An EZ GUI button whose tap calls the method on the script, as configured in a scene.</summary>
	protected static T Button<T>(string name, MonoBehaviour target, string method) where T : ControlBase {
		var button = new GameObject(name).AddComponent<T>();
		button.scriptWithMethodToInvoke = target;
		button.methodToInvoke = method;
		return button;
	}
	protected static T Button<T>(Component parent, string name, MonoBehaviour target, string method) where T : ControlBase {
		T button = Button<T>(name, target, method);
		button.transform.SetParent(parent.transform, false);
		return button;
	}

	public void Dispose() { File.Delete(_prefs); }
}
