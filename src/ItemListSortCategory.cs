/// <summary>
/// Item list filter categories, with All first at value 0.
/// </summary>
public enum ItemListSortCategory
{
	All,
	Equipment,
	HeroSoulGem,
	Consumable
}
