/*
 * Stage progress states: cleared 0, Newest 1, OverProgress 2.
 */
namespace Dorvimex.Game.Utilities
{
	public enum StageProgressState
	{
		cleared,
		Newest,
		OverProgress
	}
}
