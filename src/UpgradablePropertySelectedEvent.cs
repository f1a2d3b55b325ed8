/// <summary>
/// Event that makes UpgradeOverlayBehaviour open or close the upgradable-property panel; its
/// payload is ignored.
/// </summary>
public class UpgradablePropertySelectedEvent : EventBase<int> {
}
