/*
 * Item kinds numbered in order from None (0) to PlayerConsumable2 (15), with PlayerToken set
 * apart.
 */
namespace Dorvimex.Game.Utilities
{
	public enum ItemType
	{
		None,
		Currency,
		Equipment,
		PlayerConsumable,
		FullHero,
		HeroSoulGem,
		EquipScrap,
		HeroConsumable,
		PlayerExp,
		PlayerEnergy,
		ItemOmniSoulGem,
		SellForGold,
		GuildExp,
		Ticket,
		SpecialConsumable,
		PlayerConsumable2,
		/// <summary>
		/// PlayerToken is 99, so values 16 to 98 have no name.
		/// </summary>
		PlayerToken = 99
	}
}
