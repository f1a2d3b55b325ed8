/// <summary>
/// Holds one global debug switch that any code may read or set.
/// </summary>
public static class GardaDexDebugSettings {
	public static bool _isDebug;
}
