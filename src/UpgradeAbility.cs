/*
 * Defines weapon property kinds and a serializable upgradable property. Its level indexes
 * per-level coin and gas price lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public enum WeaponPropertyType
{
	FireRate = 0,
	Impact = 1,
	CriticalHit = 2,
	KnockBack = 3
}

[Serializable]
public class UpgradableProperty : IUpgradableItem
{
	public WeaponPropertyType propertyType;	
	/// <summary>
	/// The current upgrade level, which is also the index of the next price.
	/// </summary>
	public int Value;
	public List<int> _coinPrizes  = new List<int>();
	public List<int> _gasPrizes  = new List<int>();

	public UpgradableProperty (WeaponPropertyType type)
	{
		propertyType = type;
	}
		
	/// <summary>
	/// returns if it can still be upgraded
	/// </summary>
	/// <returns>bool</returns>
	public bool CanUpgrade()
	{
		// Example with three coin prices: at Value 2 an upgrade is still possible at
		// _coinPrizes[2]; at Value 3 the property is maxed.
		return Value < _coinPrizes.Count;
	}
	
	/// <summary>
	/// coin prize
	/// </summary>
	/// <returns>int</returns>
	public int GetCoinCost()
	{
		// Only valid while CanUpgrade is true; otherwise the index is out of range.
		return _coinPrizes[Value];
	}

	public int GetGasCost()
	{
		// _gasPrizes must be at least as long as _coinPrizes, because CanUpgrade checks only the
		// coin list.
		return _gasPrizes[Value];
	}
}
