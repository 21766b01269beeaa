/*
 * Two timing modes, Start as the default 0 and Delay as 1.
 */
namespace Dorvimex.Game.Entity
{
    public enum LoadABTimeType
    {
        Start,
        Delay
    }
}
