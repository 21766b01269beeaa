namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// An equipment's enchant level from its enchant points, with the rank row holding the thresholds.
    /// </summary>
    public class EquipLevelExpData : LevelExpData
    {
        public EquipRankExcelEntity rankData;
    }
}
