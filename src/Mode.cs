/// <summary>
/// Mode names for LevelManager.mode.
/// </summary>
public class Mode {
	public const int CHALLENGE = LevelManager.CHALLENGE;
	public const int ENDLESS = LevelManager.ENDLESS;
}
