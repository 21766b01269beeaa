/*
 * Byte-sized Google Play verification outcomes; Succeed is 0, so a default value reads as success.
 */
namespace Dorvimex.Game.Utilities
{
    public enum GooglePlayPurchaseVerifyResultCode : byte
    {
        Succeed,
        Failed,
        ConsumeNeeded,
    }
}
