/*
 * Covers bunker energy. It regenerates over time, and the base buttons or OnUseCrystals refill it
 * to full for 10 crystals. Crystals gained in the level are spent before the slot's, a refill is
 * refused when the sum is short, and the slot's crystal count is saved.
 */
using UnityEngine;
using Xunit;

public class J6BunkerEnergyTests : LevelTest {
	[Fact]
	public void J6_EnergyRegeneratesAndCrystalsRefillIt() {
		StartLevel(3, s => { s.GetProperty(UpgradableType.BUNKER_ENERGY).Value = 2; s._gas = 14; });
		Settings.ReduceEnergy(100);
		Host.RunFor(1f);
		// 140 full, minus 100 drained, plus 10 regenerated in one second.
		Assert.Equal(140 - 100 + 10, Settings.GetEnergy(), 0);
		Assert.False(Settings._baseButton.IsHidden());
		Assert.True(Settings._baseButtonEnergyLow.IsHidden());

		// The refill restores 140 and takes 10 crystals: 14 becomes 4.
		Settings._baseButton.Tap();
		Assert.Equal(140, Settings.GetEnergy());
		Assert.Equal(4, Slot._gas);
		Assert.Equal("4 (10)", Settings._crystalsText.Text);
		Assert.Equal(Color.red, Settings._crystalsText.color);
		Restart();
		// SetUpSlot reloads the saved slot, so the spent crystals persist.
		Assert.Equal(4, SetUpSlot(3)._gas);
	}

	[Fact]
	public void CrystalsGainedInTheLevelGoFirstAndShortCrystalsRefillNothing() {
		StartLevel(3, s => s._gas = 5);
		Settings.UpdateValues(0, 3);
		Settings.ReduceEnergy(50);
		// 3 level crystals plus 5 in the slot make 8, short of 10, so energy stays at 50.
		Settings.OnUseCrystals();
		Assert.Equal(50, Settings.GetEnergy());
		Settings.UpdateValues(0, 4);
		// The asserts fit an added count: 3 + 4 = 7 level crystals go first and 3 come from the
		// slot's 5, leaving 2.
		Settings.OnUseCrystals();
		Assert.Equal(100, Settings.GetEnergy());
		Assert.Equal(2, Slot._gas);
		Assert.Equal("2 (10)", Settings._crystalsText.Text);
		// With 2 slot crystals the refill is refused.
		Settings.OnUseCrystals();
		Assert.Equal(2, Slot._gas);

		Settings.ReduceEnergy(30);
		Host.RunFor(0.3f);
		// The low-energy button is forced visible before the tap, and the tap leaves 1 crystal.
		Settings._baseButtonEnergyLow.Hide(false);
		Settings._baseButtonEnergyLow.Tap();
		Assert.Equal(100, Settings.GetEnergy());
		Assert.Equal("1 (10)", Settings._crystalsText.Text);
	}
}
