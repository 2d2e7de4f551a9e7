/// <summary>
/// Sound names for AudioManager.PlaySound.
/// </summary>
public class Sounds {
	public const int error = AudioManager.Boom;
	public const int SFX_BUTTON = AudioManager.Button;
}
