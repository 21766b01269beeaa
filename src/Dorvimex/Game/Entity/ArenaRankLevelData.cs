namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// An arena rank from total trophies, with the rank's row of the arena rank table.
    /// </summary>
    public class ArenaRankLevelData : LevelExpData
    {
        public ArenaRankExcelEntity excelEntity;
    }
}
