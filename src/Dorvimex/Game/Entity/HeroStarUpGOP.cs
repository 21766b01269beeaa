/*
 * Raises a hero's star level by one and pays with the hero's soul gem item. checkStarUp is a dry
 * run that checks subsystem access, ownership, the next star row and whether the gems can be
 * deleted, without spending anything. execute repeats those checks itself, deletes the gems and
 * increments the star. It then updates mission counters, stored and total fight power, the hero
 * change log and the star tutorial flag. execute acts only while result is NotExcute.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;


namespace Dorvimex.Game.Entity
{
    
    //hero star up
    public class HeroStarUpGOP : GameOPBase
    {
        public int heroId;
        public HeroDBEntity hero;
        public int oldStar;
        public int newStar;
        
        public HeroStarUpGOP(int heroId)
        {
            this.heroId = heroId;
        }
        
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.HeroStar.ToString();
            }     
        }  
        
        /// <summary>
        /// Failures before the gem check are stored in result. The gem check code is returned
        /// without being stored.
        /// </summary>
        public GameOPResultCode checkStarUp(PlayerData playerData)
        {
            HeroDBEntity curHero;
            HeroStarPriceExcelEntity nextStarPriceExcelEntity;
            DeleteItemGOP deleteItemGOP;

            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                return result = GameOPResultCode.PlayerLevelIsNotEnough;
            }

            if (!playerData.heroDictionary.ContainsKey(heroId))
            {
                return result = GameOPResultCode.HeroNotFound;
            }
            
            curHero = playerData.heroDictionary[heroId];
            // The next star must exist in the price table; the cost itself comes from the hero's
            // current starPriceEntity.
            nextStarPriceExcelEntity = HeroStarPriceExcelManager.Instance.GetDataByID(curHero.star+1);

            if (null == nextStarPriceExcelEntity)
            {
                return result = GameOPResultCode.HeroHasNoNextStar;
            }
            
            // Only checkDeletable is called, so this method removes no gems.
            deleteItemGOP = new DeleteItemGOP(curHero.heroExcelEntity.soulGemItemId, curHero.starPriceEntity.addStarPrice);

            GameOPResultCode deleteCheckResult = deleteItemGOP.checkDeletable(playerData);
            
            if (deleteCheckResult != GameOPResultCode.Success)
            {
                return deleteCheckResult;
            }
                  
            return GameOPResultCode.Success;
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
                    return result = GameOPResultCode.HeroNotFound;;
                }
               
                hero = playerData.heroDictionary[heroId];
                        
                // Fight power before the star change, used as the baseline for
                // UpdateTotalAndMaxFightPowerGOP.
                int defalutfightPower = hero.getFightPower(playerData);   
                        
                HeroStarPriceExcelEntity nextStarPriceExcelEntity = HeroStarPriceExcelManager.Instance.GetDataByID(hero.star + 1);
                        
                if (null == nextStarPriceExcelEntity)
                {
                    return result = GameOPResultCode.HeroHasNoNextStar;
                }
                        
                DeleteItemGOP deleteItemGOP = new DeleteItemGOP(hero.heroExcelEntity.soulGemItemId, hero.starPriceEntity.addStarPrice);
                deleteItemGOP.checkDeletable(playerData);
                
                if (!GOPResultCodeExtension.IsGeneralSuccsess(deleteItemGOP.checkDeletable(playerData)))
                {
                    return result = deleteItemGOP.result;
                }
                        
                // Gems are removed before the star changes, at the price read from the entry for
                // the current star.
                deleteItemGOP.execute(playerData);
                    
                oldStar = hero.star;
                hero.star++;
                newStar = hero.star;
                        
                int afterfightPower = hero.getFightPower(playerData);   

                playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseStar,1,hero.heroId.ToString());
                // The delta is taken against the previously stored hero.fightPower, which is
                // overwritten right after.
                playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseFightPower,afterfightPower-hero.fightPower,hero.heroId.ToString());
                hero.fightPower = afterfightPower;

                UpdateTotalAndMaxFightPowerGOP updateFightPowerGOP = new UpdateTotalAndMaxFightPowerGOP(hero, defalutfightPower, afterfightPower);
                updateFightPowerGOP.execute(playerData);
                
                // Called after oldStar and newStar are set, so both hold values when this
                // operation is passed to the log.
                DataFactoryBase.Instance.createHeroChangeLog(playerData,this);

                CheckTutorialWhenSetPlayerFlag_GOP tutorialSetFlagGOP =
                new CheckTutorialWhenSetPlayerFlag_GOP("TUTORIAL_FUNC_STAR");
                tutorialSetFlagGOP.execute(playerData);

                return result = GameOPResultCode.Success;
            }
            
            return result;
        }
    }
}
