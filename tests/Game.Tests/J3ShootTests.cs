/*
 * Covers the main weapon. The first test shoots a dino with crit chance raised to 50 and follows
 * it from the first shot through damage, slowdown, the kill, coin and crit feedback and statistics
 * to the body's removal. The second test sets the selected weapon and fire-rate level in the slot,
 * then checks that the bow's timing, arrow count, damage and sprite come from the balance settings
 * at those levels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J3ShootTests : LevelTest {
	[Fact]
	public void J3_TappingADinoShootsArrowsThatKillItForCoins() {
		StartLevel(1, s => s.GetProperty(UpgradableType.WEAPON_CRITICAL_HIT).Value = 50);
		Assert.True(Play(() => LevelPlayer.Dinos().Count > 0));
		EnemyBehaviour dino = LevelPlayer.Dinos()[0];
		// The first argument is the same shoot flag that Play passes, so this person taps to
		// shoot.
		var player = new LevelPlayer(true, false);
		player.Act();
		Host.Step();
		Transform weapon = LevelLoader.Instance().getMainWeapon().transform;
		// The weapon has turned toward its target.
		Assert.NotEqual(0f, weapon.eulerAngles.z);
		Assert.Equal(1, GlobalStatistics.Instance().GetStatisticsElement().gunFired);
		Assert.True(Host.RunUntil(() => GlobalStatistics.Instance().GetStatisticsElement().damageDealt > 0, 200));
		float lifepoints = BalanceManager.GetBalanceSettings()._dinoSettings[dino._id]._lifepoints, damage = LevelLoader.Instance().getMainWeapon().GetComponent<SimpleBowBehaviour>()._arrowDamage;
		// By the first frame with damage dealt, the bar already shows two arrows' worth taken from
		// the dino's balance lifepoints.
		Assert.Equal((lifepoints - 2 * damage) / dino._startEnergy, ((MinionBehaviour) dino)._healthBar.GetPercentage(), 3);
		float x = dino.transform.position.x;
		Host.RunFor(0.1f);
		// In 0.1 s after the hit the dino moves left by no more than 0.05.
		Assert.InRange(x - dino.transform.position.x, 0f, 0.05f);
		// Keeps shooting for up to 2000 frames until the level records a kill.
		Assert.True(Play(() => LevelStatistics.Instance().GetLevelStatisticsElement()._kills > 0, 2000, true));
		Host.Step();
		// The coin text is briefly scaled up after the kill.
		Assert.InRange(Settings._coinsText.transform.localScale.x, 1.01f, 1.3f);
		Assert.Equal(1, Count("CritText(Clone)"));
		Assert.Equal("Critical!", GameObject.Find("CritText(Clone)").GetComponent<SpriteText>().Text);
		Assert.True(LevelStatistics.Instance().GetLevelStatisticsElement()._crit > 0);
		Assert.Equal(1, GlobalStatistics.Instance().getEnemyKilled());
		LevelStatisticsElement level = LevelStatistics.Instance().GetLevelStatisticsElement();
		Assert.Equal("" + level._kills_bonus_coins, Settings._coinsText.Text);
		Assert.Equal(level._kills_bonus_crystals + " (10)", Settings._crystalsText.Text);
		// One kill fills one minion's share of the progress bar.
		Assert.Equal(1f / LevelLoader.Instance().getMinionCount(), LevelLoader.Instance().GetProgressBar().GetComponent<ProgressBarBehaviour>().GetPercentage(), 3);
		Assert.Equal(0f, ((MinionBehaviour) dino)._healthBar.GetPercentage());
		// The dead dino's object is destroyed within 3.1 s.
		Host.RunFor(3.1f);
		Assert.False(dino);
	}

	[Fact]
	public void TheWeaponFollowsBalanceAndUpgrades() {
		SetUpSlot(1, s => { s._selectedWeapon = 1; s.GetProperty(UpgradableType.WEAPON_FIRERATE).Value = 2; });
		LevelScene.Start(0);
		Host.Step();
		WeaponSetting stone = BalanceManager.GetBalanceSettings()._upgrades._weaponSettings[1];
		SimpleBowBehaviour bow = LevelLoader.Instance().getMainWeapon().GetComponent<SimpleBowBehaviour>();
		// Shoot time is the inverse of the fire rate at upgrade level 2.
		Assert.Equal(1f / stone._firerate.GetLinearValue(2), bow._shootTime, 4);
		Assert.Equal((int) stone._arrows.GetLinearValue(2), bow._numberArrows);
		// Impact is read at level 0 because the slot does not upgrade it.
		Assert.Equal(stone._impact.GetLinearValue(0), bow._arrowDamage);
		Assert.Equal("lvl2", bow.GetComponent<PackedSprite>().GetCurAnim().name);
		Tap(new Vector3(5, 1, 0));
		Host.RunFor(1f);
		// A single tap fires the full arrow count, and each arrow counts in gunFired.
		Assert.Equal(bow._numberArrows, GlobalStatistics.Instance().GetStatisticsElement().gunFired);
	}
}
