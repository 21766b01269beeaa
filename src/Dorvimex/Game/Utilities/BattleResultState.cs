/*
 * Battle outcomes in the order None, Lose, TimeUp, Win, so Win has the highest value, 3.
 */
using ProtoBuf;

namespace Dorvimex.Game.Utilities
{
    public enum BattleResultState
    {
        None,
        Lose,
        TimeUp,
        Win
    }
}
