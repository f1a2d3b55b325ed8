using System.Linq;
using UnityEngine;
using Xunit;

public class J27DebugToolsTests : LevelTest {
	const string Code = "ETTETTEEE";

	/// <summary>The main menu's camera, the dino picture's eye and tongue, the cheat code reader and the settings with its debug menu.</summary>
	static PlayerSettingsManagerBehaviour MainMenu() {
		PlayerSettingsManagerBehaviour manager = null;
		Host.Build(() => {
			var camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();
			camera.transform.position = new Vector3(0, 0, -10);
			new GameObject("cheatEye").AddComponent<BoxCollider>().transform.position = new Vector3(-3, 0, 0);
			new GameObject("cheatTongue").AddComponent<BoxCollider>().transform.position = new Vector3(3, 0, 0);
			new GameObject("Dino").AddComponent<BoxCollider>().transform.position = new Vector3(0, 3, 0);
			new GameObject("Cheat").AddComponent<CheatEnableBehaviour>();
			manager = new GameObject("Settings").AddComponent<PlayerSettingsManagerBehaviour>();
			manager._showDeleteSavegames = true;
			manager.gameObject.AddComponent<ShowFrameRateBehaviour>();
		});
		Host.Step();
		return manager;
	}

	/// <summary>E eye, T tongue, D the dino picture elsewhere, N where nothing is.</summary>
	static void Tap(string taps) {
		foreach (char c in taps) {
			Input.MouseDown(Camera.main.WorldToScreenPoint(c == 'N' ? new Vector3(0, -3, 0) : GameObject.Find(c == 'E' ? "cheatEye" : c == 'T' ? "cheatTongue" : "Dino").transform.position));
			Host.Step();
			Input.MouseUp(Input.mousePosition);
		}
	}

	static void Click(string label) {
		Host.ClickedGUI.Add(label);
		Host.Step();
	}

	[Fact]
	public void J27_TapCodeTurnsDebugOnAndTheDebugMenusWork() {
		WWW.Servers["savegames.example"] = new SaveGameServer().Handle;
		PlayerSettingsManagerBehaviour menu = MainMenu();
		menu.GetSlot(0)._coins = 77;
		menu.SaveSlot(0);
		Assert.DoesNotContain("Show Debug Menu", GUI.Drawn);

		Tap(Code);
		Assert.True(GardaDexDebugSettings._isDebug);
		Click("Show Debug Menu");
		GUI.Typed["SlotName"] = "rex";
		GUI.Typed["SlotPass"] = "secret";
		Click("SaveToSrv Sl1");
		Click("Delete Slot1");
		Assert.False(PlayerPrefs.HasKey("slot0"));
		Assert.Equal(0, menu.GetSlot(0)._coins);
		Click("LoadFrSrv Sl1");
		Assert.Equal(77, menu.GetSlot(0)._coins);
		Assert.Contains("77", PlayerPrefs.GetString("slot0"));
		Click("Show Framerate");
		Click("Fake Payment");
		Click("AutoSync to GoogleDocs");
		Assert.Equal(new[] { 1, 0, 0 }, new[] { "SHOW_FRAMERATE", "USE_FAKE_PAYMENT", "SYNCHRONIZE_TO_GOOGLE_DOCS_ON_STARTUP" }.Select(k => PlayerPrefs.GetInt(k, -1)));

		// Another scene's settings object offers the unlock menu; a weapon unlocked with its event is announced.
		Host.Scenes["UpgradeScene"] = () => {
			new GameObject("Settings").AddComponent<PlayerSettingsManagerBehaviour>();
			var announce = new GameObject("WeaponUnlocked").AddComponent<WeaponUnlockedBehaviour>();
			announce._icon = new GameObject("Icon").AddComponent<PackedSprite>();
			announce._text = new GameObject("Text").AddComponent<SpriteText>();
			announce._darken = new GameObject("Darken").AddComponent<UIButton>();
		};
		Application.LoadLevel("UpgradeScene");
		Host.Step();
		Click("open");
		Click("unlockSpell2b");
		Click("unlockWeapon2 event");
		Assert.True(DebugUnlocker._unlockSpell2b);
		Assert.True(UpgradeHelper.GetPlayerSlotSettings().IsWeaponEnabled(2));
		Assert.True(GameObject.Find("WeaponUnlocked").GetComponent<WeaponUnlockedBehaviour>()._icon.gameObject.activeSelf);

		// The frame rate now shows in debug, on the next start too.
		Restart();
		MainMenu();
		Assert.DoesNotContain(GUI.Drawn, s => s.Contains("."));
		Tap(Code);
		Host.RunFor(1f);
		Assert.Matches(@"^\d+\.\d\d$", GUI.Drawn.Single(s => s.Contains(".")));
	}

	[Fact]
	public void TapCodeRulesAndLevelTime() {
		MainMenu();
		Tap("ETTET" + "D" + "TEEE"); // another part of the picture starts the code again
		Assert.False(GardaDexDebugSettings._isDebug);
		Tap("D" + "ETTE" + "N" + "TTEEE"); // a tap on nothing does not
		Assert.True(GardaDexDebugSettings._isDebug);
		Tap("ETTE" + "E" + "TTEEE"); // a wrong part does
		Assert.True(GardaDexDebugSettings._isDebug);
		Tap("D" + Code);
		Assert.False(GardaDexDebugSettings._isDebug);

		// In debug a level shows its time, which stands while the level is paused; otherwise the label goes.
		foreach (bool debug in new[] { false, true }) {
			Restart();
			GardaDexDebugSettings._isDebug = debug;
			StartLevel(1);
			SpriteText time = null;
			Host.Build(() => (time = new GameObject("GameTime").AddComponent<SpriteText>()).gameObject.AddComponent<ShowGameTimeBehaviour>());
			Host.RunFor(1f);
			Assert.Equal(debug, time.gameObject.activeSelf && time.GetComponent<ShowGameTimeBehaviour>() != null);
			if (!debug) continue;
			string shown = time.Text;
			Assert.Matches(@"^lvltime:1(\.\d)?$", shown);
			LevelLoader.Instance().pauseGame(true);
			Host.RunFor(1f);
			Assert.Equal(shown, time.Text);
		}
	}
}
