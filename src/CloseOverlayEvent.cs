/// <summary>
/// Event published by option buttons to close every upgrade panel; its int payload is ignored.
/// </summary>
public class CloseOverlayEvent : EventBase<int> {
}
