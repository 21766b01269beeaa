/*
 * Byte-sized purchase verdict with Succeed as 0 and Failed as 1, so the default value is Succeed.
 */
namespace Dorvimex.Game.Utilities
{
	public enum IosPurchaseVerifyResultCode : byte
	{
		Succeed,
		Failed
	}
}
