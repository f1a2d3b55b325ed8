/// <summary>
/// Carries the chosen weapon option number from option buttons to the weapon info panel.
/// </summary>
public class WeaponSelectedEvent : EventBase<int> {
}
