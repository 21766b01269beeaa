/*
 * Merchant availability: disabled by level at 0, otherwise enabled with or without auto refresh.
 */
using Dorvimex.Core.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    public enum MerchantEnableStatus
    {
        DisableDueToLevel,
        EnableAndAutoRefresh,
        EnableAndNotAutoRefresh
    }
}
