/// <summary>
/// Gem destruction order: one after another, or all at once.
/// </summary>
public enum RG_GemDestroyRule
{
	Sequence,
	InstantAll
}
