/*
 * History kinds 2002 to 2005, equal in value to the last four MissionRequireType members.
 */
namespace Dorvimex.Game.Utilities
{
	public enum PlayerHistroyType
	{
		FinishDailyMission = 2002,
		ObtainItem,
		SpendItem,
		HeroLevelUp
	}
}
