/*
 * Computes the player's energy at the synchronized current time, when the next whole point
 * arrives, and when the energy cap is reached, taking time-limited recovery-rate boosts into
 * account. execute collects each enabled IncreaseRatio operation of type Ratio_EnergyRecorvery
 * together with its next time event after the stored energyTime. It then walks forward from
 * energyTime in segments, each ending at the earliest pending event. Within a segment the rate is
 * fixed, so energy grows linearly and the wanted times are found by stepping back from the segment
 * end. Unlike the other operations here, it does not check the cached result, so every call
 * recomputes.
 */
namespace Dorvimex.Game.Entity
{
    using System;
    using System.Collections.Generic;
    using Dorvimex.Core.DataStructures;
    using Dorvimex.Core.Utilities;
    using Dorvimex.Game.Utilities;
    using Dorvimex.Game.XOperation;
    using UnityEngine;

    public class CheckEnergyGOP : GameOPBase
    {
        /// <summary>
        /// Time the next whole energy point is gained; it is set to now when energy is full.
        /// </summary>
        public DateTime nextEnergyTime = default(DateTime);
        /// <summary>
        /// Time at which energy reaches the level maximum.
        /// </summary>
        public DateTime fullEnergyTime = default(DateTime);
        /// <summary>
        /// Seconds per point at the current rate, using the boosts active now.
        /// </summary>
        public float currentTimesPerPointBySeconds;
        /// <summary>
        /// Fractional energy held at the synchronized current time.
        /// </summary>
        public float currentTimeEnergy;
        /// <summary>
        /// Latches that make nextEnergyTime and currentTimeEnergy be set only once while walking
        /// the segments.
        /// </summary>
        private bool isNextEnergyCompute = false;
        private bool isCurrentCompute = false;

        public CheckEnergyGOP()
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
            get { return SubSystemType.NoConstraint.ToString(); }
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
            var lvData = playerData.playerDBEntity.levelData;

            if (lvData == null)
                return this.result = GameOPResultCode.PlayerLevelDataError;

            var dataTable = new Dictionary<XOperationBase, DorvimexTuple<DateTime, string>>();

            // p is a percentage rate: 100 is the base, and each active boost adds its ratio.
            var p = 100.0f;

            foreach (var element in XOperationBaseManager.Instance.GetList)
            {
                if (element.opeationType
                    == XOpeartionType.IncreaseRatio &&
                    element.isEnable &&
                    element.ratioExtend != null &&
                    element.ratioExtend.ratioType
                    == ActivityFunctionType.Ratio_EnergyRecorvery)
                {
                    // Every matching boost is tracked for the timeline walk, whether or not it is
                    // active now.
                    dataTable.Add(element, element.workingTimeJudger.getNextEvent(playerData.playerDBEntity.energyTime));

                    if (element.workingTimeJudger.isAvalibleInTime(playerData.synchronizedNowTime))
                    {
                        p += element.ratioExtend.ratio;
                    }
                }
            }

            // Example: a 300 second base with one active ratio of 50 gives p = 150, and 300 * 100
            // / 150 = 200 seconds per point.
            currentTimesPerPointBySeconds = GameDefinitions.Instance.SECONDS_TO_RECOVERY_ONE_ENERGY * (100 / p);

            // At or above the cap nothing is recovering, so all times are set to now and the
            // stored energy is reported.
            if (playerData.playerDBEntity.currentEnergy >= lvData.playerLevelData.maximumEnergy)
            {
                nextEnergyTime = playerData.synchronizedNowTime;
                fullEnergyTime = playerData.synchronizedNowTime;
                currentTimeEnergy = playerData.playerDBEntity.currentEnergy;
                return this.result = GameOPResultCode.SuccessButFullEnergy;
            }


            var currentTime = playerData.playerDBEntity.energyTime;
            var endTime = DateTime.MaxValue;
            float currentEnergy = playerData.playerDBEntity.currentEnergy;

