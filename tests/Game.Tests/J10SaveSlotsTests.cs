/*
 * Drives the main menu's save-slot panel the way a player would. BuildMainMenu wires by hand the
 * objects the scene holds. LoadMainMenu first writes slot data to PlayerPrefs through a separate
 * PlayerSettingsManagerBehaviour, then registers that builder in Host.Scenes and steps once so the
 * menu is built. The tests tap buttons, answer the EtceteraAndroid alerts and read PlayerPrefs
 * back through Saved, which the backup, upgrade and weapon tests reuse.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class J10SaveSlotsTests : GameTest {
	/// <summary>The main menu as the scene holds it: settings, menu manager, play button and the slot panel with three slots.</summary>
	internal class MainMenu {
		public PlayerSettingsManagerBehaviour Manager;
		public FadeSlotsBehaviour Panel;
		public UIButton Play;
		/// <summary>
		/// Indexed by slot id, 0 to 2; each slot's buttons sit at the same index in the four button
		/// arrays.
		/// </summary>
		public SlotActivationBehaviour[] Slots = new SlotActivationBehaviour[3];
		public UIButton[] Start = new UIButton[3], Delete = new UIButton[3], Backup = new UIButton[3], Restore = new UIButton[3];
	}

	internal static GameObject Child(Component parent, string name) {
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}
	internal static T Child<T>(Component parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }

	internal static MainMenu BuildMainMenu() {
		var m = new MainMenu();
		var settings = new GameObject("Settings");
		m.Manager = settings.AddComponent<PlayerSettingsManagerBehaviour>();
		m.Manager._loadBalanceSettingsOnAwake = true;
		settings.AddComponent<MenuManagerBehaviour>();
		m.Panel = new GameObject("Slots").AddComponent<FadeSlotsBehaviour>();
		m.Panel._elementsToActivate = new GameObject[0];
		m.Panel._elementsToActivateRecursively = new GameObject[0];
		m.Play = Button<UIButton>(settings.transform, "Play", m.Panel, "FadeIn");
		for (int i = 0; i < 3; i++) {
			var s = m.Slots[i] = Child<SlotActivationBehaviour>(m.Panel, "Slot" + i);
			s._slotId = i;
			s._newGameElements = Child(s, "New");
			s._continueGameElements = Child(s, "Continue");
			s._hardcoreGameElements = Child(s, "Hardcore");
			s._textStage = Child<SpriteText>(s._continueGameElements.transform, "Stage");
			s._textCoins = Child<SpriteText>(s._continueGameElements.transform, "Coins");
			s._textGas = Child<SpriteText>(s._continueGameElements.transform, "Gas");
			s._textRetries = Child<SpriteText>(s._continueGameElements.transform, "Retries");
			var start = Child<SaveSlotAndStartSceneBehaviour>(s, "StartScript");
			start._scene = "UpgradeScene";
			start._introScene = "StoryScene";
			// Each slot's start script carries its own playerSlot value, "0" to "2", which the
			// tests later find in SceneChangeParameters after the scene change.
			start._parameters = new List<LevelChangeParameters> { new LevelChangeParameters("playerSlot", i.ToString()) };
			m.Start[i] = Button<UIButton>(s, "Start", start, "OnPressed");
			m.Delete[i] = Button<UIButton>(s, "Delete", s, "DeleteSlot");
			var backup = Child<BackupSlotBehaviour>(s, "BackupScript");
			backup._slotIndex = i;
			m.Backup[i] = Button<UIButton>(s, "Backup", backup, "OnBackup");
			var restore = Child<LoadFromBackupSlotBehaviour>(s, "RestoreScript");
			restore._slotIndex = i;
			restore._slotBehaviour = s;
			m.Restore[i] = Button<UIButton>(s, "Restore", restore, "OnRestore");
		}
		m.Panel._slots = m.Slots;
		return m;
	}

	/// <summary>Loads the main menu with the slots as saved (level, coins per slot index).</summary>
	internal static MainMenu LoadMainMenu(params (int level, int coins)[] slots) {
		// Alerts and prompts left from an earlier load are dropped, so Last() and the counts refer
		// only to this menu.
		EtceteraAndroid.Alerts.Clear();
		EtceteraAndroid.Prompts.Clear();
		var seed = new GameObject("Seed").AddComponent<PlayerSettingsManagerBehaviour>();
		for (int i = 0; i < slots.Length; i++) {
			seed.GetSlot(i)._level = slots[i].level;
			seed.GetSlot(i)._coins = slots[i].coins;
			// Gas 7 and retries 2 are the same for every seeded slot, so a continued slot shows
			// "7" and "2".
			seed.GetSlot(i)._gas = 7;
			seed.GetSlot(i)._retries = 2;
		}
		seed.SaveAllSlots();
		MainMenu m = null;
		// m stays null until Host.LoadScene and the following Step run this builder; the lambda
		// writes the menu into the captured variable returned below.
		Host.Scenes["MainMenuScene"] = () => m = BuildMainMenu();
		Host.Scenes["StoryScene"] = Host.Scenes["UpgradeScene"] = () => { };
		Host.LoadScene("MainMenuScene");
		Host.Step();
		return m;
	}

	/// <summary>The slot as kept in PlayerPrefs.</summary>
	internal static PlayerSlotSettings Saved(int slot) {
		var reader = new GameObject("Reader").AddComponent<PlayerSettingsManagerBehaviour>();
		PlayerSlotSettings s = reader.GetSlot(slot);
		// The reader is destroyed at once so no second manager stays in the scene beside the
		// menu's own.
		Object.DestroyImmediate(reader.gameObject);
		return s;
	}

	[Fact]
	public void J10_SlotPanelShowsSlotsAndStartsANewGame() {
		// Slot 0 is empty, slot 1 is at level 3 and slot 2 at level 6; only slot 2 is expected to
		// show the hardcore elements.
		MainMenu m = LoadMainMenu((0, 0), (3, 250), (6, 900));
		Assert.False(m.Panel.gameObject.activeSelf);

		Assert.True(m.Play.Tap());
		Assert.True(m.Slots[0]._newGameElements.activeSelf);
		Assert.False(m.Slots[0]._continueGameElements.activeSelf);
		Assert.True(m.Slots[1]._continueGameElements.activeSelf);
		Assert.Equal(new[] { "3", "250", "7", "2" }, new[] { m.Slots[1]._textStage, m.Slots[1]._textCoins, m.Slots[1]._textGas, m.Slots[1]._textRetries }.Select(t => t.Text));
		Assert.False(m.Slots[1]._hardcoreGameElements.activeSelf);
		Assert.True(m.Slots[2]._hardcoreGameElements.activeSelf);

		// Back with the panel open only closes it: after a second of fading the panel is inactive
		// and no exit alert was raised.
		Input.KeyDown(KeyCode.Escape);
		Host.RunFor(1f);
		Assert.False(m.Panel.gameObject.activeSelf);
		Assert.DoesNotContain(EtceteraAndroid.Alerts, a => a[0] == "Exit Game");

		m.Play.Tap();
		Assert.True(m.Start[0].Tap());
		// Starting the empty slot saves it at level 1 before any scene change; a new game then
		// goes through the intro StoryScene, with fromScene set to the menu.
		Assert.Equal(1, Saved(0)._level);
		Host.RunUntil(() => Application.loadedLevelName != "MainMenuScene", 200);
		Assert.Equal("StoryScene", Application.loadedLevelName);
		Assert.Equal("0", SceneChangeParameters._parameters["playerSlot"]);
		Assert.Equal("MainMenuScene", SceneChangeParameters._parameters["fromScene"]);
	}

	[Fact]
	public void DeleteAsksContinueSkipsIntroAndBackAsksToExit() {
		MainMenu m = LoadMainMenu((0, 0), (3, 250), (4, 10));
		m.Play.Tap();

		m.Delete[1].Tap();
		// Index 1 is the message text and is skipped; the title and both buttons are compared.
		Assert.Equal(new[] { "Warning", "No", "Yes" }, EtceteraAndroid.Alerts.Last().Where((s, i) => i != 1));
		// Answering No closes the alert, so the Yes after it finds no open alert and the slot
		// keeps level 3; cancelling behaves the same way.
		EtceteraAndroidManager.AnswerAlert("No");
		EtceteraAndroidManager.AnswerAlert("Yes");
		Assert.Equal(3, Saved(1)._level);
		m.Delete[1].Tap();
		EtceteraAndroidManager.CancelAlert();
		EtceteraAndroidManager.AnswerAlert("Yes");
		Assert.Equal(3, Saved(1)._level);
		m.Delete[1].Tap();
		EtceteraAndroidManager.AnswerAlert("Yes");
		// Only an answered Yes deletes: the slot then reads as level 0 and its slot1 key is gone
		// from PlayerPrefs.
		Assert.Equal(0, Saved(1)._level);
		Assert.False(PlayerPrefs.HasKey("slot1"));
		Assert.True(m.Slots[1]._newGameElements.activeSelf);

		// Continuing a slot at level 4 skips the intro and opens UpgradeScene.
		m.Start[2].Tap();
		Host.RunUntil(() => Application.loadedLevelName != "MainMenuScene", 200);
		Assert.Equal("UpgradeScene", Application.loadedLevelName);
		Assert.Equal("2", SceneChangeParameters._parameters["playerSlot"]);

		// No new slot data is written; PlayerPrefs keep what this test saved. With the panel
		// closed, back asks to exit the game, and only Yes makes Host record a quit.
		m = LoadMainMenu();
		Input.KeyDown(KeyCode.Escape);
		Host.Step();
		Assert.Equal(new[] { "Exit Game", "Do you really want to exit the game?", "Yes", "No" }, EtceteraAndroid.Alerts.Last());
		EtceteraAndroidManager.AnswerAlert("No");
		Assert.False(Host.QuitRequested);
		Input.KeyDown(KeyCode.Escape);
		Host.Step();
		EtceteraAndroidManager.AnswerAlert("Yes");
		Assert.True(Host.QuitRequested);
	}
}
