/*
 * Awaken requirement kinds: None at 0, seven level, rank and star checks, and NotYet at 8.
 */
using ProtoBuf;

namespace Dorvimex.Game.Utilities
{
    public enum AwakenCondition
    {
        None,

        HeroLevel,
        HeroRank,
        HeroStar,
        TierRank,
        TierLevel,
        TargetRank,
        TargetLevel,

        NotYet
    }
}
