using Dorvimex.Core.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// UR is 0, so default(ExceptionExchangeType) is UR, not an empty value.
    /// </summary>
    public enum ExceptionExchangeType
    {
        UR,
        SR,
        NorR,
        R,
        N,
        /// <summary>
        /// token is 5: the entry gives the fixed token item instead of a drawn rarity.
        /// </summary>
        token
    }
}
