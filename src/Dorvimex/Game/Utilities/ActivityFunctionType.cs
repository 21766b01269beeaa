using System.Security.Cryptography.X509Certificates;
using ProtoBuf;

namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// These type are what the function provider required
    /// </summary>
    public enum ActivityFunctionType
    {
        /// <summary>
        /// None is 0. The Ratio_ members take 1 to 5 in order.
        /// </summary>
        None,

        Ratio_EnergyRecorvery,
        Ratio_ArenaCoin,
        Ratio_FarQuestCoin,
        Ratio_GuildCoin,
        Ratio_HyperArena
    }
}
