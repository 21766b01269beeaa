/*
 * Selection reasons: FirstTime is 0, and the four product reasons are 10, 20, 30 and 40.
 */
namespace Dorvimex.Game.Utilities
{
	public enum MilkSelectReason
	{
		FirstTime,
		N_Product = 10,
		M_Product = 20,
		N_Plus_Product = 30,
		M_Plus_Product = 40
	}
}
