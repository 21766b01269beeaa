/*
 * Billing back ends numbered 0 to 3. AlwaysSuccess is 0 and so the default value.
 */
namespace Dorvimex.Game.Utilities
{
	public enum InAppBillingType
	{
		AlwaysSuccess,
		GooglePlay,
		MOLPay,
		IOSPay
	}
}
