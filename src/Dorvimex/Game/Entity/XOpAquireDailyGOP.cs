/*
 * Claims one day's reward from an extra-daily-bonus operation. check resolves the operation by
 * xOpId and requires it to be enabled, Working at the synchronized time, and of type
 * ExtraDailyBonus. It takes targetDay's reward row, fetches or creates the player's daily record,
 * and allows one claim per day, only for the day after the last one claimed. execute grants the
 * reward, doubled at a high enough VIP level, then advances the record.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 領取指定的XOP積累活動
    /// </summary>
    public class XOpAquireDailyGOP : GameOPBase
    {
        public int xOpId;
        public int targetDay;

        public XOperationBase xOperation;
        public XOperation_Daily dailyData;
        public XOperation_Daily_Record dailyRecord;

        /// <summary>
        /// Starts as an empty entity and is replaced by the actual grant on success, so the caller
        /// can read what was given.
        /// </summary>
        public ItemDBEntity gainItem = new ItemDBEntity();

        public XOpAquireDailyGOP(int xOpId, int targetDay)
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
            
            //檢查活動是否為累積
            if (xOperation.opeationType != XOpeartionType.ExtraDailyBonus)
            {
                return GameOPResultCode.XOperationDaily_NotDound;
            }

            //檢查是否已達到條件
            if (xOperation.dailyExtendTable.ContainsKey(targetDay))
            {
                dailyData = xOperation.dailyExtendTable[targetDay];
            }
            else
            {
                return GameOPResultCode.XOperationDaily_NotDound;
            }

            // 檢查記錄活動，如果玩家沒有記錄表則創建一個，如果有找到記錄則取回該筆紀錄
            if (playerData.dailyRecordTable.ContainsKey(xOpId))
            {
                // When no record exists, the else branch creates one through the factory. That
                // happens during check, even if a later test refuses the claim.
                dailyRecord = playerData.dailyRecordTable[xOpId];
            }
            else
            {
                // 創建新的每日登陸記錄資料
                dailyRecord = DataFactoryBase.Instance.createXOperationDailyRecord(playerData, xOpId);
            }
            // 檢查是否已經登陸過
            if (dailyRecord.isTodaySignIn)
            {
                // isTodaySignIn is set by execute after a claim and is never cleared in this file.
                return GameOPResultCode.XOperationDaily_AlreadyGet;
            }
            // 檢查是否是連續
            if ((dailyRecord.currentDays + 1) != targetDay)
            {
                // Days must be claimed in order: with currentDays 2, only targetDay 3 passes, and
                // 2 or 4 fail.
                return GameOPResultCode.XOperationDaily_CannotGetThisDay;
            }
            

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess())
            {
                int playerVipLevel = playerData.playerDBEntity.VIPLevelData.level;
                int multiple = 1;
                // A doubleVIPLevel of 0 turns doubling off. Example: with doubleVIPLevel 5, VIP
                // level 6 and quantity 100, the grant is 200; at VIP level 4 it is 100.
                if (dailyData.doubleVIPLevel != 0 && playerVipLevel >= dailyData.doubleVIPLevel) //vipLevel已達到，則獲得雙倍
                {
                    multiple = 2;
                }

                gainItem = new ItemDBEntity(
                    dailyData.normalItem.itemId,
                    dailyData.normalItem.quantity * multiple,
                    0);

                // The grant's result is not read, and the record advances regardless.
                GainItemGOP gainItemGop = new GainItemGOP(gainItem);
                gainItemGop.execute(playerData);
                // currentDays now equals targetDay, so the next claim must be for targetDay + 1,
                // and only after isTodaySignIn is cleared elsewhere.
                dailyRecord.currentDays += 1;
                dailyRecord.isTodaySignIn = true;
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
