/*
 * Mission requirement kinds in numbered blocks. False and True take 0 and 1, then runs start at
 * 101, 201, 301 and so on up to 2001. Each member after an explicit value counts up by one.
 */
namespace Dorvimex.Game.Utilities
{
	public enum MissionRequireType
	{
		False,
		True,
		TimeEvent = 101,
		NormalCount,
		EliteCount,
		GoldOrExpCount,
		WeekdayCount,
		IncreaseSkill,
		EnchantEquip,
		ArenaFightCount,
		MidasHandCount,
		GachaCount,
		FarQuestCount,
		GuildMercenary,
		MonthlyPaidBonus,
		HyperArenaFightCount,
		AdvMonthlyPaidBonus,
		HostCoopRoomCount,
		/// <summary>
		/// JoinCoopRoomCount ends the first block at 117, because TimeEvent starts it at 101.
		/// </summary>
		JoinCoopRoomCount,
		HeroRankCount = 201,
		StageClear,
		/// <summary>
		/// PlayerLevel is set to 204, so 203 has no name while StageClear stays at 202.
		/// </summary>
		PlayerLevel = 204,
		TotalCampaignStar,
		HeroEquipItemCount = 301,
		FinishDailyMissionCount,
		HeroCountWithStars,
		ObtainHeroSoulGemCount,
		ObtainItemCount,
		SpendItemCount,
		BuyEnergyCount,
		HeroCountWithLevel,
		PaymentForDiamondCount = 401,
		TotalPaymentForDiamond,
		HeroLevelUpCount,
		HeroRankUpCount,
		KillMinionMonsterCount = 501,
		KillBossMonsterCount,
		BuyMerchantItemCount,
		NormalClearCount,
		EliteClearCount,
		RouteleeCount = 601,
		RouteleeTargetItem,
		TargetHeroStar = 701,
		TargetHeroRank,
		TargetHeroLevel,
		TargetHeroFightPower,
		TargetHeroIncreaseFightPower = 801,
		TargetHeroIncreaseStar,
		TargetHeroIncreaseRank,
		TargetHeroIncreaseLevel,
		TargetHeroIncreaseEquip,
		TargetHeroIncreaseSkillLevel,
		SpecificCampaignVictoryCount = 901,
		VictoryOtherPlayerRaidboss = 1001,
		TargetRaidBossLevel,
		/// <summary>
		/// The history block runs from 2001 to 2005, and its values from 2002 to 2005 equal those
		/// of PlayerHistroyType's four members.
		/// </summary>
		ObtainHeroSoulGemHistory = 2001,
		FinishDailyMissionHistory,
		ObtainItemHistory,
		SpendItemHistory,
		HeroLevelUpHistory
	}
}
