/*
 * Tests how starting a level builds it from slot 0 and the balance formulas. StartLevel can change
 * the slot first, and the loader then instantiates each level part once and takes life, energy and
 * autodefence from the upgrade values. The second test checks that replay numbers past the last
 * level wrap around to the level list's start, with a higher figure shown in parentheses in the
 * crystals text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J1StartLevelTests : LevelTest {
	[Fact]
	public void J1_StartALevelBuildsItFromTheSlotAndTheBalance() {
		// The slot is changed before the level is built, so armor 6, autodefence 2 and gas 7 all
		// show up in the built level.
		StartLevel(2, s => {
			s.GetProperty(UpgradableType.BUNKER_ARMOR).Value = 6;
			s.GetProperty(UpgradableType.BUNKER_AUTODEFENCE).Value = 2;
			s._gas = 7;
		});
		LevelLoader loader = LevelLoader.Instance();
		Assert.Equal(2, loader.getOneLevelSetting()._level);
		foreach (string made in new[] { "Floor0(Clone)", "Bunker(Clone)", "Weapon(Clone)", "Grenade(Clone)", "Gas(Clone)", "Tazer(Clone)",
				"SpellSlot0(Clone)", "Minions(Clone)", "Specials(Clone)", "Tutorials(Clone)", "Music(Clone)" })
			Assert.Equal(1, Count(made));
		Assert.Equal(BalanceCalculator.calcBunkerLife(), Settings.GetLife());
		// Life is 100 plus 20 per armor level, so armor 6 gives 220.
		Assert.Equal(100 + 20 * 6, Settings.GetLife());
		Assert.Equal(BalanceCalculator.calcBunkerEnergy(), Settings.GetEnergy());
		Assert.Equal(2, Settings.GetAutoDefenceDamage());
		Assert.Equal("2", Settings._levelText.Text);
		Assert.Equal("7 (10)", Settings._crystalsText.Text);
		GameObject bunker = loader.getCar();
		Assert.Equal("lvl1", bunker.GetComponent<PackedSprite>().GetCurAnim().name);
		Assert.Equal("lvl1", bunker.GetComponent<BunkerBehaviour>()._autodefence.GetCurAnim().name);
		Transform tile = GameObject.Find("FloorTileA(Clone)").transform;
		float x = tile.position.x;
		// Over one second of play the floor tiles scroll right.
		Host.RunFor(1f);
		Assert.True(tile.position.x > x);
	}

	[Fact]
	public void ReplaysWrapPastTheLastLevelAndCostMoreCrystalsLater() {
		int count = GoogleLevelManager.GetLevelSettings()._levelSettings.Count;
		// Level count equals one full pass, so it wraps to level 0 with a replay amount of 1.
		StartLevel(count);
		Assert.Equal(1, LevelLoader.Instance().GetReplayAmount());
		Assert.Equal(0, LevelLoader.Instance().getOneLevelSetting()._level);
		Assert.Equal("0 (10)", Settings._crystalsText.Text);

		Restart();
		StartLevel(24);
		Assert.Equal(24 % count, LevelLoader.Instance().getOneLevelSetting()._level);
		Assert.Equal("0 (12)", Settings._crystalsText.Text);
		// An unupgraded slot shows the bunker at lvl0 and gives the autodefence no animation.
		Assert.Equal("lvl0", LevelLoader.Instance().getCar().GetComponent<PackedSprite>().GetCurAnim().name);
		Assert.Null(LevelLoader.Instance().getCar().GetComponent<BunkerBehaviour>()._autodefence.GetCurAnim());
	}
}
