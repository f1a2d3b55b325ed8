/*
 * Drives the overlays of the upgrade screen where the player picks a weapon and a version of each
 * special. Build wires them, and Load passes it as the extra callback of LoadUpgradeScene so they
 * sit in the same scene as the screen, with no coins or gas. Sprites get twelve named animations
 * so Anim can read which icon is shown as an index. Choice buttons have three states; in these
 * tests 1 marks the selected choice and 2 a locked one.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static J10SaveSlotsTests;
using Type = UpgradeOverlayButtonBehaviour.Overlaytype;

public class J13ChooseWeaponTests : GameTest {
	/// <summary>The weapon and special overlays of the upgrade screen, the selected-weapon icon, weapon info and the unlock announcement.</summary>
	class Overlays {
		public UpgradeOverlayBehaviour Behaviour;
		public UIStateToggleBtn[] Weapons, Grenades;
		public PackedSprite Icon;
		public WeaponUpgradeInfoBehaviour Info;
		public WeaponUnlockedBehaviour Unlocked;
	}


	static PackedSprite Sprite(Component parent, string name) {
		var s = Child<PackedSprite>(parent, name);
		s.animations = Enumerable.Range(0, 12).Select(i => new SpriteAnimation("anim" + i, 1, 15f)).ToArray();
		return s;
	}
	/// <summary>
	/// Index of the current animation among the twelve, or -1 if it is none of them.
	/// </summary>
	static int Anim(PackedSprite s) { return System.Array.IndexOf(s.animations, s.GetCurAnim()); }

	static Overlays Build() {
		var o = new Overlays();
		var root = new GameObject("Overlays");
		var b = o.Behaviour = root.AddComponent<UpgradeOverlayBehaviour>();
		b._weaponOverlay = Child(root.transform, "WeaponOverlay");
		b._grenadeOverlay = Child(root.transform, "GrenadeOverlay");
		b._poisonOverlay = Child(root.transform, "PoisonOverlay");
		b._tazerOverlay = Child(root.transform, "TazerOverlay");
		b._blackOverlayBackground = Child(root.transform, "Black");
		b._upgradablePropertyOveray = Child(root.transform, "PropertyOverlay");
		b._btWeapon = Button<UIStateToggleBtn>(root.transform, "BtWeapon", b, "OnShowWeapon");
		b._btGrenade = Button<UIStateToggleBtn>(root.transform, "BtGrenade", b, "OnShowGrenade");
		b._btPoison = Button<UIStateToggleBtn>(root.transform, "BtPoison", b, "OnShowPoison");
		b._btTazer = Button<UIStateToggleBtn>(root.transform, "BtTazer", b, "OnShowTazer");
		o.Weapons = Choices(b._weaponOverlay, Type.WEAPON, 4);
		o.Grenades = Choices(b._grenadeOverlay, Type.GRENADE, 2);
		o.Icon = Sprite(b._btWeapon, "Icon");
		o.Icon.gameObject.AddComponent<UpgradeOverlaySelectedIconBehaviour>()._type = Type.WEAPON;
		var info = o.Info = Child<WeaponUpgradeInfoBehaviour>(root.transform, "Info");
		info._descriptionHeader = Child<SpriteText>(info, "Header");
		info._descriptionInfo = Child<SpriteText>(info, "Text");
		info._costText = Child<SpriteText>(info, "Cost");
		info._costCoins = Child(info, "Coins");
		info._costCrystal = Child(info, "Crystal");
		info._upgradeButton = Child<UIButton>(info, "Upgrade");
		var un = o.Unlocked = Child<WeaponUnlockedBehaviour>(root.transform, "Unlocked");
		un._icon = Sprite(un, "Icon");
		un._text = Child<SpriteText>(un, "Text");
		un._darken = Child<UIButton>(un, "Darken");
		return o;
	}
	static UIStateToggleBtn[] Choices(GameObject overlay, Type type, int count) {
		return Enumerable.Range(0, count).Select(i => {
			var choice = Child<UpgradeOverlayButtonBehaviour>(overlay.transform, type + "" + i);
			choice._type = type;
			choice._typeNumber = i;
			var bt = choice.gameObject.AddComponent<UIStateToggleBtn>();
			bt.scriptWithMethodToInvoke = choice;
			bt.methodToInvoke = "OnPressed";
			bt.stateCount = 3;
			return bt;
		}).ToArray();
	}

	static Overlays Load(int slot, int level) {
		Overlays o = null;
		J12UpgradesTests.LoadUpgradeScene(slot, level, 0, 0, () => o = Build());
		return o;
	}

	[Fact]
	public void J13_WeaponAndSpecialVersionAreChosen() {
		Overlays o = Load(1, 3);
		// Reaching level 3 on slot 1 announces an unlock with icon animation 7; the announcement
		// is hidden again within 3.5 seconds.
		Assert.True(o.Unlocked._icon.gameObject.activeSelf);
		Assert.Equal(7, Anim(o.Unlocked._icon));
		Host.RunFor(3.5f);
		Assert.False(o.Unlocked._icon.gameObject.activeSelf);
		Assert.Equal("Crossbow", o.Info._descriptionHeader.Text);

		o.Behaviour._btWeapon.Tap();
		Host.Step();
		Assert.True(o.Behaviour._weaponOverlay.activeSelf);
		// Weapon 0 is selected, weapons 1 and 2 are open, weapon 3 is locked.
		Assert.Equal(new[] { 1, 0, 0, 2 }, o.Weapons.Select(w => w.StateNum));
		o.Behaviour._btGrenade.Tap();
		Assert.False(o.Behaviour._weaponOverlay.activeSelf);
		Assert.True(o.Behaviour._grenadeOverlay.activeSelf);
		Host.Step();
		o.Grenades[1].Tap();
		Assert.False(o.Behaviour._grenadeOverlay.activeSelf);

		o.Behaviour._btWeapon.Tap();
		// Picking weapon 2 closes the overlay, changes the selected icon and the info header, and
		// saves the choice to slot 1.
		o.Weapons[2].Tap();
		Assert.False(o.Behaviour._weaponOverlay.activeSelf);
		Assert.Equal(7, Anim(o.Icon));
		Assert.Equal("Oil cannon", o.Info._descriptionHeader.Text);
		Assert.Equal(2, Saved(1)._selectedWeapon);
		// the closed overlay's buttons no longer follow refreshes
		UpgradeHelper.GetPlayerSlotSettings()._selectedWeapon = 0;
		EventAggregator.GetEvent<UpgradeRequestRefresh>().Publish(0);
		Assert.Equal(1, o.Weapons[2].StateNum);

		// Restart keeps PlayerPrefs, so a HUD built for slot 1 afterwards reads the saved choices:
		// each special's icon shows the animation expected for it.
		Restart();
		SceneChangeParameters._parameters["playerSlot"] = "1";
		new GameObject("Settings").AddComponent<PlayerSettingsManagerBehaviour>();
		var hud = new[] { HudChosenSpecialBehaviour.SpecialType.GRENADE, HudChosenSpecialBehaviour.SpecialType.GAS, HudChosenSpecialBehaviour.SpecialType.TAZER }.Select(t => {
			var s = Sprite(new GameObject("Hud" + t).transform, "Icon");
			s.gameObject.AddComponent<HudChosenSpecialBehaviour>()._specialType = t;
			return s;
		}).ToArray();
		Host.Step();
		Assert.Equal(new[] { 1, 2, 4 }, hud.Select(Anim));
	}

	[Fact]
	public void LockedChoicesDebugUnlockAndAnnouncedOncePerSlot() {
		Overlays o = Load(0, 2);
		// At level 2 the tazer button refuses the tap, and a locked grenade version stays at state
		// 2 without being saved.
		Assert.False(o.Behaviour._btTazer.Tap());
		Assert.False(o.Behaviour._tazerOverlay.activeSelf);
		o.Behaviour._btGrenade.Tap();
		Host.Step();
		o.Grenades[1].Tap();
		Assert.Equal(2, o.Grenades[1].StateNum);
		Assert.Equal(0, Saved(0)._selectedGrenade);

		o.Behaviour._btWeapon.Tap();
		Host.Step();
		o.Weapons[3].Tap();
		Assert.Equal(2, o.Weapons[3].StateNum);
		// With the debug flag set, a second tap on the locked weapon selects and saves it.
		DebugUnlocker._unlockWeapon3 = true;
		o.Weapons[3].Tap();
		J12UpgradesTests.ResetDebugUnlocks();
		Assert.Equal(3, Saved(0)._selectedWeapon);

		// The announcement shows once per slot: a second load of slot 0 at level 3 skips it, while
		// slot 2 still gets it.
		o = Load(0, 3);
		Assert.True(o.Unlocked._icon.gameObject.activeSelf);
		o = Load(0, 3);
		Assert.False(o.Unlocked._icon.gameObject.activeSelf);
		o = Load(2, 3);
		Assert.True(o.Unlocked._icon.gameObject.activeSelf);
	}
}
