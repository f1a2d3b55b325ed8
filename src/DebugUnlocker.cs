/// <summary>
/// Holds nine static unlock flags for weapons and spells, each false until something sets it.
/// </summary>
public static class DebugUnlocker {
	public static bool _unlockWeapon1 = false;
	public static bool _unlockWeapon2;
	public static bool _unlockWeapon3;
	public static bool _unlockSpell1a;
	public static bool _unlockSpell2a;
	public static bool _unlockSpell3a;
	public static bool _unlockSpell1b;
	public static bool _unlockSpell2b;
	public static bool _unlockSpell3b;
}
