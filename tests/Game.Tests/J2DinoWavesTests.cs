using System.Linq;
using UnityEngine;
using Xunit;

public class J2DinoWavesTests : LevelTest {
	[Fact]
	public void J2_DinosSpawnOnTimeWalkToTheBunkerAndBiteIt() {
		StartLevel(1);
		OneLevelSetting level = LevelLoader.Instance().getOneLevelSetting();
		float first = level._dinoSpawns.Min(d => d._dinoSpawntime);
		Play(() => Time.time > first - 0.3f);
		Assert.Empty(LevelPlayer.Dinos());
		Assert.True(Play(() => LevelPlayer.Dinos().Count > 0, 100));
		Host.Step();
		EnemyBehaviour dino = LevelPlayer.Dinos()[0];
		DinoSettings balance = BalanceManager.GetBalanceSettings()._dinoSettings[dino._id];
		Assert.InRange(dino._startEnergy, balance._lifepoints * 0.89f, balance._lifepoints * 1.11f);
		Assert.InRange(dino.transform.localScale.x, balance._size * 0.89f, balance._size * 1.11f);
		Assert.Equal(balance._colr, dino.GetComponent<PackedSprite>().color.r, 3);
		float x = dino.transform.position.x;
		Host.RunFor(1f);
		Assert.InRange(x - dino.transform.position.x, balance._runspeed * 0.8f, balance._runspeed * 1.15f);

		LevelLoader.Instance().pauseGame(true);
		int spawned = Object.FindObjectsOfType<EnemyBehaviour>().Length;
		Host.RunFor(30f);
		Assert.Equal(spawned, Object.FindObjectsOfType<EnemyBehaviour>().Length);
		LevelLoader.Instance().pauseGame(false);

		Assert.True(Play(() => Settings.GetLife() < Settings._startLife));
		Play(() => Settings.GetLife() < Settings._startLife * 0.75f);
		Assert.Equal(1, Count("SmokeLow(Clone)"));
	}
}
