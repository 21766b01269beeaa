namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// An equipment's enchant level from its enchant points, with the rank row holding the thresholds.
    /// </summary>
    public class EquipLevelExpData : LevelExpData
    {
        public EquipRankExcelEntity rankData;

        /// <summary>
        /// The enchant points of the rank's last level, the most an item of this rank can hold.
        /// </summary>
        public int getMaxEnchantValue
        {
            get { return rankData == null || rankData.enchantTable.Count == 0 ? 0 : System.Linq.Enumerable.Max(rankData.enchantTable.Values); }
        }
    }
}