            while (currentTime < endTime)
            {
                // The rate is rebuilt for each segment from the boosts active at its start.
                p = 100;
                var minChangeTime = DateTime.MaxValue;
                XOperationBase changeEvent = null;

                foreach (var element in dataTable)
                {
                    if (element.Key.workingTimeJudger.isAvalibleInTime(currentTime))
                    {
                        p += element.Key.ratioExtend.ratio;
                    }

                    // The segment ends at the earliest pending event among all boosts.
                    if (element.Value.item1 < minChangeTime)
                    {
                        changeEvent = element.Key;
                        minChangeTime = element.Value.item1;
                    }
                }

                var newTable = new Dictionary<XOperationBase, DorvimexTuple<DateTime, string>>();
                foreach (var element in dataTable)
                {
                    DorvimexTuple<DateTime, string> item = null;

                    if (element.Value.item1 == minChangeTime)
                    {
                        // Events that end this segment are moved to their next occurrence,
                        // searched from half a second later so the same event is not found again.
                        item = element.Key.workingTimeJudger.getNextEvent(minChangeTime.AddSeconds(0.5f));
                    }
                    else
                    {
                        item = element.Value;
                    }

                    newTable.Add(element.Key, item);
                }

                dataTable = newTable;

                // With no pending event, the segment is given enough time to fill the whole cap
                // from zero at the base rate.
                if (minChangeTime == DateTime.MaxValue)
                {
                    minChangeTime
                        = currentTime.AddSeconds(GameDefinitions.Instance.SECONDS_TO_RECOVERY_ONE_ENERGY
                        * lvData.playerLevelData.maximumEnergy);
                }

                var dif = minChangeTime.Subtract(currentTime);
                var spt = GameDefinitions.Instance.SECONDS_TO_RECOVERY_ONE_ENERGY * (100 / p);

                // Energy gained is the segment's seconds divided by seconds per point: 600 seconds
                // at 200 seconds per point adds 3.
                var computeEnergy = (float)dif.TotalSeconds / spt;

                currentEnergy += computeEnergy;

                // The first segment ending at or after now contains now; energy at now is the
                // energy at its end minus what accrues between now and that end.
                if (!isCurrentCompute && minChangeTime >= playerData.synchronizedNowTime)
                {
                    isCurrentCompute = true;
                    TimeSpan temp = minChangeTime.Subtract(playerData.synchronizedNowTime);

                    var currentCompEnergy = (float)temp.TotalSeconds / spt;

                    currentTimeEnergy = currentEnergy - currentCompEnergy;
                }

                // Once energy at now is known, the first segment whose end reaches the next whole
                // point contains it. Example: with 4.3 now, 5.6 at the segment end and 200 seconds
                // per point, point 5 is reached 0.6 * 200 = 120 seconds before the end.
                if (isCurrentCompute && !isNextEnergyCompute
                    && Math.Floor(currentEnergy)
                    >= Math.Floor(currentTimeEnergy + 1))
                {
                    isNextEnergyCompute = true;

                    var nextEnergy = spt * (currentEnergy - ((float)Math.Floor(currentTimeEnergy) + 1));

                    nextEnergyTime = minChangeTime.AddSeconds((-1) * nextEnergy);
                }

                // The cap time is found the same way, by stepping back from the segment end by the
                // overshoot above the maximum.
                if (currentEnergy >= lvData.playerLevelData.maximumEnergy)
                {
                    var time2 = spt * (currentEnergy - lvData.playerLevelData.maximumEnergy);

                    fullEnergyTime = minChangeTime.AddSeconds((-1) * time2);

                    // If the cap was already reached before now, energy is full now.
                    if (fullEnergyTime <= playerData.synchronizedNowTime)
                    {
                        nextEnergyTime = playerData.synchronizedNowTime;
                        fullEnergyTime = playerData.synchronizedNowTime;
                        currentTimeEnergy = lvData.playerLevelData.maximumEnergy;
                    }

                    return this.result = GameOPResultCode.Success;
                }

                // The next segment starts where this one ended.
                currentTime = minChangeTime;
            }

            return this.result = GameOPResultCode.Success;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.NotExcute;
        }
    }
}
