/*
 * Unlocks a hero the player does not yet own by spending the soul gem item tied to that hero.
 * check builds a fresh HeroDBEntity at the table's starting star and verifies that the hero and
 * gem exist in table data and that the player lacks the hero. It then fills soulGemData with the
 * summon price. execute reuses that soulGemData, grants the hero through GainHeroGOP and only then
 * deletes the gems, and finishes with the summon tutorial flag.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;


namespace Dorvimex.Game.Entity
{
    
    public class SummonHeroGOP : GameOPBase
    {
        public int heroId;
        public HeroDBEntity targetHero;
        /// <summary>
        /// Gem item and amount to pay, filled by check and read by execute.
        /// </summary>
        private ItemDBEntity soulGemData = new ItemDBEntity();
        
        public SummonHeroGOP(int heroId)
        {
            this.heroId = heroId;
        }
        
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.HeroPage.ToString();
            }     
        }  
        
        /// <summary>
        /// Only the subsystem failure is stored in result; the other codes are returned for execute
        /// to store.
        /// </summary>
        public GameOPResultCode check(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                return result = GameOPResultCode.PlayerLevelIsNotEnough;
            }

            targetHero = new HeroDBEntity();
            targetHero.heroId = heroId;
            
            if (null == targetHero.heroExcelEntity)
            {
                return GameOPResultCode.HeroNotFound;
            }
	        
            if (playerData.heroDictionary.ContainsKey(heroId))
            {
                return GameOPResultCode.HeroIsAlreadyExist;
            }
	        
            soulGemData = new ItemDBEntity();
            soulGemData.itemId = targetHero.heroExcelEntity.soulGemItemId;
	        
            if (null == soulGemData.excelData)
            {
                return GameOPResultCode.ItemNotFound;
            }
	        
            // The summon price is read from starPriceEntity after star is set to the table's
            // starting star.
            targetHero.star = targetHero.heroExcelEntity.startingStar;
	        
            if (null == targetHero.starPriceEntity)
            {
                return GameOPResultCode.HeroNotFound;
            }
            
            soulGemData.quantity = targetHero.starPriceEntity.summonPrice;

            DeleteItemGOP deleteItemGOP = new DeleteItemGOP(soulGemData.itemId, soulGemData.quantity);
            
            GameOPResultCode deleteCheckResult = deleteItemGOP.checkDeletable(playerData);
	        
	        return deleteCheckResult;
        }
        
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.NotExcute)
            {
                // A failed check returns here, so the deletion below only runs once check has
                // set soulGemData.
                result = check(playerData);

                if (result != GameOPResultCode.Success)
                {
                    return result;
                }

                DeleteItemGOP deleteItemGOP = new DeleteItemGOP(soulGemData.itemId, soulGemData.quantity);
    
                // The deletable check is repeated on a new DeleteItemGOP before anything changes.
                GameOPResultCode deleteCheckResult = deleteItemGOP.checkDeletable(playerData);
                
                if (deleteCheckResult != GameOPResultCode.Success)
                {
                    return result = deleteCheckResult;
                }
	                 
                GainHeroGOP gainHeroGOP = new GainHeroGOP(heroId);

                gainHeroGOP.execute(playerData);
                
                // If the hero cannot be granted, this returns before the gems are deleted, so
                // nothing is spent.
                if (gainHeroGOP.result != GameOPResultCode.Success)
                {
                    return gainHeroGOP.result;
                }
                
                // Gems are removed only after the hero was granted successfully.
                deleteItemGOP.execute(playerData);

                if (GOPResultCodeExtension.IsGeneralSuccsess(gainHeroGOP.result))
                {
                    CheckTutorialWhenSetPlayerFlag_GOP tutorialSetFlagGOP =
                        new CheckTutorialWhenSetPlayerFlag_GOP("TUTORIAL_FUNC_SUMMON");
                    tutorialSetFlagGOP.execute(playerData);
                }

                return result = gainHeroGOP.result;
            }
            
            return result;
        }

        public override GameOPResultCode rollback (PlayerData playerData)
        {
            return base.rollback(playerData);
        }
    }
}
