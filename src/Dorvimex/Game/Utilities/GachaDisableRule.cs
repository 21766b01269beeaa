/*
 * Gacha availability rules; in GachaEnableMode, NotOpen is an alias that equals Disable, 0.
 */
namespace Dorvimex.Game.Utilities
{
    public enum GachaDisableRule
    {
        NotDisable,
        OneBonusDisable
    }

    public enum GachaEnableMode
    {
        Disable,
        AlwaysEnable,
        XOpEnable,
        NotOpen = Disable
    }

}
