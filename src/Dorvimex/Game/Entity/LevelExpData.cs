namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Where a total of experience stands on a level table: the level reached, the experience
    /// gained inside that level, and how much the next level needs.
    /// </summary>
    public class LevelExpData
    {
        public int level;

        public int totalExp;

        public int currentExp;

        public int nextLevelExp;

        public bool hasNextLevel;
    }
}
