/*
 * Leaderboard owners: Player is 0 and Guild is 1.
 */
namespace Dorvimex.Game.Utilities
{
	public enum LeaderBoardMainType
	{
		Player,
		Guild
	}
}
