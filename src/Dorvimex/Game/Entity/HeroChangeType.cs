/*
 * Hero progression change kinds: experience gain, rank up and star up.
 */
namespace Dorvimex.Game.Entity
{
    public enum HeroChangeType
    {
        ExpGain,
        RankUp,
        StarUp
    }
}
