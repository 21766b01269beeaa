/*
 * Answers experience questions from the player level table: the top player experience, the hero
 * experience cap at a player level, and which level a given experience total falls in.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    public class PlayerLevelExcelManager : DataWithIDManager<PlayerLevelExcelEntity, int>
    {
        public static PlayerLevelExcelManager Instance = new PlayerLevelExcelManager();
        /// <summary>
        /// Takes the last row as the top level, so the list must be ordered by level. An empty
        /// table makes Last throw.
        /// </summary>
        public int getMaximumPlayerExp()
        {
            return Instance.GetList.Last().totalExp;
        }
        public int getMaximumHeroExp()
        {
            return getMaximumHeroExp(Instance.GetList.Last().level);
        }
        /// <summary>
        /// Returns 0 when the level is absent or appears more than once, because SingleOrDefault
        /// throws and the exception is caught. When the hero level lookup gives null, the hero
        /// table's maximum experience is returned instead.
        /// </summary>
        public int getMaximumHeroExp(int level)
        {
            PlayerLevelExcelEntity playerLevelEntity = null;
            try
            {
                playerLevelEntity = Instance.GetList.SingleOrDefault(item => item.level == level);
            }
            catch (Exception)
            {
                return 0;
            }

            if (playerLevelEntity == null)
            {
                return 0;
            }
            HeroLevelExcelEntity heroLevelEntity = HeroLevelExcelManager.Instance.GetDataByID(playerLevelEntity.maximumHeroLevel);
            if (heroLevelEntity != null)
            {
                return heroLevelEntity.totalExp;
            }
            else
            {
                return HeroLevelExcelManager.Instance.getMaximumExp();
            }
        }
        
        /// <summary>
        /// BinarySearch needs totalExp in ascending order. On a miss it returns the complement of
        /// the insertion point, so ~index - 1 is the last row below the value. For example,
        /// thresholds 0, 100, 250 with a total of 180 give index 1, currentExp 80 and nextLevelExp
        /// 150. Below the first threshold only totalExp is set. On the top row nextLevelExp is -1.
        /// </summary>
        public PlayerLevelExpData getLevelDataFromExp(int totalExp)
        {
            List<int> levelExps = this.GetList.Select(x => x.totalExp).ToList();
            int index = levelExps.BinarySearch(totalExp);
            if (index < 0)
                index = ~index - 1;

            PlayerLevelExpData result = new PlayerLevelExpData();
            result.totalExp = totalExp;
            if (index >= 0)
            {
                result.level = this.GetList[index].level;
                if (index < this.GetList.Count - 1)
                {
                    result.hasNextLevel = true;
                    result.currentExp = totalExp - this.GetList[index].totalExp;
                    result.nextLevelExp = this.GetList[index + 1].totalExp - this.GetList[index].totalExp;
                    result.playerLevelData = this.GetList[index];
                }
                else
                {
                    result.hasNextLevel = false;
                    result.currentExp = totalExp - this.GetList[index].totalExp;
                    result.nextLevelExp = -1;
                    result.playerLevelData = this.GetList[Instance.GetList.Count - 1];
                }
            }
            return result;
        }
    }
}
