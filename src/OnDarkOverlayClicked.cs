/// <summary>
/// Event type on the EventBase&lt;int&gt; bus that declares no members of its own.
/// </summary>
public class OnDarkOverlayClicked : EventBase<int> {
}
