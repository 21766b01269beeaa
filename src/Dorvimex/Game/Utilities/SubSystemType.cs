/*
 * Subsystem identifiers with no explicit values, so NoConstraint is 0, Payment 14 and
 * TutorialMission 43. Inserting or moving a member renumbers every member after it.
 */
namespace Dorvimex.Game.Utilities
{
	public enum SubSystemType
	{
		NoConstraint,
		MailBox,
		Gacha,
		HeroPage,
		ItemPage,
		CombinePage,
		MissionPage,
		DailyMissionPage,
		HeroEquip,
		HeroRank,
		HeroSkill,
		HeroStar,
		ChatPage,
		MidasHand,
		Payment,
		BuyEnergy,
		CampaignNormal,
		CampaignElite,
		ArenaPage,
		CampaignGoldOrExp,
		CampaignWeekday,
		FriendInvitePage,
		DataAlbumPage,
		DailyBonusPage,
		SpecialEventPage,
		EquipEnchantPage,
		GuildPage,
		FarQuestPage,
		TranformAllExceedSoulGem,
		TransformOmniToSoulGem,
		MerchantPage,
		HeroSort,
		RankingPage,
		ActivityPage,
		CampaignExp,
		RaidBoss,
		HyperArena,
		GuardianChest,
		Roulette,
		Gift,
		Enchantment,
		CampaignFunction,
		CoopBattle,
		/// <summary>
		/// TutorialMission is 43. New members added after it leave every earlier number unchanged.
		/// </summary>
		TutorialMission
	}
}
