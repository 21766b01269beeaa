/// <summary>
/// Sort filters; All is 0 and the five classes take 1 to 5.
/// </summary>
public enum HeroSortCategory
{
    All = 0,
    Tank = 1,
    Warrior = 2,
    Ranger = 3,
    Mage = 4,
    Healer = 5,
}
