using System;

// Turns the balance settings and the current slot's upgrade levels into the values a level uses.
public static class BalanceCalculator {
	// Each pass through the whole level list adds this share of a dino's base value.
	private const float REPLAY_HEALTH = 0.5f, REPLAY_BOSS_HEALTH = 1f, REPLAY_DAMAGE = 0.25f, REPLAY_WORTH = 0.5f;

	// Nothing is kept between calls: the getters read the balance and the current slot each time,
	// as every scene loads its own slots and the weapon asks in Awake, maybe before this is called.
	public static void regetValues() {
	}

	private static Upgrades GetUpgrades() {
		return BalanceManager.GetBalanceSettings()._upgrades;
	}

	private static int GetLevel(UpgradableType type) {
		return UpgradeHelper.GetPlayerSlotSettings().GetProperty(type).Value;
	}

	private static float GetDinoValue(float value, int replayAmount, float perReplay) {
		return value * (1f + replayAmount * perReplay);
	}

	private static DinoSettings GetDino(int id) {
		return BalanceManager.GetBalanceSettings()._dinoSettings[id];
	}

	// small is the grenade, poison gas or tazer row; the big version (selected 1) is three rows on.
	private static float GetSpecialValue(UpgradableType small, int selected, Func<SpecialSetting, UpgradeBaseValue> value) {
		UpgradableType type = selected == 0 ? small : small + 3;
		Upgrades u = GetUpgrades();
		SpecialSetting[] specials = { u._grenade, u._poisonGas, u._tazer, u._artillery, u._poisonStorm, u._lightning };
		return value(specials[type - UpgradableType.SPECIALS_GRENADE]).GetLinearValue(GetLevel(type));
	}

	// the index of the selected weapon's settings (and of its sprites and sounds)
	public static int GetWeaponSetting() {
		return UpgradeHelper.GetPlayerSlotSettings()._selectedWeapon;
	}

	private static float GetWeaponValue(Func<WeaponSetting, UpgradeBaseValue> value, UpgradableType type) {
		return value(GetUpgrades()._weaponSettings[GetWeaponSetting()]).GetLinearValue(GetLevel(type));
	}

	// seconds between shots: the fire rate is shots per second
	public static float calcWpnShootTime() {
		return 1f / GetWeaponValue(w => w._firerate, UpgradableType.WEAPON_FIRERATE);
	}

	public static float calcArrowDamage() {
		return GetWeaponValue(w => w._impact, UpgradableType.WEAPON_IMPACT);
	}

	// chance in percent
	public static float calcCriticalHit() {
		return GetWeaponValue(w => w._critical, UpgradableType.WEAPON_CRITICAL_HIT);
	}

	public static float calcKnockback() {
		return GetWeaponValue(w => w._knockback, UpgradableType.WEAPON_KNOCKBACK);
	}

	// arrows per shot grow with the fire rate upgrade
	public static int calcAmountArrows() {
		return (int)GetWeaponValue(w => w._arrows, UpgradableType.WEAPON_FIRERATE);
	}

	public static float calcBunkerLife() {
		return GetUpgrades()._bunkerArmor.GetLinearValue(GetLevel(UpgradableType.BUNKER_ARMOR));
	}

	public static float calcBunkerEnergy() {
		return GetUpgrades()._bunkerEnergy.GetLinearValue(GetLevel(UpgradableType.BUNKER_ENERGY));
	}

	// damage dealt to each attacking dino per attack
	public static float calcBunkerAutodefence() {
		return GetUpgrades()._bunkerAutoDefence.GetLinearValue(GetLevel(UpgradableType.BUNKER_AUTODEFENCE));
	}

	public static float calcDinoHealth(int id, int replayAmount, bool boss) {
		return GetDinoValue(GetDino(id)._lifepoints, replayAmount, boss ? REPLAY_BOSS_HEALTH : REPLAY_HEALTH);
	}

	public static float calcDinoDamage(int id, int replayAmount) {
		return GetDinoValue(GetDino(id)._damage, replayAmount, REPLAY_DAMAGE);
	}

	public static int calcDinoCoins(int id, int replayAmount) {
		return (int)GetDinoValue(GetDino(id)._money, replayAmount, REPLAY_WORTH);
	}

	public static int calcDinoCrystals(int id, int replayAmount) {
		return (int)GetDinoValue(GetDino(id)._crystal, replayAmount, REPLAY_WORTH);
	}

	public static float calcGrenadeDmg(int selected) {
		return GetSpecialValue(UpgradableType.SPECIALS_GRENADE, selected, s => s._damage);
	}

	public static float calcGrenadeArea(int selected) {
		return GetSpecialValue(UpgradableType.SPECIALS_GRENADE, selected, s => s._area);
	}

	public static float calcGrenadeEnergyNeeded(int selected) {
		return GetSpecialValue(UpgradableType.SPECIALS_GRENADE, selected, s => s._energyCost);
	}

	// damage of each poison pulse
	public static float calcPoisonDmg(int selected) {
		return GetSpecialValue(UpgradableType.SPECIALS_POISON_GAS, selected, s => s._damage);
	}

	public static float calcPoisonArea(int selected) {
		return GetSpecialValue(UpgradableType.SPECIALS_POISON_GAS, selected, s => s._area);
	}

	public static float calcPoisonEnergyNeeded(int selected) {
		return GetSpecialValue(UpgradableType.SPECIALS_POISON_GAS, selected, s => s._energyCost);
	}

	// the tazer's "damage" is the speed it takes off a dino (MinionBehaviour.OnTazerHit)
	public static float calcTazerDmg(int selected) {
		return GetSpecialValue(UpgradableType.SPECIALS_TAZER, selected, s => s._speedModifier);
	}

	public static float calcTazerArea(int selected) {
		return GetSpecialValue(UpgradableType.SPECIALS_TAZER, selected, s => s._area);
	}

	public static float calcTazerEnergyNeeded(int selected) {
		return GetSpecialValue(UpgradableType.SPECIALS_TAZER, selected, s => s._energyCost);
	}

	// a mine blasts like a grenade, a gas trap poisons like the poison gas, at the slot's levels
	public static float calcSpecialMineDamage() {
		return calcGrenadeDmg(0);
	}

	public static float calcSpecialGasDamage() {
		return calcPoisonDmg(0);
	}

	// Level-end bonuses: nothing for a lost level, a quarter for replaying an earlier level.
	public static int calcBonusCoinsLevel(int level, float life, bool playPreviousLevel) {
		int coins = life > 0 ? 20 + 10 * level : 0;
		return playPreviousLevel ? coins / 4 : coins;
	}

	public static int calcBonusCrystalsLevel(int level, float life, bool playPreviousLevel, bool hasKilledSomething) {
		int crystals = life > 0 && hasKilledSomething ? 2 + level / 3 : 0;
		return playPreviousLevel ? crystals / 4 : crystals;
	}

	// the bunker life left is paid out, more on later levels
	public static int calcBonusCoinsLife(float life, int level) {
		return (int)(life * level / 20f);
	}

	public static int calcBonusCrystalsLife(float life) {
		return (int)(life / 50f);
	}
}
