/*
 * Guild positions numbered upward from None (0), through AwaitForJoin, Member and Elder, to Master
 * (4).
 */
namespace Dorvimex.Game.Utilities
{
	public enum GuildPositionType
	{
		None,
		AwaitForJoin,
		Member,
		Elder,
		Master
	}
}
