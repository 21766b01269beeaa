/*
 * Hero list sort keys, with sorting by id as the default 0.
 */
namespace Dorvimex.Game.Entity
{
    public enum HeroSortingType
    {
        HeroSort_ById,
        HeroSort_ByLevel,
        HeroSort_ByFightPower,
        HeroSort_ByRarity
    }
}
