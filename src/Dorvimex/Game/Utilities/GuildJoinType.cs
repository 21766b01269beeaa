/*
 * Three guild join policies, numbered 0 to 2. AllowAll is 0 and so the default value.
 */
namespace Dorvimex.Game.Utilities
{
	public enum GuildJoinType
	{
		AllowAll,
		NotAllowAnyone,
		AgreementRequire
	}
}
