/// <summary>
/// Which combo text to use: none, the first or the last.
/// </summary>
public enum RG_ComboTextRule
{
	None,
	First,
	Last
}
