namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// A VIP level from total purchased diamonds, with the level's row of the VIP table.
    /// </summary>
    public class VIPLevelData : LevelExpData
    {
        public VIPExcelEntity vipExcelData;
    }
}
