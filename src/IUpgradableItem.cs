/// <summary>
/// Lets callers ask whether an item can be upgraded, and what it costs in coins and in gas.
/// </summary>
public interface IUpgradableItem {
	bool CanUpgrade();
	int GetCoinCost();
	int GetGasCost();
}
