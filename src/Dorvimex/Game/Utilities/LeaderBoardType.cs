/*
 * Leaderboard kinds, grouped by explicit starting values 11, 21, 31, 41, 51, 61, 71 and 101. Each
 * member after a start counts up by one, so PVE_CubeCount is 45 and PVP2_TotalDamage is 62.
 */
namespace Dorvimex.Game.Utilities
{
	public enum LeaderBoardType
	{
		ArenaRanking,
		TotalFightPower,
		MaxHeroFightPower,
		SpecificHeroFightPower = 11,
		SpecificRaidBossHighestLevel = 21,
		TotalRaidBossDamagesInPeriod,
		TotalPayemntInPeriod = 31,
		PVE_MaxChain = 41,
		PVE_FeverCount,
		PVE_MaxSingleDamage,
		PVE_TotalDamage,
		PVE_CubeCount,
		CoopCount = 51,
		PVP1_TotalDamage = 61,
		PVP2_TotalDamage,
		TotalItemGain = 71,
		TotalItemUse,
		GuildLevelRanking = 101
	}
}
