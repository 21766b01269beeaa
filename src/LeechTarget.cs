/// <summary>
/// Leech recipients: the caster or all allies, with None as the last value.
/// </summary>
public enum LeechTarget
{
	Caster,
	AllAllies,
	None
}
