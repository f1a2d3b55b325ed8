/*
 * Plays levels through the shared LevelTest helpers and compares dino behaviour with the balance
 * data. The first test waits until just before the earliest spawn. It then checks lane, collision
 * rectangles, randomized life and size, colour and walking speed, that a paused level spawns
 * nothing, and that the bunker loses life and shows low smoke below three quarters. The second
 * test replaces level 3's spawns with a ranged dino and a boss. It tests ranged damage, the
 * quad-damage charge and a spell that knocks the boss back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class J2DinoWavesTests : LevelTest {
	[Fact]
	public void J2_DinosSpawnOnTimeWalkToTheBunkerAndBiteIt() {
		StartLevel(1);
		OneLevelSetting level = LevelLoader.Instance().getOneLevelSetting();
		DinoSpawn first = level._dinoSpawns.OrderBy(d => d._dinoSpawntime).First();
		// Stops 0.3 seconds before the earliest spawn time so the empty check below cannot yet see
		// a dino.
		Play(() => Time.time > first._dinoSpawntime - 0.3f);
		Assert.Empty(LevelPlayer.Dinos());
		Assert.True(Play(() => LevelPlayer.Dinos().Count > 0, 100));
		Host.Step();
		EnemyBehaviour dino = LevelPlayer.Dinos()[0];
		Assert.InRange(dino.transform.position.y, first._dinoBucket - 2.4f, first._dinoBucket - 1.3f);
		Bounds b = dino.GetComponent<Collider>().bounds;
		Assert.Equal(new Rect(b.min.x, b.min.y, b.size.x, b.size.y), dino.GetCollisionRectangle());
		WallBehaviour wall = Object.FindObjectOfType<WallBehaviour>();
		b = wall.GetComponent<Collider>().bounds;
		Assert.Equal(new Rect(b.min.x, b.min.y, b.size.x, b.size.y), wall.GetCollisionRectangle());
		DinoSettings balance = BalanceManager.GetBalanceSettings()._dinoSettings[dino._id];
		// Life and size are checked within about 11 percent either way of the balance value, so a
		// randomized spread passes.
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

	[Fact]
	public void SpittersHurtFromRangeBossesChargeForQuadDamageAndSpecialsThrowThemBack() {
		GoogleLevelManager.GetLevelSettings()._levelSettings[3]._dinoSpawns = new List<DinoSpawn> {
			new DinoSpawn { _dinoId = 2, _dinoSpawntime = 0.5f, _dinoBucket = 0 }, new DinoSpawn { _dinoId = 14, _dinoSpawntime = 0.5f, _dinoBucket = 4 } };
		StartLevel(3, s => s.GetProperty(UpgradableType.BUNKER_AUTODEFENCE).Value = 3);
		// Moves spawn slot 4, the one the second spawn's bucket 4 uses, out to x 30.
		LevelLoader.Instance()._minionSpawnSlots[4].transform.position = new Vector3(30, 2, 0);
		Assert.True(Play(() => Count("Spit(Clone)") > 0));
		MinionRangedBehaviour spitter = Object.FindObjectOfType<MinionRangedBehaviour>();
		float x = spitter.transform.position.x;
		Assert.True(x > -4f);
		Assert.True(Play(() => Settings.GetLife() < Settings._startLife, 200));
		Assert.True(!spitter || spitter._healthBar.GetPercentage() < 1f);
		// The spitter may have been destroyed by now; if it still lives, its x must not have
		// changed.
		Assert.Equal(x, spitter ? spitter.transform.position.x : x, 2);

		BossBehaviour boss = Object.FindObjectOfType<BossBehaviour>();
		Assert.True(Play(() => Count("QuadDamageText(Clone)") > 0));
		float life = Settings.GetLife();
		Host.Step();
		Assert.Equal("Quad damage!", GameObject.Find("QuadDamageText(Clone)").GetComponent<SpriteText>().Text);
		Play(() => LevelLoader.Instance().GetSpellSlots()[0].GetComponent<SpellSlotBehaviour>().CanLaunch());
		x = boss.transform.position.x;
		Drag(0, boss.transform.position);
		Host.RunFor(0.5f);
		Assert.True(boss.transform.position.x > x + 1f);
	}
}
