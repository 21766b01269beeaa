/*
 * Loads or creates a player's roulette record for a roulette and operation key, applies timed
 * resets, and can perform a paid manual refresh. check validates the operation only when xopId is
 * positive, so key 0 skips the operation checks and matches the always-open entries. It then
 * requires the roulette row and creates the record on first use. It compares the previous update
 * time with now against two schedules: one flags the item list for refresh, and the other zeroes
 * the draw and reset counters. execute stores check's code in result and, on success, runs the
 * held DeleteItemGOP. BuyOneRouletteGOP reads excel and dbData afterwards.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class RefreshSingleRouletteGOP : GameOPBase
    {
        public string rouletteId = string.Empty;

        public int xopId;

        public bool isManualRefresh;

        public RouletteExcelEntity excel;

        public XOperationBase xop;

        public XOperation_Gacha gachaExtend;

        public RouletteDBEntity dbData;

        public bool shouldRefreshItems;

        public bool hadResetFunctions;

        public DeleteItemGOP deleteGOP;

        public RefreshSingleRouletteGOP(string rouletteId, int xopId, bool isManualRefresh)
        {
            this.rouletteId = rouletteId;
            this.xopId = xopId;
            this.isManualRefresh = isManualRefresh;
        }
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.Roulette.ToString();
            }
        }

        public GameOPResultCode check(PlayerData playerData)
        {

            // check does its work only while result is NotExcute. It returns codes without storing
            // them and leaves result to execute.
            if (result == GameOPResultCode.NotExcute)
            {
                if (xopId > 0)
                {
                    xop = XOperationBaseManager.Instance.GetDataByID(xopId);
                    if (xop == null)
                        return GameOPResultCode.XOperationNotFound;
                    if (xop.opeationType != XOpeartionType.ExtraRoulette)
                        return GameOPResultCode.XOperationNotFound;
                    XOperationStatus status = xop.getOperationStatus(playerData.synchronizedNowTime, playerData);
                    if (status != XOperationStatus.Working)
                        return GameOPResultCode.XOperationIsNotWorking;
                    // The operation must list this roulette by name among its gacha extensions.
                    gachaExtend = xop.gachaExtendList.Find((XOperation_Gacha a)=>{return a.gachaName == rouletteId;});
                    if (gachaExtend == null)
                        return GameOPResultCode.XOperationNotFound;
                    
                }

                excel = DataWithIDManager<RouletteExcelEntity, string>.Instance.GetDataByID(rouletteId);
                if (excel == null)
                    return GameOPResultCode.RouletteNotFound;
               
                if (!playerData.rouletteDictionary.ContainsKey(rouletteId))
                {
                    playerData.rouletteDictionary.Add(rouletteId, new Dictionary<int, RouletteDBEntity>());
                }

                if (!playerData.rouletteDictionary[rouletteId].ContainsKey(xopId))
                {
                    RouletteDBEntity data = DataFactoryBase.Instance.createRouletteData(playerData);
                    data.xopId = xopId;
                    data.rouletteId = rouletteId;
                    data.lastUpdateTime = GameDefinitions.DATETIME_MIN_VALUE;
                    // A new record starts at the minimum date, so the first schedule comparison
                    // covers all earlier events, and its items are flagged for refresh.
                    playerData.rouletteDictionary[rouletteId][xopId] = data;
                    shouldRefreshItems = true;
                }


                dbData = playerData.rouletteDictionary[rouletteId][xopId];

                DateTime lastTime = dbData.lastUpdateTime;
                DateTime nowTime = playerData.synchronizedNowTime;
                // The update time moves to now before the schedules are checked, using the saved
                // lastTime, so the next call's window starts here.
                dbData.lastUpdateTime = nowTime;
                DorvimexTuple<DateTime, string> firstEvent = null;
                if (dbData.excelEntity.autoResetTime.getFirstEvent(lastTime, nowTime, out firstEvent))
                {
                    shouldRefreshItems = true;
                }

                DorvimexTuple<DateTime, string> firstFunctionRefreshTime = null;
                bool isRefreshTime = dbData.excelEntity.functionUpdateTime.getFirstEvent(lastTime, nowTime,
                    out firstFunctionRefreshTime);
                if (isRefreshTime)
                {
                    hadResetFunctions = true;
                    dbData.drawCounter = 0;
                    dbData.resetCounter = 0;
                }
                // A manual refresh is not charged when a timed reset already happened during this
                // call; those cases return their own codes instead.
                if (isManualRefresh)
                {
                    if (shouldRefreshItems)
                        return GameOPResultCode.RouletteAutoReset;
                    if (hadResetFunctions)
                        return GameOPResultCode.RouletteFunctionRefresh;
                    // The charge depends on resetCounter. For example, with routelleResetMaxCount
                    // 3, counters 0, 1 and 2 are charged the reset items at those indices, and
                    // counter 3 is refused.
                    if (dbData.resetCounter >= playerData.playerDBEntity.VIPLevelData.vipExcelData.routelleResetMaxCount)
                        return GameOPResultCode.RouletteRefreshReachMaximumQuota;
                    ItemDBEntity itemObject = excel.getResetItem(dbData.resetCounter);
                    deleteGOP = new DeleteItemGOP(itemObject.itemId, itemObject.quantity);
                    // Whether the items can be deleted is checked first, so a refusal returns the
                    // delete's code without taking items or raising the counter.
                    GameOPResultCode tResult = deleteGOP.checkDeletable(playerData);
                    if (tResult.IsGeneralSuccsess())
                    {
                        deleteGOP.execute(playerData);
                        dbData.resetCounter += 1;
                        shouldRefreshItems = true;
                    }
                    else
                        return tResult;

                }
                return GameOPResultCode.Success;
            }

            return GameOPResultCode.NotExcute;
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {

            result = check(playerData);
            if (result.IsGeneralSuccsess() && deleteGOP != null)
                deleteGOP.execute(playerData);
            return result;

        }
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotSupportRollback;
        }

    }
}
