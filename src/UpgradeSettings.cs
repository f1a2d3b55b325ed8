/*
 * Holds a player's upgrade data: a version number, one upgradable property per upgrade type, and
 * weapon settings. Properties are looked up by type, and only weapon 0 counts as unlocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class UpgradeSettings
{
    public int Version;
    public List<UpgradablePropertyV3> _upgradableProperties = new List<UpgradablePropertyV3>();
    public List<WeaponSetting> _weapons;

    public UpgradeSettings()
    {
        // Fresh settings get one entry for each of these 13 types, in this order.
        _upgradableProperties.Add(new UpgradablePropertyV3(UpgradableType.WEAPON_FIRERATE));
        _upgradableProperties.Add(new UpgradablePropertyV3(UpgradableType.WEAPON_IMPACT));
        _upgradableProperties.Add(new UpgradablePropertyV3(UpgradableType.WEAPON_CRITICAL_HIT));
        _upgradableProperties.Add(new UpgradablePropertyV3(UpgradableType.WEAPON_KNOCKBACK));
        _upgradableProperties.Add(new UpgradablePropertyV3(UpgradableType.BUNKER_ARMOR));
        _upgradableProperties.Add(new UpgradablePropertyV3(UpgradableType.BUNKER_AUTODEFENCE));
        _upgradableProperties.Add(new UpgradablePropertyV3(UpgradableType.BUNKER_ENERGY));
        _upgradableProperties.Add(new UpgradablePropertyV3(UpgradableType.SPECIALS_ARTILLERY));
        _upgradableProperties.Add(new UpgradablePropertyV3(UpgradableType.SPECIALS_GRENADE));
        _upgradableProperties.Add(new UpgradablePropertyV3(UpgradableType.SPECIALS_LIGHTNING));
        _upgradableProperties.Add(new UpgradablePropertyV3(UpgradableType.SPECIALS_POISON_GAS));
        _upgradableProperties.Add(new UpgradablePropertyV3(UpgradableType.SPECIALS_POISON_STORM));
        _upgradableProperties.Add(new UpgradablePropertyV3(UpgradableType.SPECIALS_TAZER));
    }

    public UpgradablePropertyV3 GetProperty(UpgradableType type)
    {
        // Returns the first entry of that type, or null when none matches.
        return _upgradableProperties.FirstOrDefault(x => x._propertyType == type);
    }

    public bool IsWeaponUnlocked(int weapon)
    {
        // Only weapon 0 is unlocked; every other index returns false.
        if (weapon == 0)
            return true;
        return false;
    }
}
