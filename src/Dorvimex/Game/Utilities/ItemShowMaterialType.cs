/*
 * Display materials for items: None 0, Bling 1, Rainbow 2.
 */
namespace Dorvimex.Game.Utilities
{
	public enum ItemShowMaterialType
	{
		None,
		Bling,
		Rainbow
	}
}
