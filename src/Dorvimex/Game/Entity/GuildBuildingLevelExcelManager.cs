using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Holds the guild building level rows and converts cumulative experience into level progress.
    /// </summary>
    public class GuildBuildingLevelExcelManager : DataWithIDManager<GuildBuildingLevelExcelEntity, int>
    {
        public static GuildBuildingLevelExcelManager Instance = new GuildBuildingLevelExcelManager();
        /// <summary>
        /// Reads the last row's totalExp, so it depends on the rows being in ascending order.
        /// Enumerable.Last throws if no rows are loaded.
        /// </summary>
        public int getMaximumBuildingExp()
        {
            return Instance.GetList.Last().totalExp;
        }

        /// <summary>
        /// Finds the highest level whose totalExp is at most the given value. Example: thresholds
        /// 0, 100, 300 and totalExp 150: BinarySearch returns ~2, and ~~2 - 1 gives index 1, so
        /// currentExp is 50 and nextLevelExp is 200. A value at or above the last threshold gives
        /// hasNextLevel false with -1 progress. A value below the first threshold leaves every
        /// field except totalExp at its default.
        /// </summary>
        public GuildBuildingLevelExpData getLevelDataFromExp(int totalExp)
        {
            var list = this.GetList.Select(x => x.totalExp).ToList();
            var resultLevel = list.BinarySearch(totalExp);
            if (resultLevel < 0)
            {
                resultLevel = ~resultLevel - 1;
            }
            GuildBuildingLevelExpData result = new GuildBuildingLevelExpData();
            result.totalExp = totalExp;
            if (resultLevel >= 0)
            {
                result.level = GetList[resultLevel].level;
                if (resultLevel < GetList.Count - 1)
                {
                    result.hasNextLevel = true;
                    result.currentExp = totalExp - GetList[resultLevel].totalExp;
                    result.nextLevelExp = GetList[resultLevel + 1].totalExp - GetList[resultLevel].totalExp;
                    result.buildingLevelData = GetList[resultLevel];
                }
                else
                {
                    result.hasNextLevel = false;
                    result.currentExp = -1;
                    result.nextLevelExp = -1;
                    result.buildingLevelData = GetList[Instance.GetList.Count - 1];
                }
            }
            return result;
        }
    }
}
