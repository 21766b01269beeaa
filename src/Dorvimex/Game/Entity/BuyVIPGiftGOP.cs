/*
 * Buys a VIP gift pack once, paying in diamonds. check looks up the pack's VIP table row by id and
 * fills costItem and gainItemList from it. It then rejects the buy if the player's VIP level is
 * below the id, if the pack was already bought, or if the diamonds cannot be removed. execute runs
 * check itself, removes the diamonds, records the purchase in playerData.vipGiftTable and grants
 * each listed item through GainItemGOP. Any result other than NotExcute is cached, so later
 * execute calls return it without buying again until rollback resets it.
 */
namespace Dorvimex.Game.Entity
{
    using System.Collections.Generic;
    using Dorvimex.Core.Utilities;
    using Dorvimex.Game.Factory;
    using Dorvimex.Game.Utilities;
    using UnityEngine;

    public class BuyVIPGiftGOP : GameOPBase
    {
        /// <summary>
        /// Row id in the VIP table; it is also compared against the player's VIP level and used as
        /// the vipGiftTable key.
        /// </summary>
        public int id;
        /// <summary>
        /// Filled by check from the VIP row as diamonds at the row's onSalePrice.
        /// </summary>
        public ItemDBEntity costItem = new ItemDBEntity();
        /// <summary>
        /// Items granted on success; check replaces this with the row's itemList.
        /// </summary>
        public List<ItemDBEntity> gainItemList = new List<ItemDBEntity>();

        public BuyVIPGiftGOP(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// 操作條件檢查，如果不符合條件回傳使操作失敗的原因
        ///
        /// 必要條件OperationCheck
        ///     依賴參數:
        ///         playerData
        /// </summary>
        /// <param name="playerData"> 玩家資料來源 </param>
        /// <returns> 如果操作可行回傳Success，相反的狀況則回傳原因 </returns>
        public GameOPResultCode check(PlayerData playerData)
        {
            var excelData = VIPExcelManager.Instance.GetDataByID(this.id);
            if (excelData == null)
            {
                return GameOPResultCode.VIPDataError;
            }
            // Cost and rewards are set before the level and repeat checks, so they are filled even
            // when check returns a rejection.
            this.costItem = new ItemDBEntity(
                GameDefinitions.Instance.ITEM_DIAMOND_ID,
                excelData.onSalePrice,
                 0);
            this.gainItemList = excelData.itemList;
            var currentVipLevel = playerData.playerDBEntity.VIPLevelData.level;
            // The pack id acts as a required VIP level: id 3 is rejected at VIP level 2 and passes
            // at level 3 or more.
            if (currentVipLevel < this.id)
            {
                // 如果購買的VIP等級比玩家VIP等級還高
                return GameOPResultCode.YouDoNotReachVIPLevel;
            }

            if (playerData.vipGiftTable.ContainsKey(this.id))
            {
                var data = playerData.vipGiftTable[this.id];
                // A recorded buyCount of 1 or more blocks any further purchase of the same pack.
                if (data.buyCount >= 1) // 如果購買數量大於等於1
                {
                    return GameOPResultCode.YouAlreadyBuyThisVIPGift;
                }
            }
            var op = new DeleteItemGOP(this.costItem.itemId, this.costItem.quantity);
            // The final answer is whether the diamond cost can be removed, which needs costItem to
            // have been set above.
            var result = op.checkDeletable(playerData);
            return result;
        }

        // 此GOP的LevelConstriantName
        /// <summary>
        /// 取得子系統等級限制的名稱
        /// 註:
        ///-此名稱對應於SubSystemType的列舉值
        /// </summary>
        /// <value> The name of the level constriant. </value>
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.Payment.ToString();
            }
        }

        /// <summary>
        /// executeOperation most return result
        ///
        /// 必要條件executeOperation
        ///     依賴參數:
        ///         playerData,memberDBEntity,characterDBEntity
        ///     條件列表:
        ///         check()至少要是GeneralSuccessResult
        ///  ※只負責本頁級驗證使用；不負責細部及後續處理。
        /// </summary>
        /// <param name="playerData"> ProxyData類型，由其上層呼叫附帶 </param>
        /// <returns> Success，發生錯誤則回傳原因 </returns>
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.NotExcute)
            {
                // check is rerun here so that costItem and gainItemList are current before
                // anything is spent.
                var checkResult = this.check(playerData);
                if (!checkResult.IsGeneralSuccsess())
                {
                    return this.result = checkResult;
                }

                var removeItem = new DeleteItemGOP(this.costItem.itemId, this.costItem.quantity);
                // Its return value is not read, because check has already confirmed the diamonds
                // are deletable.
                removeItem.execute(playerData);
                VIPGiftDBEntity data;

                // An existing record only has its count raised; otherwise a new one is made
                // through the factory for this player's key and added under the pack id.
                if (playerData.vipGiftTable.ContainsKey(this.id)) { // 如果是買過的
                    data = playerData.vipGiftTable[this.id];
                    data.buyCount++;
                }
                else { // 如果是沒買過的
                    data = DataFactoryBase.Instance.createVIPGiftEntity(
                            playerData,
                            playerData.playerDBEntity.playerKey);
                    data.vipGiftId = this.id;
                    data.buyCount = 1;
                    playerData.vipGiftTable.Add(this.id, data);
                }

                // Each reward is granted by its own GainItemGOP in list order, and their results
                // are not read.
                for (int i = 0; i < this.gainItemList.Count; i++)
                {
                    GainItemGOP newOp = new GainItemGOP(this.gainItemList[i]);
                    newOp.execute(playerData);
                }

                return this.result = GameOPResultCode.Success;

            }
            return this.result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            // Only resets the cached result so the operation can run again; no player data is
            // restored.
            return this.result = GameOPResultCode.NotExcute;
        }
    }
}
