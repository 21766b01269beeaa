/*
 * Adds a completed payment's diamonds to the day's paid total of every purchase-bonus operation
 * that is Working for the player. execute walks XOperationBaseManager's full list. For each
 * matching operation it fetches or creates the player's payment record and raises its
 * todayPaymentValue. XOpAquirePaymentBonusGOP later compares that total with a day's
 * requireDiamond.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 完成付費訂單後，將鑽石數累計到所有進行中的儲值獎勵活動的當日儲值量
    /// </summary>
    public class XOpDonePaymentForBonusGOP : GameOPBase
    {
        public PaymentType paymentType;
        public int diamondCount;

        public XOpDonePaymentForBonusGOP(PaymentType paymentType, int diamondCount)
        {
            this.paymentType = paymentType;
            this.diamondCount = diamondCount;
        }

        public override string levelConstriantName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {

            foreach (XOperationBase xop in XOperationBaseManager.Instance.GetList)
            {
                // Operations of other types, or ones not Working at synchronizedNowTime, are left
                // untouched.
                if (xop.opeationType == XOpeartionType.PurchaseBonus &&
                    xop.getOperationStatus(playerData.synchronizedNowTime, playerData) == XOperationStatus.Working)
                {

                    XOperation_Payment_Record record = null;
                    if (playerData.paymentRecordTable.ContainsKey(xop.key))
                    {
                        record = playerData.paymentRecordTable[xop.key];
                    }
                    else
                    {
                        // 創建新的儲值記錄資料
                        record = DataFactoryBase.Instance.createXOpPaymentRecord(playerData,
                            xop.key);
                    }
                    // Totals accumulate across payments: payments of 60 and 300 leave 360 until a
                    // claim resets the total to 0.
                    record.todayPaymentValue += diamondCount;
                }
            }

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
