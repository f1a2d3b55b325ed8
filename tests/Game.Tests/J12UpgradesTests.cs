/*
 * Drives the upgrade screen for one save slot. BuildUpgradeScene wires the screen, its story box,
 * one toggle button per upgradable property and the upgrade button as the scene holds them.
 * LoadUpgradeScene first saves the slot's level, coins and gas and sets the playerSlot scene
 * parameter. It then registers the builder with an optional callback that adds more objects to the
 * same scene, which the weapon-choice tests use. The tests check which properties unlock at which
 * level, what an upgrade costs and that paid upgrades reach PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static J10SaveSlotsTests;
using static UpgradableType;

public class J12UpgradesTests : GameTest {
	/// <summary>The upgrade screen as the scene holds it.</summary>
	internal class UpgradeScene {
		public UpgradeSettingsBehaviour Screen;
		public UpgradeButtonBehaviour Upgrade;
		public MainMenuStoryManager Story;
		public UIButton Background, LastLevel, Continue, Shop;
		public readonly Dictionary<UpgradableType, UpgradePropertyBehaviour> Props = new Dictionary<UpgradableType, UpgradePropertyBehaviour>();
		/// <summary>
		/// Each property's toggle button sits on the same GameObject as its
		/// UpgradePropertyBehaviour.
		/// </summary>
		public UIStateToggleBtn Toggle(UpgradableType t) { return Props[t].GetComponent<UIStateToggleBtn>(); }
	}

	internal static void ResetDebugUnlocks() {
		// Sets every public field of DebugUnlocker to false; tests that switch an unlock on call
		// this before going on.
		foreach (var f in typeof(DebugUnlocker).GetFields()) f.SetValue(null, false);
	}

	internal static UpgradeScene BuildUpgradeScene() {
		var u = new UpgradeScene();
		var root = new GameObject("UpgradeScreen");
		root.AddComponent<PlayerSettingsManagerBehaviour>();
		root.AddComponent<MenuManagerBehaviour>()._useOnBackEvents = false;
		var screen = u.Screen = Child<UpgradeSettingsBehaviour>(root.transform, "Settings");
		screen._fullscreenAdBehaviour = new GameObject("FullScreenAdManager").AddComponent<FullScreenAdBehaviour>();
		u.Story = Child<MainMenuStoryManager>(root.transform, "Story");
		u.Story._storyTextObject = Child<SpriteText>(u.Story, "Text");
		u.Story._upgradeSetBeh = screen;
		u.Background = Button<UIButton>(u.Story, "Background", u.Story, "OnClickBackground");
		// One prefab is shared by every property; a tap on the story background spawns a copy
		// named "UnlockEffect(Clone)".
		GameObject effect = Host.Prefab("UnlockEffect");
		Func<UpgradableType, UpgradePropertyBehaviour> prop = t => {
			var go = Child(root.transform, t.ToString());
			// The x position is the property's enum value, so the spawned effect's position tells
			// which property it was spawned for: the test expects x = 11 after the story at level
			// 4.
			go.transform.position = new Vector3((int) t, 0, 0);
			go.AddComponent<UIStateToggleBtn>();
			Child<SpriteText>(go.transform, "info");
			Child<SpriteText>(go.transform, "control_text");
			var p = u.Props[t] = go.AddComponent<UpgradePropertyBehaviour>();
			p._unlockEffect = effect;
			p._storyManager = u.Story;
			return p;
		};
		screen._btFireRate = prop(WEAPON_FIRERATE);
		screen._btImpact = prop(WEAPON_IMPACT);
		screen._btCriticalHit = prop(WEAPON_CRITICAL_HIT);
		screen._btKnockback = prop(WEAPON_KNOCKBACK);
		screen._btVehicleArmor = prop(BUNKER_ARMOR);
		screen._btVehicleAutoDefence = prop(BUNKER_AUTODEFENCE);
		screen._btSpecials = prop(BUNKER_ENERGY);
		screen._btGrenade = prop(SPECIALS_GRENADE);
		screen._btArtillery = prop(SPECIALS_ARTILLERY);
		screen._btPoisonGas = prop(SPECIALS_POISON_GAS);
		screen._btPoisonStorm = prop(SPECIALS_POISON_STORM);
		screen._btTazer = prop(SPECIALS_TAZER);
		screen._btLightning = prop(SPECIALS_LIGHTNING);
		var up = u.Upgrade = Child<UpgradeButtonBehaviour>(root.transform, "Upgrade");
		up.gameObject.AddComponent<UIButton>();
		up._costTextCoins = Child<SpriteText>(up, "CostCoins");
		up._costTextCrystals = Child<SpriteText>(up, "CostGas");
		up._coinSprite = Child<PackedSprite>(up, "Coin");
		up._crystalSprite = Child<PackedSprite>(up, "Crystal");
		up._notEnoughResourcesOverlay = Child<PackedSprite>(up, "NotEnough");
		up._currentValue = Child<SpriteText>(up, "Value");
		screen._btUpgrade = up;
		screen._upgradeHeader = Child<SpriteText>(root.transform, "Header");
		screen._ugpradeDescription = Child<SpriteText>(root.transform, "Description");
		screen._coins = Child<SpriteText>(root.transform, "Coins");
		screen._gas = Child<SpriteText>(root.transform, "Gas");
		screen._level = Child<SpriteText>(root.transform, "Level");
		u.LastLevel = Button<UIButton>(root.transform, "LastLevel", screen, "OnLastLevel");
		screen._lastLevelButton = u.LastLevel.gameObject;
		u.Continue = Button<UIButton>(root.transform, "Continue", screen, "OnContinue");
		u.Shop = Button<UIButton>(root.transform, "Shop", screen, "OnShopClick");
		return u;
	}

	/// <summary>Saves the slot with level, coins and gas, then loads the upgrade screen for it.</summary>
	internal static UpgradeScene LoadUpgradeScene(int slot, int level, int coins, int gas, Action more = null) {
		var seed = new GameObject("Seed").AddComponent<PlayerSettingsManagerBehaviour>();
		PlayerSlotSettings s = seed.GetSlot(slot);
		s._level = level;
		s._coins = coins;
		s._gas = gas;
		seed.SaveSlot(slot);
		// Set as a scene change from the menu would set it.
		SceneChangeParameters._parameters["playerSlot"] = slot.ToString();
		UpgradeScene u = null;
		Host.Scenes["UpgradeScene"] = () => { u = BuildUpgradeScene(); more?.Invoke(); };
		// Empty scenes the screen may move to, so the tests can check which one loaded.
		foreach (string scene in new[] { "testscene", "StoryScene", "MainMenuScene", "buyCreditsScene" }) Host.Scenes[scene] = () => { };
		Host.LoadScene("UpgradeScene");
		Host.Step();
		return u;
	}

	[Fact]
	public void J12_PropertyIsSelectedAndUpgraded() {
		// Level 4 with 500 coins and 10 gas: lightning is still locked and its label shows the
		// level it needs, while poison storm is open.
		UpgradeScene u = LoadUpgradeScene(0, 4, 500, 10);
		Assert.Equal(new[] { "4", "500", "10" }, new[] { u.Screen._level.Text, u.Screen._coins.Text, u.Screen._gas.Text });
		Assert.False(u.Toggle(SPECIALS_LIGHTNING).controlIsEnabled);
		Transform lockLabel = u.Props[SPECIALS_LIGHTNING].transform.Find("control_text");
		Assert.True(lockLabel.gameObject.activeSelf);
		Assert.Equal("LVL\n5", lockLabel.GetComponent<SpriteText>().Text);
		Assert.True(u.Toggle(SPECIALS_POISON_STORM).controlIsEnabled);

		Assert.Equal("Armoured giants walk the plains. Upgrade your weapon!", u.Story._storyTextObject.Text);
		Assert.Null(GameObject.Find("UnlockEffect(Clone)"));
		// After the tap and a step, the unlock effect has been spawned and the story manager
		// destroyed; Unity's bool conversion of a destroyed object gives false.
		u.Background.Tap();
		Host.Step();
		Assert.Equal(new Vector3(11, 0, -2), GameObject.Find("UnlockEffect(Clone)").transform.position);
		Assert.False(u.Story);

		Assert.True(u.Toggle(WEAPON_FIRERATE).Tap());
		Assert.Equal("Fire rate", u.Screen._upgradeHeader.Text);
		Assert.Equal("Shoot faster.", u.Screen._ugpradeDescription.Text);
		// Fire rate at value 0 costs 50 coins and no crystals. Upgrading leaves 500 - 50 = 450
		// coins, raises the value to 1, raises the next cost to 90 coins and 1 crystal, and saves
		// the slot.
		Assert.Equal(new[] { "50", "0", "0" }, new[] { u.Upgrade._costTextCoins.Text, u.Upgrade._costTextCrystals.Text, u.Upgrade._currentValue.Text });

		Assert.True(u.Upgrade.GetComponent<UIButton>().Tap());
		Assert.Equal(new[] { "90", "1", "1" }, new[] { u.Upgrade._costTextCoins.Text, u.Upgrade._costTextCrystals.Text, u.Upgrade._currentValue.Text });
		Assert.Equal("450", u.Screen._coins.Text);
		Assert.Equal("1", u.Props[WEAPON_FIRERATE].transform.Find("info").GetComponent<SpriteText>().Text);
		PlayerSlotSettings saved = Saved(0);
		Assert.Equal(450, saved._coins);
		Assert.Equal(1, saved.GetProperty(WEAPON_FIRERATE).Value);

		u.Continue.Tap();
		Host.Step();
		Assert.Equal("testscene", Application.loadedLevelName);
	}

	[Fact]
	public void LockedPropertiesDebugUnlocksAndShortMoney() {
		UpgradeScene u = LoadUpgradeScene(0, 1, 100, 0);
		// At level 1 the last-level button is destroyed, and a locked property's toggle refuses
		// the tap until a debug flag and a fresh SetupButtons enable it.
		Assert.False(u.LastLevel);
		Assert.False(u.Toggle(SPECIALS_ARTILLERY).Tap());
		DebugUnlocker._unlockSpell1b = true;
		u.Screen.SetupButtons();
		Assert.True(u.Toggle(SPECIALS_ARTILLERY).controlIsEnabled);
		ResetDebugUnlocks();

		u.Toggle(SPECIALS_GRENADE).Tap();
		// With 0 gas the grenade's crystal cost shows red and the upgrade does nothing: coins stay
		// at 100 and the value at 0.
		Assert.Equal(Color.white, u.Upgrade._costTextCoins.color);
		Assert.Equal(Color.red, u.Upgrade._costTextCrystals.color);
		u.Upgrade.GetComponent<UIButton>().Tap();
		Assert.Equal("100", u.Screen._coins.Text);
		Assert.Equal("0", u.Upgrade._currentValue.Text);

		// Impact costs 50 of the 100 coins. The remaining 50 do not cover armor, so its cost turns
		// red, and neither armor nor grenade is saved above 0.
		u.Toggle(WEAPON_IMPACT).Tap();
		u.Upgrade.GetComponent<UIButton>().Tap();
		u.Toggle(BUNKER_ARMOR).Tap();
		Assert.Equal(Color.red, u.Upgrade._costTextCoins.color);
		u.Upgrade.GetComponent<UIButton>().Tap();
		Assert.Equal("50", u.Screen._coins.Text);
		Assert.Equal(0, Saved(0).GetProperty(BUNKER_ARMOR).Value);
		Assert.Equal(0, Saved(0).GetProperty(SPECIALS_GRENADE).Value);

		// a slot without one of the properties (saved before it existed): its button is set up switched off
		u.Screen.GetPlayerSlotSettings()._upgradeSettings._upgradableProperties.RemoveAll(p => p._propertyType == WEAPON_FIRERATE);
		u.Screen.SetupButtons();
		Assert.False(u.Toggle(WEAPON_FIRERATE).controlIsEnabled);
	}

	[Fact]
	public void ContinueReplayShopAndBack() {
		// Continuing from level 0 opens the StoryScene.
		UpgradeScene u = LoadUpgradeScene(0, 0, 0, 0);
		u.Continue.Tap();
		Host.Step();
		Assert.Equal("StoryScene", Application.loadedLevelName);

		u = LoadUpgradeScene(0, 3, 0, 0);
		// Replaying the last level sets LevelLoadHelper._playPreviousLevel; loading the screen
		// again without a Restart shows it false.
		u.LastLevel.Tap();
		Host.Step();
		Assert.Equal("testscene", Application.loadedLevelName);
		Assert.True(LevelLoadHelper._playPreviousLevel);

		u = LoadUpgradeScene(0, 3, 0, 0);
		Assert.False(LevelLoadHelper._playPreviousLevel);
		// The shop is reached after some steps, hence RunUntil, and receives fromScene so that its
		// back button can return here.
		u.Shop.Tap();
		Host.RunUntil(() => Application.loadedLevelName != "UpgradeScene", 200);
		Assert.Equal("buyCreditsScene", Application.loadedLevelName);
		Assert.Equal("UpgradeScene", SceneChangeParameters._parameters["fromScene"]);

		LoadUpgradeScene(0, 3, 0, 0);
		// Back on the upgrade screen opens the main menu.
		Input.KeyDown(KeyCode.Escape);
		Host.Step();
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}
}
