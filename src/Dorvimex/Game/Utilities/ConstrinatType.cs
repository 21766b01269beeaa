/*
 * Player constraint kinds grouped by tens: 10 to 12 for level, 21 for VIP, and 31 and 32 for hours
 * since registration.
 */
using Dorvimex.Core.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Utilities
{
    public enum ConstrinatType 
    {
        None,

        MoreThanLevel = 10,
        LessThanLevel = 11,
        LevelRange = 12,

        MoreThanVIP = 21,
        FromRegisterByHour = 31,
        FromRegisterRangeByHour  = 32
    }
}
