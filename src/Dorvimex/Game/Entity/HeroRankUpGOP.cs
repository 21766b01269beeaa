/*
 * Raises a hero's rank by one when rank table data exists for the next rank, and takes no items.
 * check tests subsystem access, hero ownership, equipment enchant values and the next rank row,
 * and caches its code in result. execute then increments the rank and strips all equipment. It
 * records the change in mission counters, the hero change log and total fight power, and triggers
 * the rank tutorial flag.
 */
using UnityEngine;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;


namespace Dorvimex.Game.Entity
{
    
    //hero rank up
    public class HeroRankUpGOP : GameOPBase
    {
        public int heroId;
        public HeroDBEntity hero;
        public int oldRank;
        public int newRank;
        
        public HeroRankUpGOP(int heroId)
        {
            this.heroId = heroId;
        }
        
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.HeroRank.ToString();
            }     
        }  
        
        /// <summary>
        /// Returns the stored result once the operation has been evaluated, so repeated calls do
        /// not re-check.
        /// </summary>
        public GameOPResultCode check(PlayerData pd)
        {
            HeroDBEntity curHero;
            int enchantSum;

            if (result != GameOPResultCode.NotExcute)
            {
                return result;
            }

            if (!pd.isSubSystemAvalible(levelConstriantName))
            {
                return result = GameOPResultCode.PlayerLevelIsNotEnough;
            }

            if(!pd.heroDictionary.ContainsKey(heroId))
            {
                return result = GameOPResultCode.HeroNotFound;
            }
            
            curHero = pd.heroDictionary[heroId];
            enchantSum = 0;

            foreach (ItemDBEntity tmpEquip in curHero.equipItemDict.Values)
            {
                // A negative enchant value on any equipped item is treated as bad data and stops
                // the rank up.
                if (tmpEquip.enchantValue < 0)
                {
                    return result = GameOPResultCode.SystemError;
                }
                    
                enchantSum += tmpEquip.enchantValue;
            }
            
            // Looks up the row for rank + 1; a hero at the top rank has none.
            if (null == HeroRankExcelManager.Instance.getHeroRankEntity(curHero.heroId, curHero.rank + 1))
            {
                return result = GameOPResultCode.HeroHasNoNextRank;
            }
                    
            return result = GameOPResultCode.Success;

        }
        
        public override GameOPResultCode execute(PlayerData playerData)
        {
            int beforeFightPower;
            int afterFightPower;
            UpdateTotalAndMaxFightPowerGOP updateFightPowerGOP;
 
            GameOPResultCode checkResult = check(playerData);
            
            if( checkResult == GameOPResultCode.Success)
            {
                hero = playerData.heroDictionary[heroId];
                
                // Fight power is measured before the rank change so the difference can be passed
                // to UpdateTotalAndMaxFightPowerGOP.
                beforeFightPower = hero.getFightPower(playerData);
                
                oldRank = hero.rank;
                hero.rank++;
                newRank = hero.rank;
                
                // Equipment is cleared as part of ranking up. afterFightPower is measured after
                // this, so it reflects the new rank with no equipment.
                hero.cleanAllEquip();
                
                afterFightPower = hero.getFightPower(playerData);
                
                playerData.missionController.addMissionCount(MissionRequireType.HeroRankUpCount,1,string.Empty);
                
                DataFactoryBase.Instance.createHeroChangeLog(playerData,this);
                
                playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseRank,1,hero.heroId.ToString());
                // hero.fightPower still holds the previously stored value here, so the delta is
                // measured against it before the next line overwrites it.
                playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseFightPower,afterFightPower-hero.fightPower,hero.heroId.ToString());
                hero.fightPower = afterFightPower;

                updateFightPowerGOP = new UpdateTotalAndMaxFightPowerGOP(hero,beforeFightPower,afterFightPower);
                updateFightPowerGOP.execute(playerData);

                CheckTutorialWhenSetPlayerFlag_GOP tutorialSetFlagGOP =
                new CheckTutorialWhenSetPlayerFlag_GOP("TUTORIAL_FUNC_RANK");
                tutorialSetFlagGOP.execute(playerData);

                return result = GameOPResultCode.Success;
            }
            
            return result;
        }
    }
}
