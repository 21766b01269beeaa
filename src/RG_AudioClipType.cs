/// <summary>
/// Gem sound clips for press, release, destroy and drop.
/// </summary>
public enum RG_AudioClipType
{
	AudioClipPress,
	AudioClipRelease,
	AudioClipDestroy,
	AudioClipDrop
}
