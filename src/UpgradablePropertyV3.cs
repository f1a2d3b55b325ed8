/*
 * Serializable upgrade entry: an upgradable type and its current level Value, with coin and gas
 * prices looked up from the balance settings.
 */
using System;
using UnityEngine;

[Serializable]
public class UpgradablePropertyV3 {
    public UpgradableType _propertyType;
    public int            Value;

    public UpgradablePropertyV3() {
    }

    public UpgradablePropertyV3(UpgradableType type) {
        this._propertyType = type;
    }

    /// <summary>
    /// Price for the current Value, looked up by type and level and converted with an int cast.
    /// </summary>
    public int GetCoinCost() {
        return (int) BalanceManager.GetBalanceSettings()._upgrades.GetCoinCost(this._propertyType, this.Value);
    }

    public int GetGasCost() {
        return (int) BalanceManager.GetBalanceSettings()._upgrades.GetGasCost(this._propertyType, this.Value);
    }

    /// <summary>
    /// Returns the next level without changing Value.
    /// </summary>
    public int GetValuePlusOne() {
        return this.Value + 1;
    }
}
