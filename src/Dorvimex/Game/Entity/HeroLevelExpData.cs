namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// A hero's level from total experience, with the level's row of the hero level table.
    /// </summary>
    public class HeroLevelExpData : LevelExpData
    {
        public HeroLevelExcelEntity heroLevelData;
    }
}
