/*
 * Sells a fixed bundle of hero skill points for diamonds, one purchase per call, limited by the
 * player's VIP tier. execute checks that the subsystem is open and that the requested purchase
 * index follows the stored count and stays within the VIP limit. It then charges through a nested
 * DeleteItemGOP and raises the player's skill point quota and buy count. Like the other operations
 * here, it runs at most once: when result is no longer NotExcute, later calls return the stored
 * code.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;


namespace Dorvimex.Game.Entity
{
    
    public class BuySkillPointGOP : GameOPBase
    {
        /// <summary>
        /// Purchase index the caller expects to make; it must be exactly one more than the stored
        /// buy count.
        /// </summary>
        public int nextCount = 0;
        public int gainSkillPoint = 0;
        public ItemDBEntity priceItem = new ItemDBEntity();
        
        public BuySkillPointGOP(int nextCount)
        {
            this.nextCount = nextCount;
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

                int nowCount = playerData.playerDBEntity.skillPointBuyCount;
                int nextCount = this.nextCount;
                int maxBuyCount = playerData.playerDBEntity.VIPLevelData.vipExcelData.skillPointBuyCount;

                // Rejects stale or repeated requests: with 2 purchases recorded, only nextCount 3
                // passes.
                if (nowCount + 1 != nextCount)
                {
                    return result = GameOPResultCode.BuySPNextCountIsNotMatch;
                }
	        
                if (nextCount > maxBuyCount)
                {
                    return result = GameOPResultCode.BuySPReachMaximumCount;
                }

                priceItem.itemId = GameDefinitions.Instance.ITEM_DIAMOND_ID;
                // The price is looked up before skillPointBuyCount is updated below, so it
                // reflects the current count.
                priceItem.quantity = playerData.playerDBEntity.getNextBuySkillPointPrice();
	        
                DeleteItemGOP deleteItemGOP = new DeleteItemGOP(priceItem.itemId, priceItem.quantity);
	        
                deleteItemGOP.execute(playerData);
	        
                // Codes ordered below Success count as failure. Nothing has been granted yet, so
                // returning here leaves the quota and count untouched.
                if (deleteItemGOP.result < GameOPResultCode.Success)
                {
                    return result = deleteItemGOP.result;
                }

                gainSkillPoint = GameDefinitions.Instance.SKILL_POINT_INCREASE_BY_BUY;

                playerData.playerDBEntity.skillPointBuyCount = nextCount;
                playerData.playerDBEntity.skillPointQuota += gainSkillPoint;

                // When the quota reaches the VIP maximum, the refresh clock restarts at now, so
                // RefreshSkillPointGOP does not turn time spent while full into points.
                if (playerData.playerDBEntity.skillPointQuota >= playerData.playerDBEntity.VIPLevelData.vipExcelData.maxSkillPoint)
                {
                    playerData.playerDBEntity.skillRefreshTime = playerData.synchronizedNowTime;
                }

                return result = GameOPResultCode.Success; ;
            }
            
            return result;
        }
        
        /// <summary>
        /// Only resets result so the operation can run again; player data changed by execute stays
        /// as it is.
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotExcute;
        }
    }
}
