/*
 * Guild mission requirement kinds, numbered 0 to 8 in order. False is 0 and True is 1.
 */
namespace Dorvimex.Game.Utilities
{
	public enum GuildMissionRequireType
	{
		False,
		True,
		ContributeCount,
		DungeonCount,
		GuildLevel,
		ContributeMemberCount,
		MemberKillMinionMonsterCount,
		MemberKillBossMonsterCount,
		MemberLevel
	}
}
