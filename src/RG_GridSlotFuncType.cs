/// <summary>
/// Grid slot function kinds: normal or gem-converting.
/// </summary>
public enum RG_GridSlotFuncType
{
	Normal_ReSlotFunc,
	ConvertGem_ReSlotFunc
}
