/*
 * Serializable record of one vehicle: its id, whether it is unlocked, and a life-point modifier.
 */
using System;

[Serializable]
public class VehicleSetting {
    public bool _unlocked;
    public int _id;
    public int _lifePointModifier;

    public VehicleSetting() {
    }

    /// <summary>
    /// Leaves _unlocked at false.
    /// </summary>
    public VehicleSetting(int id, int lifePoints) {
        this._id = id;
        this._lifePointModifier = lifePoints;
    }
}
