/// <summary>
/// Four weapon kinds: arrows, stone, oil and machine gun.
/// </summary>
public enum WeaponType {
	ARROWS,
	STONE,
	OIL,
	MACHINEGUN
}
