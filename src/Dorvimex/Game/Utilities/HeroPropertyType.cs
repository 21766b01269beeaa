/*
 * Hero property kinds, with None as 0 and HeroGender as 4.
 */
namespace Dorvimex.Game.Utilities
{
	public enum HeroPropertyType
	{
		None,
		HeroElement,
		HeroRarity,
		HeroType,
		HeroGender
	}
}
