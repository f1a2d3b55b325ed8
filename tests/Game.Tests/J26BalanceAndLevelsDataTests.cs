using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class J26BalanceAndLevelsDataTests : GameTest {
	const string Key = "YOUR_SPREADSHEET_KEY"; // the key in the game's spreadsheet link

	static string Rows(string label, int count, Func<int, string> values) {
		return string.Concat(Enumerable.Range(0, count).Select(i => label + i + "," + values(i) + "\n"));
	}

	// Balance and levels share the game's one spreadsheet link, so the sheet the import reads holds both.
	internal static readonly string Sheet = "Dino,Life,Damage,Speed,Money,Crystal,AttackSpeed,Size,Type,R,G,B,Behaviour\n"
		+ "0,3,2,2,2,0,1,0.8,0,0.6,0.9,0.5,0\n1,40,3,1.5,6,1,1.2,1.3,1,1,0,0,2\n,,,\n"
		+ "WeaponSettings,FireRate,,Crit,,Knockback,,Impact,,Arrows\n" + Rows("W", 12, i => i + ",0.1,5,1,2,0,3,0.5,1,0") + ",,,\n"
		+ "WeaponCosts,Coins,,Gas\n" + Rows("Weapon", 4, i => 100 * i + ",10,0,1")
		+ "Upgrades,Value,,Coins,,Gas\n" + Rows("Bunker", 3, i => 50 + i + ",5,200,20,1,1")
		+ "Specials,Energy,,Area,,Damage,,Speed,,Duration,,Coins,,Gas\n" + Rows("Spell", 6, i => "10,1,2,0.1," + (4 + i) + ",1,1,0,3,0,300,30,2,1")
		+ "Unlock,Level\n" + Rows("Item", 16, i => (i + 1).ToString())
		+ "_level,_background,_dinoId,_dinoSpawntime,_dinoBucket,_storytext,_time,_id\n"
		+ "0,1,0,2,0,,,\n0,1,1,4.5,2,They are coming,3,1\n,,,,,,,\n"
		+ "_level,_background,_dinoId,_dinoSpawntime,_dinoBucket,_storytext,_time,_id\n1,0,1,1,3,,,\n";

	internal static SpreadsheetServer Serve(params SpreadsheetServer.Sheet[] sheets) {
		var server = new SpreadsheetServer();
		server.Spreadsheets[Key] = sheets.ToList();
		WWW.Servers["spreadsheets.google.com"] = WWW.Servers["docs.google.com"] = server.Handle;
		return server;
	}

	[Fact]
	public void J26_DebugStartImportsBalanceAndLevelsFromTheSpreadsheetAndKeepsThem() {
		// with several sheets, the import reads the first one the published page links, not the page's own
		Serve(new SpreadsheetServer.Sheet(0, "Notes", "Dino\n"), new SpreadsheetServer.Sheet(7, "Balance", Sheet));
		GardaDexDebugSettings._isDebug = true;
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a device whose decimal separator is a comma
		Host.Build(() => new GameObject("MainMenu").AddComponent<MainMenuLoadSettingsBehaviour>());
		Host.Step();
		CultureInfo.CurrentCulture = culture;

		Upgrades u = BalanceManager.GetBalanceSettings()._upgrades;
		Assert.Equal(new[] { 3f, 40f }, BalanceManager.GetBalanceSettings()._dinoSettings.Select(d => d._lifepoints));
		Assert.Equal(2f, BalanceManager.GetBalanceSettings()._dinoSettings[1]._behaviour);
		Assert.Equal(11f, u._weaponSettings[11]._firerate._constant);
		Assert.Equal(3f, u._weaponSettings[0]._impact._constant);
		Assert.Equal(300f, u.GetCoinCost(UpgradableType.MACHINEGUN, 0));
		Assert.Equal(52f, u._bunkerEnergy._constant);
		Assert.Equal(220f, u.GetCoinCost(UpgradableType.ENERGY, 1));
		Assert.Equal(9f, u._lightning._damage._constant);
		Assert.Equal(330f, u.GetCoinCost(UpgradableType.LIGHTNING, 1));
		Assert.Equal(new[] { 1, 2, 4 }, new[] { UpgradableType.ARMOR, UpgradableType.AUTO_DEFENCE, UpgradableType.STONE }.Select(u.GetUnlockLevel));
		Assert.Equal(new[] { 0, 14, 15, 13 }, Enumerable.Range(0, 4).Select(u.GetWeaponUnlockLevel));
		Assert.Equal(16, u.GetUnlockLevel(UpgradableType.ENERGY));
		List<OneLevelSetting> levels = GoogleLevelManager.GetLevelSettings()._levelSettings;
		Assert.Equal(new[] { 0, 1 }, levels.Select(l => l._level));
		Assert.Equal(new[] { 0, 1 }, levels[0]._dinoSpawns.Select(s => s._dinoId));
		Assert.Equal(4.5f, levels[0]._dinoSpawns[1]._dinoSpawntime);
		Assert.Equal("They are coming", levels[0]._storytext);
		Assert.Equal(1, levels[0]._tutorials.Single()._id);
		Assert.Equal(3, levels[1]._dinoSpawns[0]._dinoBucket);

		Restart();
		GardaDexDebugSettings._isDebug = true;
		Assert.Equal(40f, BalanceManager.GetBalanceSettings()._dinoSettings[1]._lifepoints);
		Assert.Equal(2, GoogleLevelManager.GetLevelSettings()._levelSettings.Count);
		Restart();
		Assert.Equal(15, BalanceManager.GetBalanceSettings()._dinoSettings.Count);
		Assert.True(GoogleLevelManager.GetLevelSettings()._levelSettings.Count > 2);
	}

	[Fact]
	public void SheetRules_SectionsQuotedCommasFootnotesAndAMissingSheet() {
		// One sheet: the page links none, so sheet 0 is read. Lines outside a section are skipped, a quoted
		// decimal comma stays in its cell, footnote marks go, the dino table ends at an empty first cell and
		// the last level at the end of the sheet.
		Serve(new SpreadsheetServer.Sheet(0, "Only", "Notes,\"1,5\"\nDino,Life\n0,\"12,5\",3 [1],2,2,0,1,1,0,1,1,1,0\n,\n1,x\n"
			+ "_level\n2,0,1,1,0,,2.5,4\n2,0,0,3,1,Story,,"));
		BalanceManager.LoadGoogleDocs(false);
		GoogleLevelManager.LoadGoogleDocs(false);
		DinoSettings dino = BalanceManager.GetBalanceSettings()._dinoSettings.Single();
		Assert.Equal(new[] { 12.5f, 3f, 2f }, new[] { dino._lifepoints, dino._damage, dino._runspeed });
		OneLevelSetting level = GoogleLevelManager.GetLevelSettings()._levelSettings.Single();
		Assert.Equal(new[] { 1, 0 }, level._dinoSpawns.Select(s => s._dinoId));
		Assert.Equal("Story", level._storytext);
		Assert.Equal(4, level._tutorials.Single()._id);

		// A spreadsheet without the sheet (an HTML page): the sheet is reported missing and nothing is parsed.
		Restart();
		Serve();
		BalanceManager.LoadGoogleDocs(false);
		Assert.Contains(Host.Log, l => l.Contains("does not exist!"));
		Assert.All(BalanceManager.GetBalanceSettings()._dinoSettings, d => Assert.Equal(0f, d._lifepoints));
	}
}
