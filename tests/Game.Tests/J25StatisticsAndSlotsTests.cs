/*
 * Checks that save slots and statistics survive a restart. Slot 1 keeps its coins and level. A
 * slot whose stored string is broken comes back empty, still numbered 2. Kill counts reload from
 * both statistics singletons.
 */
using UnityEngine;
using Xunit;

public class J25StatisticsAndSlotsTests : GameTest {
	[Fact]
	public void J25_StatisticsAndSlotsAreKeptAsJson() {
		var manager = new GameObject("Settings").AddComponent<PlayerSettingsManagerBehaviour>();
		manager.GetSlot(1)._coins = 120;
		manager.GetSlot(1)._level = 3;
		manager.SaveSlot(1);
		PlayerPrefs.SetString("slot2", "{damaged");
		GlobalStatistics.Instance().incEnemyKilled();
		GlobalStatistics.Instance().SaveStatistics();
		LevelStatistics.Instance().GetLevelStatisticsElement();
		LevelStatistics.Instance().IncKills();
		LevelStatistics.Instance().SaveStatistics();

		Restart();
		var again = new GameObject("Settings").AddComponent<PlayerSettingsManagerBehaviour>();
		Assert.Equal(120, again.GetSlot(1)._coins);
		Assert.Equal(3, again.GetSlot(1)._level);
		Assert.Equal(2, again.GetSlot(2)._slotNr);
		Assert.Equal(0, again.GetSlot(2)._coins);
		Assert.Equal(1, GlobalStatistics.Instance().getEnemyKilled());
		Assert.Equal(1, LevelStatistics.Instance().GetLevelStatisticsElement()._kills);
	}
}
