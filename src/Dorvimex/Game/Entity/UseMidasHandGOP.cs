/*
 * Spends diamonds to buy gold through the Midas hand, one numbered use at a time. execute requires
 * the requested count to be exactly one more than midasHandCount and within the VIP cap. It prices
 * the use from MIDAS_HAND_PRICE by the previous count, deletes the diamonds through DeleteItemGOP
 * and grants the level's midasHandValue in gold. It then records the new count and a mission tick.
 * priceItem and gainitem keep what was paid and received.
 */
using UnityEngine;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    //玩家使用点石成金
    public class UseMidasHandGOP : GameOPBase
    {
        //使用次数
        public int count = 0;

        //消耗钻石
        public ItemDBEntity priceItem = new ItemDBEntity();
        //点石成金的产物
        public ItemDBEntity gainitem = new ItemDBEntity();

        /// <summary>
        /// count is the number of this use, not an amount: with two earlier uses, the caller passes
        /// 3.
        /// </summary>
        public UseMidasHandGOP(int count)
        {
            this.count = count;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.MidasHand.ToString();
            }
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="playerData"></param>
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if(this.result == GameOPResultCode.NotExcute)
            {
                if(!playerData.isSubSystemAvalible(this.levelConstriantName))
                {
                    return this.result = GameOPResultCode.PlayerLevelIsNotEnough;
                }
 
                int access = playerData.playerDBEntity.midasHandCount;
                int useCountValue = this.count;
                int vipMaxValue = playerData.playerDBEntity.VIPLevelData.vipExcelData.midasHandCount;
                //0.判断前提条件
                if ((access + 1) != useCountValue)
                {
                    // Rejects skipped or repeated requests: with midasHandCount 2, only count 3
                    // passes.
                    return this.result = GameOPResultCode.MidasHandNextCountIsNotMatch;
                }
                if(useCountValue > vipMaxValue)
                {
                    // Here useCountValue equals access + 1, so a VIP cap of 5 allows uses 1
                    // through 5.
                    return this.result = GameOPResultCode.MidasHandReachMaximumCount;
                }
 
                //1.消耗价格
                int priceValue = UtilitiesFunctions.getIndexOrDefault<int>(GameDefinitions.Instance.MIDAS_HAND_PRICE, access);
                // The price index is the count before this use, so the third use reads
                // MIDAS_HAND_PRICE at index 2.
                this.priceItem.itemId = GameDefinitions.Instance.ITEM_DIAMOND_ID;
                this.priceItem.quantity = priceValue;

                //2.获得产物
                this.gainitem.itemId = GameDefinitions.Instance.ITEM_GOLD_ID;
                // The gold amount depends only on the player's level row, not on how many uses
                // came before.
                this.gainitem.quantity = playerData.playerDBEntity.levelData.playerLevelData.midasHandValue;

                //3.扣钱
                DeleteItemGOP deleteItemGOP = new DeleteItemGOP(this.priceItem.itemId, this.priceItem.quantity);
                deleteItemGOP.execute(playerData);
                // Codes at or below NotExcute count as failure and are returned, before any gold
                // is granted or the count is saved.
                if (deleteItemGOP.result <= GameOPResultCode.NotExcute)
                {
                    return this.result = deleteItemGOP.result;
                }
                 
                //4.加金
                GainItemGOP gainItemGOP = new GainItemGOP(this.gainitem.itemId, this.gainitem.quantity, 0);
                gainItemGOP.execute(playerData);

                //5.记录
                playerData.playerDBEntity.midasHandCount = useCountValue;
                // One mission tick per successful use, whatever the price or gold amount.
                playerData.missionController.addMissionCount(MissionRequireType.MidasHandCount, 1, string.Empty);

                return this.result = GameOPResultCode.Success;
            }
            return result;
        }
         
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.NotExcute;
        }
    }
}
