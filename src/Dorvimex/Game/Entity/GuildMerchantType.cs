/*
 * Guild merchant kinds: three distribution tiers at 0 to 2, then the guild shop at 3.
 */
using Dorvimex.Core.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    public enum GuildMerchantType
    {
        normalDistribution,
        diamondDistribution,
        superDistribution,
        guildShop
    }
}
