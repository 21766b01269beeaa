/*
 * Rarity tiers set five apart: N is 0, R 5, SR 10 and UR 15. The values between them have no name.
 */
namespace Dorvimex.Game.Utilities
{
	public enum HeroRarity
	{
		N = 0,
		R = 5,
		SR = 10,
		UR = 15
	}
}
