/// <summary>
/// Names of the two slot lock sprites, lock_on and lock_off.
/// </summary>
public enum SpriteName {
	lock_on,
	lock_off
}
