/*
 * Covers the mines and traps stored in PlayerPrefs for slot 0. They are placed only once an
 * unpaused frame runs, a mine blows up when a dino reaches it, none are placed on level 1, and a
 * trap's explosion leaves a dino nearly stopped.
 */
using UnityEngine;
using Xunit;

public class J5MinesAndTrapsTests : LevelTest {
	[Fact]
	public void J5_MinesWonForTheSlotArePlacedAndBlowUpUnderADino() {
		PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_MINES_0, 3);
		PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_TRAPS_0, 2);
		SetUpSlot(2);
		LevelScene.Start(0);
		// With the game paused, three frames place nothing; the first frame after unpausing places
		// all 3 mines and 2 traps.
		LevelLoader.Instance().pauseGame(true); // paused when the mines are due: they come once the game goes on
		Host.Steps(3);
		Assert.Equal(0, Count("Mine(Clone)"));
		LevelLoader.Instance().pauseGame(false);
		Host.Step();
		Assert.Equal(3, Count("Mine(Clone)"));
		Assert.Equal(2, Count("Trap(Clone)"));
		// Runs until one mine is gone, within 20000 frames, then expects damage and exactly one
		// explosion.
		Assert.True(Play(() => Count("Mine(Clone)") < 3, 20000));
		Assert.True(GlobalStatistics.Instance().GetStatisticsElement().damageDealt > 0);
		Assert.Equal(1, Count("MineExplosion(Clone)"));
	}

	[Fact]
	public void NoMinesOnTheFirstLevelsAndTrapsSlowDinos() {
		PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_MINES_0, 3);
		PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_TRAPS_0, 3);
		StartLevel(1);
		Host.Step();
		// At level 1 neither mines nor traps appear, even though PlayerPrefs holds 3 of each.
		Assert.Equal(0, Count("Mine(Clone)") + Count("Trap(Clone)"));

		Restart();
		PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_MINES_0, 0);
		StartLevel(2);
		Assert.True(Play(() => Count("Trap(Clone)") < 3, 20000));
		Assert.Equal(1, Count("TrapExplosion(Clone)"));
		EnemyBehaviour dino = LevelPlayer.Dinos()[0];
		float x = dino.transform.position.x;
		Host.RunFor(0.5f);
		// After the trap fires, the dino covers less than 0.2 in 0.5 s.
		Assert.True(x - dino.transform.position.x < 0.2f);
	}
}
