/*
 * Claims a purchase-bonus reward. Each numbered day needs enough diamonds recharged that day, and
 * key 0 is a completion reward that opens after every day is claimed. check resolves the
 * operation, requires Working status, and fetches or creates the player's payment record. It then
 * reads targetDay's row and the last key from XOperation_PaymentManager.byOperationTable. execute
 * grants each bonus item, marks the bonus taken, advances currentDays and clears the day's paid
 * total.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
    public class XOpAquirePaymentBonusGOP : GameOPBase
    {
        public int xOpId;
        public int targetDay;

        public XOperationBase xOperation;
        public XOperation_Payment targetPaymentData;
        /// <summary>
        /// Filled by check and advanced by execute after a successful claim.
        /// </summary>
        public XOperation_Payment_Record dailyRecord;

        /// <summary>
        /// On success this is the reward row's own list object, not a copy.
        /// </summary>
        public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();

        public XOpAquirePaymentBonusGOP(int xOpId, int targetDay)
        {
            this.xOpId = xOpId;
            this.targetDay = targetDay;
        }

        public override string levelConstriantName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public GameOPResultCode check(PlayerData playerData)
        {

            // 由XOP ID得到活動實體
            xOperation = XOperationBaseManager.Instance.GetDataByID(xOpId);

            if (xOperation == null)
            {
                return GameOPResultCode.XOperationNotFound;
            }

            XOperationStatus status = xOperation.getOperationStatus(playerData.synchronizedNowTime, playerData);
            // 檢查狀態
            if (status != XOperationStatus.Working)
            {
                return GameOPResultCode.XOperationIsNotWorking;
            }

            if (playerData.paymentRecordTable.ContainsKey(xOpId))
            {
                dailyRecord = playerData.paymentRecordTable[xOpId];
            }
            else
            {
                // 創建新的儲值記錄資料
                dailyRecord = DataFactoryBase.Instance.createXOpPaymentRecord(playerData, xOpId);
            }

            // count stays 0 when the operation has no payment table.
            int count = 0;
            targetPaymentData = null;
            if (XOperation_PaymentManager.Instance.byOperationTable.ContainsKey(xOpId))
            {
                if (XOperation_PaymentManager.Instance.byOperationTable[xOpId].ContainsKey(targetDay))
                {
                    targetPaymentData = XOperation_PaymentManager.Instance.byOperationTable[xOpId][targetDay];
                }

                // count is the key of the last entry in the inner table's enumeration order. It
                // serves below as the number of days that must be claimed before key 0 opens.
                count = XOperation_PaymentManager.Instance.byOperationTable[xOpId].Last().Key;
            }

            if (targetPaymentData == null)
            {
                return GameOPResultCode.XOperationPayment_NotFound;
            }

            // Key 0 is the completion reward. With count 7, currentDays 7 succeeds. currentDays 8
            // means it was already taken, because claiming key 0 also increments currentDays.
            // Anything below 7 still needs days unlocked.
            if (targetDay == 0)
            {
                if (dailyRecord.currentDays == count)
                {
                    return GameOPResultCode.Success;
                }
                else if (dailyRecord.currentDays > count)
                {
                    return GameOPResultCode.XOperationPayment_AlreadyGet;
                }
                else
                {
                    return GameOPResultCode.XOperationPayment_RequireAllUnlock;
                }
            }
            else
            {
                // A daily reward must be the next day: with currentDays 3, targetDay 4 goes on to
                // the bonus and payment tests. A targetDay of 3 or lower counts as already taken,
                // and 5 or higher is not open yet.
                if (dailyRecord.currentDays + 1 == targetDay)
                {
                    // isBonusGet is set by execute on each claim and is not cleared in this file.
                    if (dailyRecord.isBonusGet)
                    {
                        return GameOPResultCode.XOperationPayment_CannotGetToday;
                    }
                    else
                    {//檢查是否儲值足夠
                        // todayPaymentValue is accumulated by XOpDonePaymentForBonusGOP. With
                        // requireDiamond 300, a paid total of 300 passes and 299 does not.
                        if (dailyRecord.todayPaymentValue >= targetPaymentData.requireDiamond)
                        {
                            return GameOPResultCode.Success;
                        }
                        return GameOPResultCode.XOperationPayment_DiamondPurchaseNotEnough;
                    }
                }
                else if (dailyRecord.currentDays + 1 > targetDay)
                {
                    return GameOPResultCode.XOperationPayment_AlreadyGet;
                }
                else if (dailyRecord.currentDays + 1 < targetDay)
                {
                    return GameOPResultCode.XOperationPayment_CannotGetToday;
                }



            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            // Only exact Success grants; other codes leave the record untouched.
            if (result == GameOPResultCode.Success)
            {
                List<ItemDBEntity> items = targetPaymentData.bonusItems;
                gainItems = items;
                foreach (ItemDBEntity itemDBEntity in items)
                {
                    GainItemGOP gainItemGop = new GainItemGOP(itemDBEntity);
                    gainItemGop.execute(playerData);
                }

                // Clearing todayPaymentValue means the diamonds counted for this claim cannot
                // count again toward the next day's reward.
                dailyRecord.isBonusGet = true;
                dailyRecord.currentDays += 1;
                dailyRecord.todayPaymentValue = 0;
            }

            return result;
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
