/// <summary>
/// Names of PlayerPrefs entries; there is one, FarmState.
/// </summary>
public enum PlayerPrefsCollection {
	FarmState
}
