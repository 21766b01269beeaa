/*
 * Game operations that run against a PlayerData: finishing a mission and granting its bonus,
 * feeding a payment into accumulated-payment records, claiming accumulated-payment tiers, claiming
 * a daily period bonus, checking a register-time purchase, and buying energy with diamonds. Each
 * execute does its work only while the inherited result is NotExcute, then stores the outcome in
 * result. Item grants and costs are handed to GainItemGOP, DeleteItemGOP and GainEnergyGOP, which
 * are built and executed at once inside the parent operation. State is changed in place on
 * playerData's missionController, accumPaymentTable, periodBonusTable and playerDBEntity. Each
 * rollback here only resets result and restores none of that state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Factory;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Finishes a mission. check runs the gates in a fixed order and caches the mission config and
    /// the player's record as it goes. execute calls check and, on success, marks the mission
    /// finished and grants its bonus items.
    /// </summary>
    public class FinishMissionGOP : GameOPBase
    {
        public int missionId;

        /// <summary>
        /// Filled by check from MissionExcelManager and null before check runs.
        /// </summary>
        public MissionExcelEntity mission;
        /// <summary>
        /// Filled by check, either from recordTable or from createNewRecord.
        /// </summary>
        public MissionRecordDBEntity record;
        /// <summary>
        /// Set to the mission's bonusItemList after a successful execute.
        /// </summary>
        public List<ItemDBEntity> gainItemList = new List<ItemDBEntity>();
        public FinishMissionGOP(int missionId)
        {
            this.missionId = missionId;
        }

        /// <summary>
        /// Names the subsystem gate that check tests through isSubSystemAvalible.
        /// </summary>
        public override string levelConstriantName
        {
            get { return SubSystemType.MissionPage.ToString(); }
        }
        /// <summary>
        /// Returns the first failing code. The finished-record test comes before the prerequisite,
        /// level and VIP gates, so an already finished mission always reports
        /// ThisMissionIsFinished. createNewRecord is only reached once those gates pass.
        /// </summary>
        public GameOPResultCode check(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(this.levelConstriantName))
            {
                return result = GameOPResultCode.PlayerLevelIsNotEnough;
            }
            this.mission = MissionExcelManager.Instance.GetDataByID(this.missionId);
            if (this.mission == null)
            {
                return GameOPResultCode.ThisMissionIsNotExist;
            }

            // Cleared so that a record cached by an earlier call is not reused for this check.
            this.record = null;
            if (playerData.missionController.recordTable.ContainsKey(this.missionId))
            {
                this.record = playerData.missionController.recordTable[this.missionId];
                if (this.record.isFinished)
                {
                    return GameOPResultCode.ThisMissionIsFinished;
                }
            }

            // Uses the mission's requirePreviousMission id and asks the mission controller whether
            // that mission is finished.
            if (!playerData.missionController.isFinished(this.mission.requirePreviousMission))
            {
                return GameOPResultCode.YouDoNotReachThisMissionYet;
            }

            if (this.mission.requireLevel > playerData.playerDBEntity.levelData.level)
            {
                return GameOPResultCode.PlayerLevelIsNotEnough;
            }

            if (this.mission.requireVIP > playerData.playerDBEntity.VIPLevelData.level)
            {
                return GameOPResultCode.YouDoNotReachVIPLevel;
            }

            if (this.record == null)
            {
                this.record = playerData.missionController.createNewRecord(this.mission, playerData);
            }

            // createNewRecord can return null, and that case is reported as not yet reachable.
            if (this.record == null)
            {
                return GameOPResultCode.YouDoNotReachThisMissionYet;
            }

            // item1 is the current progress and item2 the target. For example, 3 of 5 gives
            // ThisMissionIsNotFinishYet, while 5 of 5 or 6 of 5 passes.
            DorvimexTuple<int, int> currentProgress = this.record.getCurrentProgress(playerData);
            if (currentProgress.item1 < currentProgress.item2)
            {
                return GameOPResultCode.ThisMissionIsNotFinishYet;
            }
            return GameOPResultCode.Success;
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.NotExcute)
            {
                this.result = this.check(playerData);
                MissionRecordDBEntity record = playerData.missionController.recordTable.ContainsKey(this.missionId) ? playerData.missionController.recordTable[this.missionId] : null;
                // When check succeeded it looked up this same id, so data is not null on the
                // success path below.
                MissionExcelEntity data = MissionExcelManager.Instance.GetDataByID(this.missionId);
                if (this.result.IsGeneralSuccsess())
                {
                    // Marks the mission finished through the controller before any bonus items are
                    // granted.
                    playerData.missionController.finishMissionAndCheckNewMission(this.missionId, playerData);

                    gainItemList = data.bonusItemList;
                    foreach (ItemDBEntity itemData in data.bonusItemList)
                    {
                        // Each bonus item is granted by its own GainItemGOP, and those results are
                        // not checked here.
                        GainItemGOP gainItem = new GainItemGOP(itemData.itemId, itemData.quantity);
                        gainItem.execute(playerData);
                    }

                    // A finished daily mission also feeds the FinishDailyMissionCount mission
                    // requirement and the FinishDailyMission history.
                    if (data.missionType == MissionType.Daily)
                    {
                        playerData.missionController.addMissionCount(MissionRequireType.FinishDailyMissionCount, 1, string.Empty);
                        playerData.missionController.addHistoryQuantity(playerData, PlayerHistroyType.FinishDailyMission, 0, 1);
                    }
                }
                return this.result;
            }
            else
            {
                // A repeat call returns NotExcute and also sets result back to NotExcute, so the
                // call after that runs the operation again.
                return this.result = GameOPResultCode.NotExcute;
            }
        }

        /// <summary>
        /// Only resets result, so granted items and the finished record stay in place.
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.NotExcute;
        }
    }

    /// <summary>
    /// Applies a payment to accumulated-payment records. Active (operation key, main id) pairs come
    /// from AccumPayment operations and from always-enabled mains under key 0. Every active pair
    /// gets a record, and then every stored record is walked. Active records are reset when their
    /// period has passed and receive the payment. Inactive records are closed. Earned but unclaimed
    /// tiers are gathered into nonCollectBonus.
    /// </summary>
    public class AddingAccumPaymentGOP : GameOPBase
    {
        public PaymentType paymentType;
        public int accumPaymentValue;
        /// <summary>
        /// Sub-entries that the player had earned but not claimed when a record was reset, closed
        /// or collected. The list is rebuilt on each execute, and this class only gathers these
        /// entries without granting them.
        /// </summary>
        public List<AccumPaymentSubExcelEntity> nonCollectBonus = new List<AccumPaymentSubExcelEntity>();

        public AddingAccumPaymentGOP(PaymentType paymentType, int accumPaymentValue)
        {
            this.paymentType = paymentType;
            this.accumPaymentValue = accumPaymentValue;
        }

        /// <summary>
        /// No subsystem gate applies to this operation.
        /// </summary>
        public override string levelConstriantName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.NotExcute)
            {
                this.nonCollectBonus = new List<AccumPaymentSubExcelEntity>();
                // Pairs of (operation key, main id). A pair is added for each AccumPayment
                // operation that has accumPaymentData.
                List<DorvimexTuple<int, int>> accumMainInOperationKeys = new List<DorvimexTuple<int, int>>();
                foreach (XOperationBase xop in XOperationBaseManager.Instance.GetList)
                {
                    if (xop.opeationType == XOpeartionType.AccumPayment)
                    {
                        XOperationStatus xopStatus = xop.getOperationStatus(playerData.synchronizedNowTime, playerData);
                        if (xop.accumPaymentData != null)
                        {
                            accumMainInOperationKeys.Add(new DorvimexTuple<int, int>(xop.key, xop.accumPaymentData.accumMainId));
                        }
                    }
                }

                foreach (AccumPaymentMainExcelEntity main in DataWithIDManager<AccumPaymentMainExcelEntity, int>.Instance.GetList)
                {
                    if (main.enableType == GachaEnableMode.AlwaysEnable)
                    {
                        // Always-enabled mains use key 0, the same key that AquireAcuumPaymentGOP
                        // treats as not tied to any operation.
                        accumMainInOperationKeys.Add(new DorvimexTuple<int, int>(0, main.mainId));
                    }
                }

                // Pairs whose main id has no config entry are dropped here. They stay in
                // accumMainInOperationKeys, which is the list the activity test below uses.
                List<DorvimexTuple<int, AccumPaymentMainExcelEntity>> accumMainInOperation = new List<DorvimexTuple<int, AccumPaymentMainExcelEntity>>();
                foreach (DorvimexTuple<int, int> xopMainPair in accumMainInOperationKeys)
                {
                    AccumPaymentMainExcelEntity main = DataWithIDManager<AccumPaymentMainExcelEntity, int>.Instance.GetDataByID(xopMainPair.item2);
                    if (main != null)
                    {
                        accumMainInOperation.Add(new DorvimexTuple<int, AccumPaymentMainExcelEntity>(xopMainPair.item1, main));
                    }
                }

                List<XOperation_AccumPayment_Record> avalibleRecords = new List<XOperation_AccumPayment_Record>();
                foreach (DorvimexTuple<int, AccumPaymentMainExcelEntity> xopMainPair in accumMainInOperation)
                {
                    XOperation_AccumPayment_Record record = null;
                    // Creates the inner dictionary for an operation key on first use.
                    if (!playerData.accumPaymentTable.ContainsKey(xopMainPair.item1))
                    {
                        playerData.accumPaymentTable.Add(xopMainPair.item1, new Dictionary<int, XOperation_AccumPayment_Record>());
                    }
                    if (playerData.accumPaymentTable[xopMainPair.item1].ContainsKey(xopMainPair.item2.mainId))
                    {
                        record = playerData.accumPaymentTable[xopMainPair.item1][xopMainPair.item2.mainId];
                    }

                    if (record == null)
                    {
                        // The factory may return null. In that case nothing is stored for the
                        // pair.
                        record = DataFactoryBase.Instance.createAccumPaymentRecord(playerData, xopMainPair.item1, xopMainPair.item2.mainId);
                        if (record != null)
                        {
                            playerData.accumPaymentTable[xopMainPair.item1][xopMainPair.item2.mainId] = record;
                        }
                    }
                    avalibleRecords.Add(record);
                }

                // Walks every stored record, including records of operations that are no longer
                // listed, so those records can be closed. The loop only changes record fields and
                // never the dictionaries, so changing them while iterating is allowed.
                foreach (KeyValuePair<int, Dictionary<int, XOperation_AccumPayment_Record>> xopTable in playerData.accumPaymentTable)
                {
                    int xopKey = xopTable.Key;
                    foreach (KeyValuePair<int, XOperation_AccumPayment_Record> pair in xopTable.Value)
                    {
                        int mainId = pair.Key;
                        XOperation_AccumPayment_Record record = pair.Value;
                        // A record is active when its (operation key, main id) pair appears in the
                        // active key list.
                        if (accumMainInOperationKeys.Exists((DorvimexTuple<int, int> a) => { return a.item1 == xopKey && a.item2 == mainId; }))
                        {
                            pair.Value.isWorking = true;
                            // Once now passes the next update time, worked out from the last
                            // updateTime and the config's reset type and parameter, unclaimed
                            // tiers are collected first and then the progress is cleared. The
                            // payment below is then added to the new period.
                            DateTime nextUpdateTime = UtilitiesFunctions.getNextUpdateTime(record.updateTime, record.excelData.resetType, record.excelData.resetParam);
                            if (playerData.synchronizedNowTime > nextUpdateTime)
                            {
                                this.collectNonAquireItem(record);
                                record.aquireSubId = 0;
                                record.totalPayment = 0;
                            }
                            // Refreshed on every payment, so the next reset check is measured from
                            // this payment's time.
                            record.updateTime = playerData.synchronizedNowTime;

                            // Accumulate adds every payment. FirstOnly takes only a CashToDiamond
                            // payment while the total is zero or less, then collects the reached
                            // tier at once. For example, a first payment of 300 sets the total to
                            // 300, and a later payment of 500 leaves it at 300.
                            switch (record.excelData.ruleType)
                            {
                                case AccumRuleType.Accumulate:
                                    record.totalPayment += this.accumPaymentValue;
                                    break;
                                case AccumRuleType.FirstOnly:
                                    if (this.paymentType == PaymentType.CashToDiamond && record.totalPayment <= 0)
                                    {
                                        record.totalPayment = this.accumPaymentValue;
                                        this.collectNonAquireItem(record);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // A record that is no longer active is closed only once. It is marked
                            // not working, its unclaimed tiers are collected and its progress is
                            // cleared. Records that are already closed are left alone.
                            if (pair.Value.isWorking)
                            {
                                pair.Value.isWorking = false;
                                this.collectNonAquireItem(record);
                                record.totalPayment = 0;

                                record.aquireSubId = 0;
                                record.updateTime = playerData.synchronizedNowTime;
                            }
                        }
                    }
                }

                return this.result = GameOPResultCode.Success;
            }
            else
            {
                return this.result = GameOPResultCode.NotExcute;
            }
        }

        /// <summary>
        /// aquireSubId is the highest claimed sub index and maxBonusShouldGet the highest earned.
        /// FirstOnly adds only the sub at the earned index, and only if that index exists as a sub
        /// key. Accumulate adds every sub whose key lies in (claimed, earned]. Both then raise
        /// aquireSubId, so the same tiers are not collected twice. For example, Accumulate with
        /// claimed 1, earned 3 and subs 1 to 4 adds subs 2 and 3 and sets the claimed index to 3.
        /// </summary>
        public void collectNonAquireItem(XOperation_AccumPayment_Record record)
        {
            if (record == null || record.excelData == null)
            {
                return;
            }

            if (record.excelData.ruleType == AccumRuleType.FirstOnly)
            {
                // For example, claimed 0 and earned 3 adds only sub 3, not subs 1 and 2.
                int minIndex = record.aquireSubId;
                int maxIndex = record.maxBonusShouldGet;
                if (maxIndex > minIndex && record.excelData.subExcels.ContainsKey(maxIndex))
                {
                    this.nonCollectBonus.Add(record.excelData.subExcels[maxIndex]);
                    record.aquireSubId = maxIndex;
                }
            }
            else if (record.excelData.ruleType == AccumRuleType.Accumulate)
            {
                int minIndex = record.aquireSubId;
                int maxIndex = record.maxBonusShouldGet;
                if (maxIndex > minIndex)
                {
                    foreach (KeyValuePair<int, AccumPaymentSubExcelEntity> pair in record.excelData.subExcels)
                    {
                        if (pair.Key > minIndex && pair.Key <= maxIndex)
                        {
                            this.nonCollectBonus.Add(pair.Value);
                        }
                    }
                    record.aquireSubId = maxIndex;
                }
            }
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.NotExcute;
        }
    }

    /// <summary>
    /// Claims accumulated-payment tiers. An xopKey of 0 means an always-enabled main that is not
    /// tied to any operation. Once the operation, config and working record are validated, every
    /// tier in (aquireSubId, maxBonusShouldGet] is granted and marked claimed.
    /// </summary>
    public class AquireAcuumPaymentGOP : GameOPBase
    {
        public int xopKey;
        public int mainId;
        public XOperationBase xop;
        public AccumPaymentMainExcelEntity mainExcel;
        public XOperation_AccumPayment_Record dbRecord;
        /// <summary>
        /// Appended with each granted tier's item list during execute.
        /// </summary>
        public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();
        /// <summary>
        /// Stays at -1 until execute reads the record.
        /// </summary>
        public int currentSubIndex = -1;
        public int maxSubIndex = -1;

        public AquireAcuumPaymentGOP(int xopKey, int mainId)
        {
            this.xopKey = xopKey;
            this.mainId = mainId;
        }

        public override string levelConstriantName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.NotExcute)
            {
                // A nonzero key requires the operation to exist, be AccumPayment, be enabled, be
                // Working at the synchronized time, and carry accumPaymentData.
                if (xopKey != 0)
                {
                    this.xop = XOperationBaseManager.Instance.GetDataByID(this.xopKey);
                    if (xop == null || !(xop.opeationType == XOpeartionType.AccumPayment && xop.isEnable && xop.getOperationStatus(playerData.synchronizedNowTime, playerData) == XOperationStatus.Working))
                    {
                        return this.result = GameOPResultCode.XOperationIsNotWorking;
                    }
                    else
                    {
                        if (xop.accumPaymentData == null)
                        {
                            return this.result = GameOPResultCode.XOperationIsNotWorking;
                        }
                    }
                }

                // Only checked for existence. The tiers used below come from dbRecord.excelData.
                this.mainExcel = DataWithIDManager<AccumPaymentMainExcelEntity, int>.Instance.GetDataByID(this.mainId);
                if (mainExcel == null)
                {
                    return this.result = GameOPResultCode.ThisMissionIsNotExist;
                }

                if (playerData.accumPaymentTable.ContainsKey(xopKey) && playerData.accumPaymentTable[xopKey].ContainsKey(this.mainId))
                {
                    this.dbRecord = playerData.accumPaymentTable[xopKey][this.mainId];
                }
                // Records that AddingAccumPaymentGOP closed have isWorking false and cannot be
                // claimed here.
                if (dbRecord == null || !dbRecord.isWorking)
                {
                    return GameOPResultCode.SystemError;
                }

                this.currentSubIndex = dbRecord.aquireSubId;
                this.maxSubIndex = dbRecord.maxBonusShouldGet;
                // For example, claimed 2 and earned 2 leaves nothing to claim.
                if (maxSubIndex <= currentSubIndex)
                {
                    return this.result = GameOPResultCode.AccumPaymentNoItemCanAquire;
                }

                // Grants the tiers with keys in (current, max], each item through its own
                // GainItemGOP. For example, current 1 and max 3 grants tiers 2 and 3.
                foreach (KeyValuePair<int, AccumPaymentSubExcelEntity> sub in dbRecord.excelData.subExcels)
                {
                    if (sub.Key > this.currentSubIndex && sub.Key <= this.maxSubIndex)
                    {
                        gainItems.AddRange(sub.Value.gainItemList);
                        foreach (ItemDBEntity itemData in sub.Value.gainItemList)
                        {
                            GainItemGOP gainItem = new GainItemGOP(itemData);
                            gainItem.execute(playerData);
                        }
                    }
                }

                // Marks everything up to the earned index as claimed, matching what
                // collectNonAquireItem does.
                dbRecord.aquireSubId = dbRecord.maxBonusShouldGet;

                return this.result = GameOPResultCode.Success;
            }
            else
            {
                return this.result = GameOPResultCode.NotExcute;
            }
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.NotExcute;
        }
    }


    /// <summary>
    /// Claims today's reward of a bought period bonus once. The day's items are multiplied by the
    /// record's count, so an entry of 50 with a count of 2 grants 100.
    /// </summary>
    public class AquirePeriodBonusGOP : GameOPBase
    {
        public PeriodBonusExcelEntity excelEntity;
        public PeriodBonusDBEntity dbEntity;
        public string periodId = string.Empty;
        public List<ItemDBEntity> gainItemList = new List<ItemDBEntity>();

        public AquirePeriodBonusGOP(string periodId)
        {
            this.periodId = periodId;
        }

        public override string levelConstriantName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.NotExcute)
            {
                this.excelEntity = DataWithIDManager<PeriodBonusExcelEntity, string>.Instance.GetDataByID(this.periodId);

                if (excelEntity == null)
                {
                    return this.result = GameOPResultCode.ThisMissionIsNotExist;
                }

                if (playerData.periodBonusTable.ContainsKey(this.periodId))
                {
                    this.dbEntity = playerData.periodBonusTable[this.periodId];
                }
                else
                {
                    return this.result = GameOPResultCode.HaveNotBuyPeriod;
                }

                // An avalibleDays value of -1 means no limit. Otherwise the bonus is expired once
                // currentDays reaches avalibleDays. For example, with 30 days, currentDays 29 can
                // still claim and 30 cannot.
                if (this.dbEntity.avalibleDays != -1 && this.dbEntity.currentDays >= this.dbEntity.avalibleDays)
                {
                    return this.result = GameOPResultCode.PeriodBonusIsExpire;
                }

                if (this.dbEntity.isAquireToday)
                {
                    return this.result = GameOPResultCode.PeriodBonusIsAquireToday;
                }

                // The flag is set before the items are granted, and this operation never clears
                // it.
                this.dbEntity.isAquireToday = true;
                // Grows by count on each claim.
                this.dbEntity.totalGainCount += this.dbEntity.count;
                this.gainItemList = new List<ItemDBEntity>();
                // Items are picked by currentDays, and this operation does not advance
                // currentDays.
                List<ItemDBEntity> itemList = this.excelEntity.getGainItemsByDay(this.dbEntity.currentDays);
                foreach (ItemDBEntity itemPair in itemList)
                {
                    // A new entity carries the multiplied quantity, so the config list keeps its
                    // own quantities.
                    ItemDBEntity itemData = new ItemDBEntity(itemPair.itemId, itemPair.quantity * dbEntity.count);
                    this.gainItemList.Add(itemData);
                    GainItemGOP gainItem = new GainItemGOP(itemData);
                    gainItem.execute(playerData);
                }

                return this.result = GameOPResultCode.Success;
            }
            else
            {
                return this.result = GameOPResultCode.NotExcute;
            }
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.NotExcute;
        }
    }


    /// <summary>
    /// Checks whether a register-time purchase may still be made and changes no player state. The
    /// payment must exist, be of type RegisterPurchase, not appear in logPaymentTable, and its
    /// deadline must not have passed.
    /// </summary>
    public class CheckRegisterPurchaseGOP : GameOPBase
    {
        public string paymentId = string.Empty;

        public CheckRegisterPurchaseGOP(string paymentId)
        {
            this.paymentId = paymentId;
        }

        public override string levelConstriantName
        {
            get { return SubSystemType.MissionPage.ToString(); }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.NotExcute)
            {
                PaymentExcelEntity paymentExcel = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(paymentId);
                if (paymentExcel == null)
                {
                    return this.result = GameOPResultCode.PaymentIsNotExist;
                }
                if (paymentExcel.paymentType != PaymentType.RegisterPurchase)
                {
                    return this.result = GameOPResultCode.RegisterPurchaseIsNotFound;
                }

                if (playerData.logPaymentTable.ContainsKey(this.paymentId))
                {
                    return this.result = GameOPResultCode.RegisterPurchaseAlreadyGet;
                }

                // The deadline is the register time plus the payment's timeAfterRegister. For
                // example, registering at 10:00 with 2 hours gives 12:00, which passes at exactly
                // 12:00 and fails at 12:01.
                DateTime endTime = playerData.playerDBEntity.registerTime.Add(paymentExcel.timeAfterRegister);
                if (endTime < playerData.synchronizedNowTime)
                {
                    return this.result = GameOPResultCode.RegisterPurchaseTimeIsOver;
                }

                return this.result = GameOPResultCode.Success;
            }
            else
            {
                return this.result = GameOPResultCode.NotExcute;
            }
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.NotExcute;
        }
    }

    /// <summary>
    /// Buys energy with diamonds. count must be the next purchase number and must not exceed the
    /// VIP level's cap. The price is deducted first, and only then are the purchase counter, energy
    /// and mission count updated.
    /// </summary>
    public class BuyEnergyGOP : GameOPBase
    {
        public int count;
        public int gainEnergyValue;
        public ItemDBEntity priceItem = new ItemDBEntity();

        public BuyEnergyGOP(int count)
        {
            this.count = count;
        }

        public override string levelConstriantName
        {
            get { return SubSystemType.BuyEnergy.ToString(); }
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.NotExcute)
            {
                if (!playerData.isSubSystemAvalible(this.levelConstriantName))
                {
                    return result = GameOPResultCode.PlayerLevelIsNotEnough;
                }

                int resetTime = playerData.playerDBEntity.buyEnergyCount;
                int buyTime = this.count;
                int maxTime = playerData.playerDBEntity.VIPLevelData.vipExcelData.buyEnergyCount;

                // Only the number after the stored count is accepted. For example, with
                // buyEnergyCount at 2 only 3 is accepted, and with a VIP cap of 3 the following
                // request for 4 fails the cap check.
                if (resetTime + 1 != buyTime)
                {
                    return result = GameOPResultCode.BuyEnergyNextCountIsNotMatch;
                }

                if (buyTime > maxTime)
                {
                    return result = GameOPResultCode.BuyEnergyReachMaximumCount;
                }

                this.priceItem.itemId = GameDefinitions.Instance.ITEM_DIAMOND_ID;
                // Read while buyEnergyCount still holds the previous count.
                this.priceItem.quantity = playerData.playerDBEntity.getNextBuyEnergyPrice();
                DeleteItemGOP deleteItem = new DeleteItemGOP(priceItem.itemId, priceItem.quantity);
                deleteItem.execute(playerData);

                // A delete result of zero or less counts as failure and is returned as is, leaving
                // the counter and energy unchanged.
                if (deleteItem.result <= 0)
                {
                    return this.result = deleteItem.result;
                }

                this.gainEnergyValue = GameDefinitions.Instance.ENERGY_INCREASE_BY_BUY_ENERGY;
                // The counter is advanced only after the diamonds were taken.
                playerData.playerDBEntity.buyEnergyCount = buyTime;
                GainEnergyGOP gainEnergy = new GainEnergyGOP(this.gainEnergyValue);
                gainEnergy.execute(playerData);

                playerData.missionController.addMissionCount(MissionRequireType.BuyEnergyCount, 1);


                return this.result = GameOPResultCode.Success;
            }
            else
            {
                // A repeat call returns the stored result and does not reset it, unlike the other
                // operations here.
                return this.result;
            }
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.NotExcute;
        }
    }



}
