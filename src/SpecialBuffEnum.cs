/// <summary>
/// Special buff kinds: none or an enlarged buff effect.
/// </summary>
public enum SpecialBuffEnum
{
	None,
	EnlargeBuffEffect
}
