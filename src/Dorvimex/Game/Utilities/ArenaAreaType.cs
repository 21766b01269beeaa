using ProtoBuf;

namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// Arena will have different mechanic<br/>
    /// Normal area user will automatically do the next battle after winning<br/>
    /// Entering legend means the player now fight to enter legend area, openation cannot enter while this state<br />
    /// Legend area user need to climb the rank stairs.
    /// </summary>
    public enum ArenaAreaType
    {
        /// <summary>
        /// NotInArena is 0, so an unset area means the player has no arena entry.
        /// </summary>
        NotInArena,
        NormalArea,
        /// <summary>
        /// The value is 2 and lies between NormalArea and LegendArea. It keeps the spelling
        /// "Lengend".
        /// </summary>
        EnteringLengend,
        LegendArea
    }
}
