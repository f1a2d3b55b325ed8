/// <summary>
/// The three states a level map setting can be in: locked, active or done.
/// </summary>
public enum LevelMapSettingState {
	LOCKED,
	ACTIVE,
	DONE
}
