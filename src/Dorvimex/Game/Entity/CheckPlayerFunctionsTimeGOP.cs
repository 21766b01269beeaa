/*
 * Applies the periodic reset of per-player counters when the configured refresh rule has fired
 * since the stored playerFunctionTime. execute checks the subsystem gate, asks
 * PLAYER_FUNCTION_REFRESH_RULE for the events between that time and the synchronized now, and
 * rechecks all missions before deciding. If at least one event fell in that span, it updates the
 * monthly daily-bonus count, clears daily missions, purchase and use counters, and guild, sign-in
 * and payment flags. It also refills quotas from the VIP data, advances period bonuses and stamps
 * playerFunctionTime with now. SuccessButRefreshTime tells the caller a reset happened; Success
 * means none was due.
 */
namespace Dorvimex.Game.Entity
{
    using System;
    using System.Collections.Generic;
    using Dorvimex.Core.DataStructures;
    using Dorvimex.Core.Utilities;
    using Dorvimex.Game.Factory;
    using Dorvimex.Game.Utilities;
    using UnityEngine;

    public class CheckPlayerFunctionsTimeGOP : GameOPBase
    {
        public CheckPlayerFunctionsTimeGOP()
        {

        }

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
                return SubSystemType.NoConstraint.ToString();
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
        /// <param name="playerData">ProxyData類型，由其上層呼叫附帶</param>
        /// <returns>Success，發生錯誤則回傳原因</returns>
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.NotExcute)
            {
                if (!playerData.isSubSystemAvalible(this.levelConstriantName))
                {
                    return this.result = GameOPResultCode.PlayerLevelIsNotEnough;
                }

                if (GameDefinitions.Instance.PLAYER_FUNCTION_REFRESH_RULE == null)
                {
                    // Without a rule the result stays NotExcute, so a later execute call tries
                    // again instead of returning a cached result.
                    return this.result = GameOPResultCode.NotExcute;
                }

                DateTimeEvent refreshRule = GameDefinitions.Instance.PLAYER_FUNCTION_REFRESH_RULE;

                var times = refreshRule.getEventsBetweenTime(
                                playerData.playerDBEntity.playerFunctionTime,
                                playerData.synchronizedNowTime,
                                true,
                                100);

                // Missions are rechecked on every run, even when no reset is due.
                playerData.missionController.recheckAllMission(playerData);

                // The events counted are the elapsed refresh periods; any positive count triggers
                // a single reset, and the count itself is used only for period bonuses.
                if (times.Count > 0)
                {
                    // Within the same calendar month, the daily-bonus count grows only if the last
                    // period's normal bonus was claimed; a new month restarts it at 1.
                    if (playerData.playerDBEntity.playerFunctionTime.Year == playerData.synchronizedNowTime.Year
                        && playerData.playerDBEntity.playerFunctionTime.Month == playerData.synchronizedNowTime.Month)
                    {
                        if (playerData.playerDBEntity.isNormalDailyBonusGot)
                        {
                            playerData.playerDBEntity.dailyBonusCount++;
                        }
                    }
                    else
                    {
                        playerData.playerDBEntity.dailyBonusCount = 1;
                    }

                    playerData.playerDBEntity.isNormalDailyBonusGot = false;

                    foreach (var ele in playerData.missionController.recordTable.Values)
                    {
                        // Only missions of type Daily are reset; entries without a record or table
                        // data are skipped.
                        if (ele == null || ele.excelData == null)
                        {
                            continue;
                        }

                        if (ele.excelData.missionType == MissionType.Daily)
                        {
                            ele.progressCount = 0;
                            ele.isFinished = false;
                        }
                    }

                    // Stamping now makes the next check look only for events after this reset.
                    playerData.playerDBEntity.playerFunctionTime = playerData.synchronizedNowTime;
                    playerData.playerDBEntity.midasHandCount = 0;
                    playerData.playerDBEntity.buyEnergyCount = 0;
                    playerData.playerDBEntity.serverWideChatTimes = 0;
                    playerData.playerDBEntity.skillPointBuyCount = 0;
                    playerData.playerDBEntity.arenaBuyCount = 0;
                    // Quotas are refilled to the amounts for the player's current VIP level rather
                    // than zeroed.
                    playerData.playerDBEntity.farQuestRefreshQuota
                        = playerData.playerDBEntity.VIPLevelData.vipExcelData.farquestCount;
                    playerData.playerDBEntity.arenaQuota
                        = playerData.playerDBEntity.VIPLevelData.vipExcelData.arenaCount;
                    playerData.playerDBEntity.hyperArenaAttackCount = 0;

                    playerData.playerDBEntity.usedFriend = string.Empty;
                    playerData.playerDBEntity.usedFriendList = new List<int>();

                    // Taken from the local machine clock, not from synchronizedNowTime.
                    playerData.playerDBEntity.refreshUsedistTime = DateTime.Now;

                    foreach (var ele in playerData.guildMerchantList.Values)
                    {
                        ele.count = 0;
                    }

                    //每日簽到次數歸0
                    foreach (var ele in playerData.dailyRecordTable.Values)
                    {
                        ele.isTodaySignIn = false;
                    }

                    foreach (var ele in playerData.paymentRecordTable.Values)
                    {
                        ele.todayPaymentValue = 0;
                        ele.isBonusGet = false;
                    }

                    if (playerData.guildContainer.selfData != null)
                    {
                        playerData.guildContainer.selfData.guildContributionCount = 0;
                    }

                    foreach (var element in playerData.periodBonusTable)
                    {                             
                        element.Value.isAquireToday = false;
                        // Days advance by the number of elapsed periods, so missed days still
                        // count: with currentDays 6, two periods and avalibleDays 7, the value 8
                        // is held at 7.
                        element.Value.currentDays += times.Count;

                        // An avalibleDays of -1 skips the limit; otherwise the value is kept
                        // between 0 and avalibleDays.
                        if (element.Value.avalibleDays != -1)
                            element.Value.currentDays = 
                                MathExtension.MiddleOfThree(0, element.Value.currentDays, element.Value.avalibleDays);
                    }

                    this.result = GameOPResultCode.SuccessButRefreshTime;
                }
                else
                {
                    this.result = GameOPResultCode.Success;
                }
            }
            return this.result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.NotExcute;
        }
    }
}
