using System;
using System.Linq;
using UnityEngine;

/// <summary>Starts `testscene` (built by the PlayLevel example) for slot 0 after setting the slot up.</summary>
public abstract class LevelTest : GameTest {
	protected static PlayerSlotSettings SetUpSlot(int level, Action<PlayerSlotSettings> setUp = null) {
		var manager = new GameObject("Setup").AddComponent<PlayerSettingsManagerBehaviour>();
		PlayerSlotSettings slot = manager.GetSlot(0);
		slot._level = level;
		setUp?.Invoke(slot);
		manager.SaveSlot(0);
		UnityEngine.Object.Destroy(manager.gameObject);
		return slot;
	}

	protected static void StartLevel(int level, Action<PlayerSlotSettings> setUp = null) {
		SetUpSlot(level, setUp);
		LevelScene.Start(0);
		Host.Step();
	}

	protected static PlayerSettingsBehaviour Settings { get { return PlayerSettingsBehaviour.Instance(); } }
	protected static PlayerSlotSettings Slot { get { return UpgradeHelper.GetPlayerSlotSettings(); } }
	protected static int Count(string name) { return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }
	/// <summary>Plays frames until the condition holds; the person closes tutorials and, if given, shoots.</summary>
	protected static bool Play(Func<bool> until, int frames = 5000, bool shoot = false) {
		var person = new LevelPlayer(shoot, false);
		return Host.RunUntil(() => { person.Act(); return until(); }, frames);
	}

	/// <summary>Drags a spell slot's special onto a point, frame by frame, as a finger does.</summary>
	protected static void Drag(int slot, Vector3 target) {
		Input.MouseDown(LevelPlayer.ScreenOf(LevelLoader.Instance().GetSpellSlots()[slot].transform.position));
		Host.Step();
		Input.mousePosition = LevelPlayer.ScreenOf(target);
		Host.Step();
		Input.MouseUp(Input.mousePosition);
		Host.Step();
	}

	protected static void Tap(Vector3 world) {
		Input.MouseDown(LevelPlayer.ScreenOf(world));
		Host.Step();
		Input.MouseUp(Input.mousePosition);
		Host.Step();
	}
}
