/*
 * Operation kinds numbered 0 to 9 in order, then blocks from 11, 21 and 31, plus MilkGift at 81
 * and Month at 99. The value 10 has no name.
 */
namespace Dorvimex.Game.Utilities
{
	public enum XOpeartionType
	{
		MessageOnly,
		IncreaseRatio,
		ItemExchange,
		PurchaseBonus,
		ExtraMission,
		ExtraDailyBonus,
		CampaignItemDrops,
		ExtraCampaign,
		ExtraGacha,
		ExtraRoulette,
		LeaderBoard = 11,
		AccumPayment,
		PackageMissionSub,
		PackageMissionMain,
		BuyableGift = 21,
		BuyableMonth,
		BuyableLevel,
		RivalSeason = 31,
		MilkGift = 81,
		Month = 99
	}
}
