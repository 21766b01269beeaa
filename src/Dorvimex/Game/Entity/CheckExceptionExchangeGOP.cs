/*
 * Decides whether the player has an open exception-exchange offer for a main id, and opens a new
 * one when possible. It loads the main config and takes the player's stored record, or a freshly
 * created one. It then compares the record's lastCheckTime with the synchronized clock. Inside
 * buyableTime the existing offer stands, subject to its purchase limit. After cooldownTime, the
 * first sub entry whose condition the player meets is written into the record with a reset count.
 * mainExcel, subExcel and dbData stay on the instance for callers to read after execute.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    public class CheckExceptionExchangeGOP : GameOPBase
    {
        public int mainId;
        public ExceptionExchangeDBEntity dbData;

        public ExceptionExchangeExcelEntity mainExcel;
        public ExceptionExchangeSubExcelEntity subExcel;

        public CheckExceptionExchangeGOP(int mainId) : base()
        {
            this.mainId = mainId;
        }
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                return GameOPResultCode.PlayerLevelIsNotEnough;
            }
            mainExcel = ExceptionExchangeExcelManager.Instance.GetDataByID(mainId);
            if (mainExcel == null)
            {
                return result = GameOPResultCode.ExceptionExchangeNotExist;
            }
            //先檢查是否存在玩家的資料

            if (playerData.exExchangeTable.ContainsKey(mainId))
            {
                dbData = playerData.exExchangeTable[mainId];
            }
            else
            {
                dbData = DataFactoryBase.Instance.createExceptionExchangeData(playerData, mainId);
                // With MinValue, adding buyableTime or cooldownTime gives a time far before the
                // synchronized clock, so a new record skips both windows and goes straight to
                // sub-entry matching.
                dbData.lastCheckTime = DateTime.MinValue;
            }
            //檢查玩家在可兌換期內則回傳
            DateTime lastCheckTime = dbData.lastCheckTime;
            // Example: checked at 10:00 with a buyableTime of 2 hours, the existing offer stays
            // valid up to and including 12:00.
            if (lastCheckTime.Add(mainExcel.buyableTime) >= playerData.synchronizedNowTime)
            {
                subExcel = ExceptionExchangeSubExcelManager.Instance.getByMainSubId(mainId, dbData.subId);
                // A negative allowBuyCounts means unlimited purchases. Otherwise, with a limit of
                // 3, counts 0 to 2 succeed and count 3 returns the count-not-enough code.
                if (mainExcel.allowBuyCounts < 0 || dbData.alreadyBuyCount < mainExcel.allowBuyCounts)
                {
                    return result = GameOPResultCode.Success;
                }
                return result = GameOPResultCode.ExceptionExchangeAllowBuyCountNotEnough;
            }
            //檢查是否通過冷卻時間，如果不通過的則回報錯誤
            if (dbData.lastCheckTime.Add(mainExcel.cooldownTime) >= playerData.synchronizedNowTime)
            {
                return result = GameOPResultCode.ExceptionExchangeIsCoolDown;
            }
            //取得所有sub exchange 依序符合再來更新資料_
            List<ExceptionExchangeSubExcelEntity> subExcelList = ExceptionExchangeSubExcelManager.Instance.getAllByMainId(mainId);
            subExcel = null;
            // Sub entries are tried in the order the manager returns them, and the first match
            // wins.
            foreach (ExceptionExchangeSubExcelEntity tempExcel in subExcelList)
            {
                if (tempExcel.isMatchCondiction(playerData))
                {
                    subExcel = tempExcel;
                    break;
                }
            }
            if (subExcel == null)
            {
                return result = GameOPResultCode.ExceptionExchangeNoConditionMatch;
            }
            // The record is refreshed only here: the chosen sub id, its item rule, a new check
            // time that opens the next buyable window, and a purchase count reset to zero.
            dbData.subId = subExcel.subId;
            List<ExceptionExchangeItemEntry> itemEntries = subExcel.getItemEntries();
            dbData.gainItemsRule = itemEntries;
            dbData.lastCheckTime = playerData.synchronizedNowTime;
            dbData.alreadyBuyCount = 0;
            // A separate success code tells the caller the offer was newly generated rather than
            // an existing one.
            return result = GameOPResultCode.SuccessButExExchangeIsNewData;
        }
    }
}
