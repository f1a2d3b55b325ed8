/*
 * Holds one save slot's progress, selections and upgrade data as public fields for JsonMapper. It
 * also offers lookups for an upgrade property and for weapon unlock state.
 */
using System;

public class PlayerSlotDefs {
	public const string PLAYER_SLOT = "playerSlot";
}

[Serializable]
public class PlayerSlotSettings {
	public int _slotNr;
	
	public int _coins;
	public int _gas;
	public int _retries;
	public int _level;
	
	public int _selectedWeapon;
	public int _selectedGrenade;
	public int _selectedPoison;
	public int _selectedTazer;
	
	public int _purchases;
	public int _version = 1;
	
	public UpgradeSettings _upgradeSettings = new UpgradeSettings();
	
	/// <summary>
	/// Returns the first property of the given type, or the type's default when none matches.
	/// </summary>
	public UpgradablePropertyV3 GetProperty(UpgradableType type) {
		return _upgradeSettings._upgradableProperties.Find(x => x._propertyType == type );
	}
	
	/// <summary>
	/// A weapon is enabled once its balance unlock level is at or below _level; for example, unlock
	/// level 4 with _level 4 is enabled. DebugUnlocker flags force weapons 1 to 3 on.
	/// </summary>
	public bool IsWeaponEnabled(int weapon) {
		bool enabled = BalanceManager.GetBalanceSettings()._upgrades.GetWeaponUnlockLevel(weapon) <= _level;
		if (DebugUnlocker._unlockWeapon1 && weapon == 1) enabled = true;
		if (DebugUnlocker._unlockWeapon2 && weapon == 2) enabled = true;
		if (DebugUnlocker._unlockWeapon3 && weapon == 3) enabled = true;
		return enabled;
	}
}
