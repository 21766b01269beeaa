/// <summary>
/// Scrap combine filter: all scraps or equipment scraps only.
/// </summary>
public enum ScrapCombineSortCategory
{
	All,
	EquipmentScrap
}
