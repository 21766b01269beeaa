/*
 * How a subsystem shows: Enable is 0, and a disabled subsystem is either greyed (1) or hidden (2).
 */
namespace Dorvimex.Game.Utilities
{
	public enum SubSystemEnableType
	{
		Enable,
		DisableAndGrey,
		DisableAndDisappear
	}
}
