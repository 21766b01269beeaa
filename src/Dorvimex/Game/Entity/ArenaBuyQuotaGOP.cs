/*
 * Handles a player's purchase of extra arena entries as a one-shot game operation. It checks that
 * the arena subsystem is open, that the requested purchase number is exactly the next one, and
 * that it is within the VIP level's limit. Diamonds are then charged through a nested
 * DeleteItemGOP, and only if that succeeds are the buy count and arena quota updated.
 */
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 競技場購買擂台次數
    /// </summary>
    public class ArenaBuyQuotaGOP : GameOPBase
    {

        public ItemDBEntity priceItem = new ItemDBEntity();


        public int count;

        public int gainArenaQuota;

        /// <summary>
        /// count is the purchase number the client expects this buy to be, checked against the
        /// stored arenaBuyCount in execute.
        /// </summary>
        public ArenaBuyQuotaGOP(int count)
        {
            this.count = count;
        }

        public override string levelConstriantName
        {
            get { return SubSystemType.ArenaPage.ToString(); }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            // The subsystem check runs before the NotExcute guard, so it is repeated on every
            // call.
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                return result = GameOPResultCode.PlayerLevelIsNotEnough; // 該系統尚未開啟
            }

            // The guard makes the operation run once: a later call returns the stored result
            // without charging again.
            if (result == GameOPResultCode.NotExcute)
            {
                // A player with negative arena exp returns NONE_EXCEPTION and nothing is charged.
                if (playerData.playerDBEntity.arenaExp < 0)
                    return result = GameOPResultCode.ArenaIsNotStartYet;

                int oldBuyCount = playerData.playerDBEntity.arenaBuyCount;
                int newBuyCount = this.count;
                // 判斷可購買的最大   vip 等級能購買幾次
                int maxBuyCount = playerData.playerDBEntity.VIPLevelData.vipExcelData.arenaBuyCount;

                // The buy must be exactly the next one in sequence; with arenaBuyCount 2, only
                // count 3 passes, so a repeated or skipped request is rejected.
                if (oldBuyCount + 1 != newBuyCount)
                {
                    return result = GameOPResultCode.BuyArenaNextCountIsNotMatch;
                }

                if (newBuyCount > maxBuyCount)
                {
                    return result = GameOPResultCode.BuyArenaReachMaximumCount;
                }

                // 取得此次購買所擁有消耗的花費
                priceItem.itemId = GameDefinitions.Instance.ITEM_DIAMOND_ID;
                priceItem.quantity = playerData.playerDBEntity.getNextBuyArenaQuotaPrice();
                

                // Diamonds are removed before any arena field changes. A failed deletion therefore
                // leaves the buy count and quota as they were.
                var deleteItemGOP = new DeleteItemGOP(priceItem.itemId, priceItem.quantity);
                deleteItemGOP.execute(playerData);    // 執行物品刪除
                // Any non-positive result from the deletion is passed back unchanged as this
                // operation's result.
                if (deleteItemGOP.result <= 0)
                {
                    return result = deleteItemGOP.result;
                }

                // 增加擂台次數 並更新次數的購買計數
                gainArenaQuota = playerData.playerDBEntity.VIPLevelData.vipExcelData.arenaCount;
                playerData.playerDBEntity.arenaBuyCount = newBuyCount;
                playerData.playerDBEntity.arenaQuota += gainArenaQuota;


                return result = GameOPResultCode.Success;
            }
            else
            {
                return result;
            }
        }

        // 沒有錯誤情況
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            // Only the stored result is reset. Diamonds, arenaBuyCount and arenaQuota changed by
            // execute stay as they are.
            return result = GameOPResultCode.NotExcute;
        }
    }
}
