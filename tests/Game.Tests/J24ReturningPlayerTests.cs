/*
 * Tests the welcome-back flow. The stored last-login date sets the static days-since-last-login
 * count, and the greeting appears only once a user name is known. The upgrade screen turns the
 * counted days into a chemicals bonus on slot 0's gas. Each upgrade check depends on the count
 * left by the visit before it.
 */
using System;
using UnityEngine;
using Xunit;
using static J10SaveSlotsTests;
using static J12UpgradesTests;
using Object = UnityEngine.Object;

public class J24ReturningPlayerTests : GameTest {
	static AlertTextBehaviour Alert(string name) {
		var go = new GameObject(name);
		go.AddComponent<SpriteText>();
		go.SetActive(false);
		return go.AddComponent<AlertTextBehaviour>();
	}

	/// <summary>The main menu's WelcomeBack after a last visit the given days ago (null: never).</summary>
	static AlertTextBehaviour Visit(int? daysAgo) {
		// A null day count removes the stored date, as on a first visit. Otherwise the date is
		// written in the current culture's short date format.
		if (daysAgo == null) PlayerPrefs.DeleteKey(WelcomeBack._WELCOMEBACKLASTLOGIN);
		else PlayerPrefs.SetString(WelcomeBack._WELCOMEBACKLASTLOGIN, DateTime.Today.AddDays(-daysAgo.Value).ToShortDateString());
		AlertTextBehaviour welcome = null;
		Host.Build(() => {
			welcome = Alert("Welcome");
			new GameObject("WelcomeBack").AddComponent<WelcomeBack>()._alertTextWelcomeback = welcome;
		});
		Host.Step();
		return welcome;
	}

	/// <summary>The upgrade screen for slot 0 with its time reward.</summary>
	static AlertTextBehaviour UpgradeScreenBonus(out UpgradeScene u) {
		AlertTextBehaviour bonus = null;
		// The builder runs inside the upgrade scene load, so the settings manager and upgrade
		// behaviour it looks up already exist.
		u = LoadUpgradeScene(0, 4, 500, 10, () => {
			var reward = new GameObject("TimeReward").AddComponent<TimeRewardBehaviour>();
			reward._alertTextTimeReward = bonus = Alert("Bonus");
			reward._settingsManager = Object.FindObjectOfType<PlayerSettingsManagerBehaviour>();
			reward._upgradeBeh = Object.FindObjectOfType<UpgradeSettingsBehaviour>();
		});
		return bonus;
	}

	[Fact]
	public void J24_ReturningPlayerIsWelcomedAndGetsChemicals() {
		AlertTextBehaviour welcome = Visit(3);
		Assert.Equal(3, FBInitGlobal._daysSinceLastLogin);
		Assert.Equal(DateTime.Today.ToShortDateString(), PlayerPrefs.GetString(WelcomeBack._WELCOMEBACKLASTLOGIN));
		Assert.False(welcome.gameObject.activeSelf);
		FBInitGlobal._username = "Ann";
		Host.Step();
		Assert.True(welcome.gameObject.activeSelf);
		Assert.Equal("Welcome back Ann", welcome._text.Text);

		AlertTextBehaviour bonus = UpgradeScreenBonus(out UpgradeScene u);
		// Three days give a bonus of 6, so gas 10 becomes 16 on screen and in the saved slot, and
		// the count is reset to 0.
		Assert.Equal("Received Chemicals Bonus 6", bonus._text.Text);
		Assert.Equal("16", u.Screen._gas.Text);
		Assert.Equal(16, Saved(0)._gas);
		Assert.Equal(0, FBInitGlobal._daysSinceLastLogin);
	}

	[Fact]
	public void DaysAreCappedAndOneDayGivesNoBonus() {
		// a first visit and one after 100 days or more leave the count as it was; more than 15 days count 15
		foreach (var (daysAgo, counted) in new (int?, int)[] { (null, 7), (200, 7), (40, 15), (1, 1) }) {
			Restart();
			// Seeds the count so each case shows whether a visit keeps it or replaces it.
			FBInitGlobal._daysSinceLastLogin = 7;
			Visit(daysAgo);
			Assert.Equal(counted, FBInitGlobal._daysSinceLastLogin);
		}
		// After the last case, one counted day, the upgrade screen shows no bonus and slot 0's gas
		// stays 10.
		AlertTextBehaviour bonus = UpgradeScreenBonus(out UpgradeScene u);
		Assert.False(bonus.gameObject.activeSelf);
		Assert.Equal(10, Saved(0)._gas);
	}
}
