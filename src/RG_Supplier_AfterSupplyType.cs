/// <summary>
/// What happens to the supply amount after supplying: it is reset to zero or set to an exact value.
/// </summary>
public enum RG_Supplier_AfterSupplyType
{
	AlwaysSetToZero,
	SetToExactly
}
