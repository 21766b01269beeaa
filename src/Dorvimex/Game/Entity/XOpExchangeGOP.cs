/*
 * Trades items inside an operation: it pays the listed costs exchangeCount times and grants the
 * listed gains that many times, up to a per-exchange limit. check passes the sub-system gate,
 * rejects negative counts, and requires the operation to exist, be enabled and be Working. It then
 * finds the exchange row, fetches or creates the player's exchange record, and verifies the
 * remaining times and each cost. execute reruns check, removes costs, grants gains and records the
 * count.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
    public class XOpExchangeGOP : GameOPBase
    {
        public int xOpId;
        public int exchangeKey;
        /// <summary>
        /// Zero passes check. execute then runs zero-quantity deletes, grants nothing, and adds
        /// nothing to the record.
        /// </summary>
        public int exchangeCount;

        public XOperationBase xop;
        public XOperation_Exchange exchange;
        /// <summary>
        /// The record is keyed by exchangeKey alone in exchangeRecordTable, not by operation.
        /// </summary>
        public XOperation_Exchange_Record record;
        
        public XOpExchangeGOP(int xOpId, int exchangeKey, int exchangeCount)
        {
            this.xOpId = xOpId;
            this.exchangeKey = exchangeKey;
            this.exchangeCount = exchangeCount;
        }


        public override string levelConstriantName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public GameOPResultCode check(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                return GameOPResultCode.PlayerLevelIsNotEnough;
            }
            if (exchangeCount < 0)
            {
                return GameOPResultCode.SystemError;
            }
            xop = XOperationBaseManager.Instance.GetDataByID(xOpId);
            if (xop == null)
            {
                return GameOPResultCode.XOperationNotFound;
            }
            // 活動是否有效
            if (!xop.isEnable)
            {
                return GameOPResultCode.XOperationIsNotWorking;
            }
            // 檢查狀態
            if (xop.getOperationStatus(playerData.synchronizedNowTime, playerData) != XOperationStatus.Working)
            {
                return GameOPResultCode.XOperationIsNotWorking;
            }
            exchange = null;
            if (!XOperation_ExchangeManager.Instance.byOperationTable.ContainsKey(xOpId))
            {
                return GameOPResultCode.XOperationExchange_NotFound;
            }
            if (!XOperation_ExchangeManager.Instance.byOperationTable[xOpId].ContainsKey(exchangeKey))
            {
                return GameOPResultCode.XOperationExchange_NotFound;
            }
            exchange = XOperation_ExchangeManager.Instance.byOperationTable[xOpId][exchangeKey];

            record = null;
            if (playerData.exchangeRecordTable.ContainsKey(exchangeKey))
            {
                record = playerData.exchangeRecordTable[exchangeKey];
            }
            else
            {
                record = DataFactoryBase.Instance.createXOperationExchangeRecord(playerData, exchangeKey);
            }


            // Remaining times are allowTimes minus currentCount. With allowTimes 5 and
            // currentCount 3, an exchangeCount up to 2 passes and 3 is refused.
            if (exchangeCount > exchange.allowTimes - record.currentCount)
            {
                return GameOPResultCode.XOperationExchange_ExceedBuyableTimes;
            }

            // Each cost is checked for its total, quantity times exchangeCount. A cost of 10 with
            // exchangeCount 3 needs 30 held.
            foreach (ItemDBEntity itemDBEntity in exchange.payItems)
            {
                DeleteItemGOP deleteItemGop = new DeleteItemGOP(itemDBEntity.itemId,
                    itemDBEntity.quantity * exchangeCount);
                GameOPResultCode checkDeletable = deleteItemGop.checkDeletable(playerData);
                if (!checkDeletable.IsGeneralSuccsess())
                {
                    return checkDeletable;
                }
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            GameOPResultCode checkResult = check(playerData);
            if (!checkResult.IsGeneralSuccsess())
            {
                return result = checkResult;
            }

            // Deletes use the same totals that check verified, and their results are not read.
            foreach (ItemDBEntity itemDBEntity in exchange.payItems)
            {
                DeleteItemGOP deleteItemGop = new DeleteItemGOP(itemDBEntity.itemId,
                    itemDBEntity.quantity * exchangeCount);
                deleteItemGop.execute(playerData);
            }
            // Each gain row is granted once per exchange at its listed quantity, not once with a
            // multiplied quantity.
            for (int i = 0; i < exchangeCount; i++)
            {
                foreach (ItemDBEntity itemDBEntity in exchange.gainItems)
                {
                    GainItemGOP gainItemGOP = new GainItemGOP(itemDBEntity);
                    gainItemGOP.execute(playerData);
                }
            }

            // The larger currentCount shrinks the remaining times that later checks allow.
            record.currentCount += exchangeCount;


            return result = GameOPResultCode.Success;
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
