namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// A player's level from total experience, with the level's row of the player level table.
    /// </summary>
    public class PlayerLevelExpData : LevelExpData
    {
        public PlayerLevelExcelEntity playerLevelData;
    }
}
