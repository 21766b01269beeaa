/*
 * Operation states: NotEnable 0, Working 1, Display 2, NotDisplay 3.
 */
namespace Dorvimex.Game.Utilities
{
	public enum XOperationStatus
	{
		NotEnable,
		Working,
		Display,
		NotDisplay
	}
}
