/// <summary>
/// Gem function kinds numbered from 0; None_ReGemFunc is -1, outside that range.
/// </summary>
public enum RG_GemFuncType
{
	Normal_ReGemFunc,
	Ultimate_ReGemFunc,
	Rainbow_ReGemFunc,
	ClickRock_ReGemFunc,
	TimeRock_ReGemFunc,
	Fever_ReGemFunc,
	Combine_ReGemFunc,
	SpecialDestroy_ReGemFunc,
	None_ReGemFunc = -1
}
