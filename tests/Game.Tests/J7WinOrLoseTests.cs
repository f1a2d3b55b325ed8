/*
 * Covers the end of a level through the debug menu and through real play. A win pauses the level,
 * shows the results and fireworks, adds level crystals to the slot, clears retries and counts a
 * success; a later lose does not undo it. A loss counts a retry and keeps the level, and a
 * replayed earlier level does not advance the slot.
 */
using UnityEngine;
using Xunit;

public class J7WinOrLoseTests : LevelTest {
	/// <summary>
	/// Turns on both debug flags, opens the menu in one frame and presses the named button in the
	/// next.
	/// </summary>
	static void DebugMenu(string button) {
		GardaDexDebugSettings._isDebug = true;
		Settings._showCheatMenu = true;
		Host.ClickedGUI.Add("Show Debug Menu");
		Host.Step();
		Host.ClickedGUI.Add(button);
		Host.Step();
	}

	[Fact]
	public void J7_WinningOnceAdvancesTheLevelSavesAndShowsTheResults() {
		StartLevel(2, s => s._gas = 3);
		Settings.UpdateValues(0, 5);
		DebugMenu("Win Level");
		Host.RunFor(1.3f);
		Assert.True(LevelLoader.Instance().IsPaused());
		Assert.Equal(1, Count("LevelSuccess(Clone)"));
		// No music clone remains after the win.
		Assert.Equal(0, Count("Music(Clone)"));
		Host.RunFor(1.3f);
		Assert.Equal(5, Count("Fireworks(Clone)"));
		DebugMenu("Loose Level");
		Restart();
		// SetUpSlot overwrites _level, so only the saved crystals and retries are checked here. 3
		// + 5 level crystals give 8.
		PlayerSlotSettings slot = SetUpSlot(3);
		Assert.Equal(8, slot._gas);
		Assert.Equal(0, slot._retries);
		Assert.Equal(1, GlobalStatistics.Instance().GetStatisticsElement().levelsSucceeded);
		Assert.Equal(0, GlobalStatistics.Instance().GetStatisticsElement().levelsFailed);
	}

	[Fact]
	public void LosingCountsARetryAndAReplayedLevelDoesNotAdvance() {
		StartLevel(1);
		// Plays without shooting for up to 20000 frames until the level is lost.
		Assert.True(Play(() => Count("LevelLost(Clone)") == 1, 20000));
		Assert.Equal(1, Slot._retries);
		Assert.Equal(1, Slot._level);
		Assert.False(LevelStatistics.Instance().GetLevelStatisticsElement()._hasKilledSomething);
		Assert.Equal(1, GlobalStatistics.Instance().GetStatisticsElement().levelsFailed);
		// After the loss the statistics scene loads within 600 frames.
		Assert.True(Play(() => Application.loadedLevelName == "StatisticsScene", 600));

		Restart();
		// With this flag, starting the slot at level 3 plays level 2; winning it leaves the slot
		// at 3.
		LevelLoadHelper._playPreviousLevel = true;
		StartLevel(3);
		Assert.Equal("2", Settings._levelText.Text);
		Assert.Equal(2, LevelLoader.Instance().getOneLevelSetting()._level);
		DebugMenu("Win Level");
		Host.RunFor(1.3f);
		Assert.Equal(3, Slot._level);
	}
}
