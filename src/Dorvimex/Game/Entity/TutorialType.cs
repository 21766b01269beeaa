/*
 * Tutorial sizes: Small at 0 and Large at 1.
 */
namespace Dorvimex.Game.Entity
{
    public enum TutorialType
    {
        Small,
        Large
    }
}
