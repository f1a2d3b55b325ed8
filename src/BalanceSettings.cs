/*
 * Serializable data that the balance loader fills and the game reads: per-dino stats, upgrade
 * values and costs. Values grow with level through constant/variable pairs, either linearly or, in
 * GetZinsesZinsValue, as a power. Upgrades indexes its cost array by UpgradableType and its weapon
 * list by weapon number. The constructors size and fill both, so every index holds an object
 * before any loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DinoSettings {
	public int _dino;
	public float _lifepoints;
	public float _damage;
	public float _runspeed;
	public float _money;
	public float _crystal;
	public float _attackSpeed;
	public float _size;
	public int _type;
	public float _colr;
	public float _colg;
	public float _colb;
	public float _behaviour;
}
[System.Serializable]
public class UpgradeBaseValue {
	public float _constant;
	public float _variable;
	/// <summary>
	/// Example: constant 2, variable 0.5 and level 4 give 2 + 0.5*4 = 4.
	/// </summary>
	public float GetLinearValue( int level ) {
		return _constant+(_variable*level);
	}
	public float GetZinsesZinsValue( int level ) {
		// Here the level is an exponent rather than a multiplier. Constant 1, variable 2 and level
		// 3 give 1 + 2^3 = 9, and level 0 adds 1.
		return _constant + Mathf.Pow( _variable, level );
	}
}
[System.Serializable]
public class CostValue {
	public float _coinsConstant;
	public float _coinsVariable;
	public float _gasConstant;
	public float _gasVariable;
	/// <summary>
	/// Defaults to 1 unless the spreadsheet or the JSON sets a value.
	/// </summary>
	public int _unlockLevel = 1;
}
[System.Serializable]
public class WeaponSetting {
	public UpgradeBaseValue _firerate = new UpgradeBaseValue();
	public UpgradeBaseValue _critical = new UpgradeBaseValue();
	public UpgradeBaseValue _knockback = new UpgradeBaseValue();
	public UpgradeBaseValue _impact = new UpgradeBaseValue();
	public UpgradeBaseValue _arrows = new UpgradeBaseValue();
	/// <summary>
	/// Weapons start at 99, and the Upgrades constructor sets weapon 0 to 0.
	/// </summary>
	public int _unlockLevel = 99;
}
[System.Serializable]
public class SpecialSetting {
	public UpgradeBaseValue _energyCost = new UpgradeBaseValue();
	public UpgradeBaseValue _area = new UpgradeBaseValue();
	public UpgradeBaseValue _damage = new UpgradeBaseValue();
	public UpgradeBaseValue _speedModifier = new UpgradeBaseValue();
	public UpgradeBaseValue _duration = new UpgradeBaseValue();
}

[System.Serializable]
public class Upgrades {
	public Upgrades() {
		for (int i=0; i<12; i++) {
			_weaponSettings.Add(new WeaponSetting());
		}
		_weaponSettings[0]._unlockLevel = 0;
		// One cost entry per UpgradableType name. Casting the enum to int is a valid index as long
		// as its values run from 0 without gaps.
		_costs = new CostValue[Enum.GetNames(typeof( UpgradableType )).Length];
		for (int i=0; i<_costs.Length; i++ ) {
			_costs[i] = new CostValue();
		}
	}

	public CostValue[] _costs;
	public List<WeaponSetting> _weaponSettings = new List<WeaponSetting>();
	public UpgradeBaseValue _bunkerArmor = new UpgradeBaseValue();
	public UpgradeBaseValue _bunkerAutoDefence = new UpgradeBaseValue();
	public UpgradeBaseValue _bunkerEnergy = new UpgradeBaseValue();
	public SpecialSetting _grenade = new SpecialSetting();
	public SpecialSetting _poisonGas = new SpecialSetting();
	public SpecialSetting _tazer = new SpecialSetting();
	public SpecialSetting _artillery = new SpecialSetting();
	public SpecialSetting _poisonStorm = new SpecialSetting();
	public SpecialSetting _lightning = new SpecialSetting();

	public float GetCoinCost( UpgradableType type, int level ) {
		CostValue cost = _costs[ (int)type ];
		// Example: coin constant 100, variable 50 and level 3 give 100 + 150 = 250. GetGasCost has
		// the same shape.
		return cost._coinsConstant+( cost._coinsVariable* level);
	}

	public float GetGasCost( UpgradableType type, int level ) {
		CostValue cost = _costs[ (int)type ];
		return cost._gasConstant+( cost._gasVariable* level);
	}

	public int GetUnlockLevel( UpgradableType type ) {
		CostValue cost = _costs[ (int)type ];
		return cost._unlockLevel;
	}

	public bool GetIsNewlyUnlocked( UpgradableType type, int lvl ) {
		CostValue cost = _costs[ (int)type ];
		// True only at the exact unlock level, not above it.
		return cost._unlockLevel==lvl;
	}
	public int GetWeaponUnlockLevel( int weapon ) {
		return _weaponSettings[weapon]._unlockLevel;
	}
	public bool IsWeaponNewlyUnlocked( int weapon, int lvl ) {
		return _weaponSettings[weapon]._unlockLevel==lvl;
	}
}

[System.Serializable]
public class BalanceSettings {
	public BalanceSettings() {
		// A spreadsheet load clears these defaults and adds one entry per row instead.
		for (int i=0; i<15; i++ ) {
			_dinoSettings.Add( new DinoSettings() );
		}
	}
	public List<DinoSettings> _dinoSettings = new List<DinoSettings>();
	public Upgrades _upgrades = new Upgrades();
}
