namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// A guild building's level from total experience, with the level's row of the building level table.
    /// </summary>
    public class GuildBuildingLevelExpData : LevelExpData
    {
        public GuildBuildingLevelExcelEntity buildingLevelData;
    }
}
