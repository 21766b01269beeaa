/*
 * Decoration tags for how an item starts (open, locked or hidden), how it unlocks, and which
 * display slot it fills.
 */
using Dorvimex.Core.Utilities;

namespace Dorvimex.Game.Utilities
{
    public enum DecorationStartingType
    {
        StartOpen,
        Locked,
        Hide
    }

    public enum DecorationUnlockType
    {
        /// <summary>
        /// NotUnlock is the default 0.
        /// </summary>
        NotUnlock,
        StartUnlock,
        TimeUnlock,
        DiamondUnlock,
        ItemUnlock,
    }

    public enum DecorationType
    {
        Main_BG,
        Main_Char,
        PlayerIcon,
        PlayerFrame
    }
}
