/*
 * Raises one of a hero's skills by quantity levels. Each level costs one skill point, plus the
 * summed per-level cost in the skill's cost item. execute first refreshes regenerated skill
 * points, then checks the point quota, the skill's unlock rank and the max level before summing
 * costs from the skill table. After the cost item is deleted, it lowers the quota and sets the new
 * level. It then reports skill and fight power progress to missions, updates total fight power and
 * triggers the skill tutorial.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;


namespace Dorvimex.Game.Entity
{

    public class RaiseSkillLevelGOP : GameOPBase
    {
        public int heroId;
        public int skillId;
        public int quantity;
        public HeroDBEntity targetHero;
        public HeroSkillDBEntity targetSkill;
        /// <summary>
        /// Sum of per-level costs computed by execute; it keeps its value after the call.
        /// </summary>
        public int totalGold;
        
        public RaiseSkillLevelGOP(int heroId, int skillId, int quantity = 1)
        {
            this.heroId = heroId;
            this.skillId = skillId;
            this.quantity = quantity;
        }
        
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.HeroSkill.ToString();
            }     
        }  
        
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.NotExcute)
            {
                if (!playerData.isSubSystemAvalible(levelConstriantName))
                {
                    return result = GameOPResultCode.PlayerLevelIsNotEnough;
                }

                if (!playerData.heroDictionary.ContainsKey(heroId))
                {
                    return result = GameOPResultCode.HeroNotFound;
                }
                
                targetHero = playerData.heroDictionary[heroId];
                targetSkill = targetHero.getSkillById(playerData, skillId);
                
                if (null == targetSkill)
                {
                    return result = GameOPResultCode.ThisHeroDoesNotHasThisSkill;
                }
                
                if (quantity <= 0)
                {
                    return result = GameOPResultCode.UnknownSkillLevel;
                }
                
                //refreshSkillPoint
                RefreshSkillPointGOP refreshSkillPointGOP = new RefreshSkillPointGOP();
                // Runs before the quota check so points regenerated since the last refresh count
                // toward this upgrade.
                refreshSkillPointGOP.execute(playerData);
                
                if (playerData.playerDBEntity.skillPointQuota < quantity)
                {
                    return result = GameOPResultCode.SkillPointIsNotEnough;
                }
                
                // Unlocking depends on the hero's rank, not on the skill's current level.
                if (!targetSkill.excelData.isUnlock(targetHero.rank))
                {
                    return result = GameOPResultCode.SkillIsNotUnlock;
                }
                
                int maxLevel = targetSkill.getMaxLevel(targetHero);
                int defaultLevel = targetSkill.level;
                // For example, level 4 raised by 3 gives 7, which must not exceed getMaxLevel for
                // this hero.
                int afterLevel = defaultLevel + quantity;
                
                if (afterLevel > maxLevel)
                {
                    return result = GameOPResultCode.SkillCannotExceedMaxLevel;
                }

                int defaultFightPower = targetHero.getFightPower(playerData);
                bool hasError = false;
                totalGold = 0;
                
                // Sums the cost of each starting level crossed: from level 4 with quantity 2,
                // getGoldVale(4) + getGoldVale(5).
                for (int level = defaultLevel; level < defaultLevel + quantity; level++)
                {
                    int costForLevel = targetSkill.excelData.getGoldVale(level);
                    
                    // -1 marks a level without cost data; the loop stops and the upgrade is
                    // refused.
                    if (costForLevel == -1)
                    {
                        hasError = true;
                        break;
                    }
                    
                    totalGold += costForLevel;
                }

                if (hasError)
                {
                    return GameOPResultCode.UnknownSkillLevel;
                }
                
                DeleteItemGOP deleteItemGOP  = new DeleteItemGOP(targetSkill.excelData.levelUpCostItem, totalGold);

                deleteItemGOP.execute(playerData);

                // Codes ordered below NotExcute end the operation with the deletion's code; the
                // skill level and quota are still unchanged.
                if (deleteItemGOP.result < GameOPResultCode.NotExcute)
                {
                    return result = deleteItemGOP.result;
                }

                // This is checked before spending. When the quota is at or above the VIP maximum,
                // the refresh clock restarts now, so time spent full is not later turned into
                // points.
                if (playerData.playerDBEntity.skillPointQuota >= playerData.playerDBEntity.VIPLevelData.vipExcelData.maxSkillPoint)
                {
                    playerData.playerDBEntity.skillRefreshTime = playerData.synchronizedNowTime;
                }

                playerData.playerDBEntity.skillPointQuota -= quantity;
                
                targetSkill.level = afterLevel;
                
                int afterFightPower = targetHero.getFightPower(playerData);
                
                playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseSkillLevel,quantity,targetHero.heroId.ToString());
                // The delta is measured against the stored hero.fightPower.
                playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseFightPower,afterFightPower-targetHero.fightPower,targetHero.heroId.ToString());
                playerData.missionController.addMissionCount(MissionRequireType.IncreaseSkill,quantity,string.Empty);
                
                UpdateTotalAndMaxFightPowerGOP updateFightPowerGOP = new UpdateTotalAndMaxFightPowerGOP(targetHero, defaultFightPower, afterFightPower);
                updateFightPowerGOP.execute(playerData);

                CheckTutorialWhenSetPlayerFlag_GOP tutorialSetFlagGOP = new CheckTutorialWhenSetPlayerFlag_GOP("TUTORIAL_FUNC_SKILL");
                tutorialSetFlagGOP.execute(playerData);

                return result = GameOPResultCode.Success;
            }
            
            return result;
        }
        
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotExcute;
        }
    }
}
