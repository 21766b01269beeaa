/*
 * Buys a gift offered by an operation, enforcing server-wide and per-player purchase caps and, for
 * item-priced gifts, taking the price in items. check resolves the operation and requires it to be
 * enabled and Working. It maps giftKey to a gift row and its GiftExcelEntity, tests the gift's
 * constraint list, loads or creates the server and personal counters and compares them with the
 * caps, then prepares a DeleteItemGOP for the price. execute runs check, and on success removes
 * the price and adds one to both counters.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 購買禮包--商品購買類型
    /// </summary>
    public class XOpBuyGiftGOP : GameOPBase
    {
        public int xOpKey;
        public int giftKey;
        /// <summary>
        /// Caller-supplied server counters keyed by gift id. When this is null or lacks the gift,
        /// check asks the factory instead.
        /// </summary>
        public Dictionary<int, XOperation_Gift_ServerRecord> serverRecords;

        public XOperationBase xOperation;
        public XOperation_Gift giftData;
        public GiftExcelEntity giftExcel;
        public XOperation_Gift_PersonalRecord personRecord;
        public XOperation_Gift_ServerRecord serverRecord;
        public DeleteItemGOP deleteGOP;
        /// <summary>
        /// false means check creates no DeleteItemGOP, so execute takes no items for the price.
        /// </summary>
        public bool checkDeleteItem = true;

        public XOpBuyGiftGOP(int xOpKey, int giftKey, Dictionary<int, XOperation_Gift_ServerRecord> serverRecords, bool checkDeleteItem = true)
        {
            this.xOpKey = xOpKey;
            this.giftKey = giftKey;
            this.serverRecords = serverRecords;
            this.checkDeleteItem = checkDeleteItem;
        }

        public override string levelConstriantName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public GameOPResultCode check(PlayerData playerData)
        {
            // 由XOP ID得到活動實體
            xOperation = XOperationBaseManager.Instance.GetDataByID(xOpKey);

            if (xOperation == null)
            {
                return GameOPResultCode.XOperationNotFound;
            }

            // 活動是否有效
            if (!xOperation.isEnable)
            {
                return GameOPResultCode.XOperationIsNotWorking;
            }

            //是否有在活動時間內
            if (xOperation.getOperationStatus(playerData.synchronizedNowTime, playerData) != XOperationStatus.Working)
            {
                return GameOPResultCode.XOperationIsNotWorking;
            }

            //檢查該XOP是否有對應的禮包
            if (xOperation.giftExtendTable.ContainsKey(giftKey))
            {
                giftData = xOperation.giftExtendTable[giftKey];
            }
            else
            {
                return GameOPResultCode.XOperationDaily_NotDound;
            }

            giftExcel = GiftExcelManager.Instance.GetDataByID(giftData.giftId);
            if (giftExcel == null)
            {
                return GameOPResultCode.SystemError;
            }

            // Any code IsGeneralSuccsess accepts lets the purchase continue. Other codes from the
            // constraint check are returned as they are.
            GameOPResultCode constraintResult =
                ConstraintExcelManager.Instance.isAvalible(giftExcel.constaintList, playerData);

            if (!constraintResult.IsGeneralSuccsess())
            {
                return constraintResult;
            }
            if (serverRecords != null && serverRecords.ContainsKey(giftExcel.id))
            {
                serverRecord = serverRecords[giftExcel.id];
            }
            else
            {
                serverRecord = DataFactoryBase.Instance.getOrCreateServerGiftRecord(playerData.playerDBEntity.serverId,
                    giftExcel.id);
                // serverKey and giftId are set after the factory call, so the record carries them
                // whether it was found or newly made.
                serverRecord.serverKey = playerData.playerDBEntity.serverId;
                serverRecord.giftId = giftExcel.id;
            }

            // A serverBuyableTime of 0 or less means no server cap. With a cap of 100, a count of
            // 100 refuses the purchase.
            if (serverRecord != null)
            {
                //總共購買上線檢查
                if (giftExcel.serverBuyableTime > 0 && serverRecord.count >= giftExcel.serverBuyableTime)
                {
                    return GameOPResultCode.GiftReachServerCounter;
                }
            }
            else
            {
                return GameOPResultCode.SystemError;
            }

            //判断玩家记录表
            if (!playerData.personalGiftRecordTable.ContainsKey(giftExcel.id))
            {
                // The new record is stored in personalGiftRecordTable at once, so it exists even
                // if a later test refuses the purchase.
                personRecord = DataFactoryBase.Instance.createPersonalGiftRecord(playerData, giftExcel.id);

                playerData.personalGiftRecordTable[giftExcel.id] = personRecord;
            }

            personRecord = playerData.personalGiftRecordTable[giftExcel.id];
            // A personalBuyableTime of 0 or less means no personal cap. With a cap of 1, a count
            // of 1 refuses.
            if (personRecord != null)
            {
                //購買上線檢查
                if (giftExcel.personalBuyableTime > 0 && personRecord.count >= giftExcel.personalBuyableTime)
                {
                    return GameOPResultCode.GiftReachPersonalCounter;
                }
            }
            else
            {
                return GameOPResultCode.SystemError;
            }

            // checkDeletable confirms the player holds the full itemPrice quantity before execute
            // removes anything.
            if (checkDeleteItem && giftExcel.priceType == GiftPaymentType.ItemPaid)
            {
                deleteGOP = new DeleteItemGOP(giftExcel.itemPrice.itemId, giftExcel.itemPrice.quantity);
                GameOPResultCode deleteCheck = deleteGOP.checkDeletable(playerData);
                if (!deleteCheck.IsGeneralSuccsess())
                {
                    return deleteCheck;
                }
            }
            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            GameOPResultCode checkCode = check(playerData);

            if (checkCode.IsGeneralSuccsess())
            {
                // deleteGOP is created only on the ItemPaid path of check, so other gifts take
                // nothing from the player.
                if (deleteGOP != null)
                {
                    deleteGOP.execute(playerData);
                }
                if (personRecord != null)
                {
                    // Counters move only after check passes, by exactly one per execute.
                    personRecord.addCount(1);
                }
                if (serverRecord != null)
                {
                    serverRecord.addCount(1);
                }
            }

            // result keeps check's code, including general successes other than Success.
            return result = checkCode;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            if (result == GameOPResultCode.Success)
            {
            }
            return result = GameOPResultCode.Success;
        }


    }
}
