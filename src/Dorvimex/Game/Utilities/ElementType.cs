/*
 * Six elements, from Normal at 0 through Darkness at 5.
 */
namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// Elements
    /// </summary>
    public enum ElementType
    {
        Normal, Fire, Water, Nature, Light, Darkness
    }
}
