/*
 * Gift reset schedules, with None as the default, and whether a gift is paid in cash or in items.
 */
using Dorvimex.Core.Utilities;

namespace Dorvimex.Game.Utilities
{
    public enum GiftResetType
    {
        None,
        KDays,
        KMonth,
        ByWeekday
    }

    public enum GiftPaymentType
    {
        CashPaid,
        ItemPaid
    }
}
