/// <summary>
/// Recorded counters: fever count, gems cleared in one chain, chain combos, fever gem clears and
/// chain count.
/// </summary>
public enum StarRecordType
{
	FeverCount,
	SingleChainClearGems,
	ChainCombo,
	FeverGemClear,
	ChainCount
}
