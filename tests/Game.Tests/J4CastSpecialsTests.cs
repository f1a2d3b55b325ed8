/*
 * Covers the spell slots. In the tests, a slot is dragged onto a dino once it can launch; energy
 * and stats move and the dino is hurt. Locked slots are hidden behind placeholders, and drained
 * energy dims a slot and blocks launches. The selected big grenade launches three, and the other
 * two slots slow or hurt a dino. Every cast goes through Drag, so each one takes three frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J4CastSpecialsTests : LevelTest {
	/// <summary>A dino on screen that is still walking (the rightmost one).</summary>
	static EnemyBehaviour DinoOnScreen() {
		// Waits until a dino stands between x = -3 and x = 6. Last then takes the final dino in
		// Dinos() order with x below 6, so the -3 bound only limits the wait.
		Assert.True(Play(() => LevelPlayer.Dinos().Any(d => d.transform.position.x < 6f && d.transform.position.x > -3f)));
		return LevelPlayer.Dinos().Last(d => d.transform.position.x < 6f);
	}

	[Fact]
	public void J4_DraggingAReadyGrenadeOntoDinosCostsEnergyAndHurtsThem() {
		PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_MINES_0, 3); // placed mines and traps leave the slots tappable
		PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_TRAPS_0, 3);
		StartLevel(3);
		SpellSlotBehaviour slot = LevelLoader.Instance().GetSpellSlots()[0].GetComponent<SpellSlotBehaviour>();
		// A slot cannot launch at the start of the level; the next Play waits until it can.
		Assert.False(slot.CanLaunch());
		EnemyBehaviour dino = DinoOnScreen();
		Play(() => slot.CanLaunch());
		float energy = Settings.GetEnergy();
		float health = ((MinionBehaviour) dino)._healthBar.GetPercentage();
		Drag(0, dino.transform.position);
		// The cost is the level-0 grenade energy, compared to two decimals.
		Assert.Equal(energy - BalanceCalculator.calcGrenadeEnergyNeeded(0), Settings.GetEnergy(), 2);
		// The dino may already be destroyed, which also passes.
		Assert.True(!dino || ((MinionBehaviour) dino)._healthBar.GetPercentage() < health);
		Assert.Equal(1, Count("GrenadeExplosion(Clone)"));
		Assert.Equal(1, LevelStatistics.Instance().GetLevelStatisticsElement()._specials);
		Assert.False(slot.CanLaunch());
		Host.Step();
		// One frame after the cast the slot's material cutoff is above 0.9.
		Assert.True(slot.GetComponent<Renderer>().material.GetFloat("_CutOff") > 0.9f);
	}

	[Fact]
	public void LockedSlotsShowThePlaceholderAndShortEnergyDimsTheSlot() {
		StartLevel(1);
		Assert.False(LevelLoader.Instance().GetSpellSlots()[2].activeSelf);
		// At level 1 the third slot is hidden and two locked placeholders are shown.
		Assert.Equal(2, Count("LockedSpell(Clone)"));
		Play(() => LevelLoader.Instance().GetSpellSlots()[0].GetComponent<SpellSlotBehaviour>().CanLaunch());
		// Drains all energy; after 0.3 s every sprite of the slot is at half alpha, and a drag
		// casts nothing.
		Settings.ReduceEnergy(Settings.GetEnergy());
		Host.RunFor(0.3f);
		Assert.All(LevelLoader.Instance().GetSpellSlots()[0].GetComponent<SpellSlotBehaviour>()._mySprites, s => Assert.Equal(0.5f, s.color.a));
		Drag(0, new Vector3(3, 0, 0));
		Assert.Equal(0, LevelStatistics.Instance().GetLevelStatisticsElement()._specials);
	}

	[Fact]
	public void BigVersionsLaunchThreeAndPoisonAndTazerHitInTheirRadius() {
		// Grenade 1 is selected, and bunker energy 10 gives enough energy to ready all three slots
		// within 10000 frames.
		StartLevel(3, s => { s._selectedGrenade = 1; s.GetProperty(UpgradableType.BUNKER_ENERGY).Value = 10; });
		EnemyBehaviour dino = DinoOnScreen();
		Play(() => LevelLoader.Instance().GetSpellSlots().All(s => s.GetComponent<SpellSlotBehaviour>().CanLaunch()), 10000);
		Drag(0, dino.transform.position);
		Host.RunFor(0.5f);
		Assert.Equal(3, LevelStatistics.Instance().GetLevelStatisticsElement()._specials);
		Assert.Equal(3, Count("GrenadeExplosion(Clone)"));
		dino = DinoOnScreen();
		float x = dino.transform.position.x;
		Drag(2, dino.transform.position);
		Host.RunFor(1f);
		// In 1 s the dino covers less than 1.1 times its run speed minus the tazer damage, plus
		// 0.1 of slack.
		Assert.True(x - dino.transform.position.x < BalanceManager.GetBalanceSettings()._dinoSettings[dino._id]._runspeed * 1.1f - BalanceCalculator.calcTazerDmg(0) + 0.1f);
		float health = ((MinionBehaviour) dino)._healthBar.GetPercentage();
		Drag(1, dino.transform.position);
		// Slot 1's effect has 4 s to lower the dino's health.
		Host.RunFor(4f);
		Assert.True(!dino || ((MinionBehaviour) dino)._healthBar.GetPercentage() < health);
	}
}
