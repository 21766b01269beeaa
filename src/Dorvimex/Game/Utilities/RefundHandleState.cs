/*
 * Refund handling states: None 0, WaitForManual 1, Done 2.
 */
namespace Dorvimex.Game.Utilities
{
	public enum RefundHandleState
	{
		None,
		WaitForManual,
		Done
	}
}
