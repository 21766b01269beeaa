/*
 * Gacha pull kinds; None is last at 3, so the default 0 is Normal.
 */
namespace Dorvimex.Game.Entity
{
    public enum GachaGetType
    {
        Normal,
        First,
        Bonus,
        None
    }
}
