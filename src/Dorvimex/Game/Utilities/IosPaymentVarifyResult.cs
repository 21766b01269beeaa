/*
 * Outcomes of an iOS payment check. Success is 0, and each failure has its own negative code, from
 * -1 to -5.
 */
namespace Dorvimex.Game.Utilities
{
	public enum IosPaymentVarifyResult
	{
		Success,
		In_App_Null = -1,
		In_App_Count_0 = -2,
		Product_Id_Not_Match = -3,
		Transaction_Id_Not_Match = -4,
		Other_Error = -5
	}
}
