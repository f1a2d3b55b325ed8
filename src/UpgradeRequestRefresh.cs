/// <summary>
/// Tells option buttons and selected icons to redraw from the player slot; its payload is ignored.
/// </summary>
public class UpgradeRequestRefresh : EventBase<int> {
}
