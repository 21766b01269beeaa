/*
 * Recovers energy for the time passed since energyTime, applying timed recovery bonuses. It first
 * collects each enabled IncreaseRatio XOperation whose ratioType is Ratio_EnergyRecorvery,
 * together with its next event time. It then walks from energyTime to the synchronized now in
 * segments that end at the earliest upcoming event. Each segment earns energy at a base 100
 * percent plus the ratios of bonuses working at its start, and the total is capped at the level's
 * maximumEnergy. Every success path moves energyTime to now, so the next refresh starts where this
 * one stopped.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;


namespace Dorvimex.Game.Entity
{
    //重新计算体力
    public class RefreshEnergyGOP : GameOPBase
    {
        public RefreshEnergyGOP()
        {
            
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="playerData"></param>
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.NotExcute)
            {
                if(!playerData.isSubSystemAvalible(this.levelConstriantName))
                {
                    return this.result = GameOPResultCode.PlayerLevelIsNotEnough;
                }
                //0获得玩家等级
                PlayerLevelExpData levelData = playerData.playerDBEntity.levelData;
                // A null levelData stops here without touching energyTime.
                if(levelData == null)
                {
                    return this.result = GameOPResultCode.PlayerLevelDataError;
                }
                //1检测当前体力是否到最大值
                if(playerData.playerDBEntity.currentEnergy >= levelData.playerLevelData.maximumEnergy)
                {
                    // Moving energyTime to now while full means time spent at the cap never earns
                    // energy later.
                    playerData.playerDBEntity.energyTime = playerData.synchronizedNowTime;
                    return this.result = GameOPResultCode.SuccessButFullEnergy;
                }

                //2 获得与体力时间相关的正在工作的XOpertaion
                Dictionary<XOperationBase, DorvimexTuple<System.DateTime, string>> workingNextEventTable
                    = new Dictionary<XOperationBase, DorvimexTuple<System.DateTime, string>>();
                foreach(XOperationBase xOP in XOperationBaseManager.Instance.GetList)
                {
                    if(xOP.opeationType == XOpeartionType.IncreaseRatio && xOP.isEnable 
                        && xOP.ratioExtend != null && xOP.ratioExtend.ratioType == ActivityFunctionType.Ratio_EnergyRecorvery)
                    {
                        // Each entry maps a bonus to its next event after energyTime; only the
                        // DateTime half of the tuple is read below.
                        workingNextEventTable.Add(xOP, xOP.workingTimeJudger.getNextEvent(playerData.playerDBEntity.energyTime));
                    } 
                }
                

                //3开始按照时间段计算所有体力
                System.DateTime timeSegEnd;
                // now is read once so all segments share one end point; each pass starts where the
                // previous segment ended.
                for (System.DateTime timeSegBegin = playerData.playerDBEntity.energyTime, now = playerData.synchronizedNowTime;
                    timeSegBegin < now;
                    timeSegBegin = timeSegEnd)
                {
                    // A percentage: 100 is the base rate, and one working bonus with ratio 50
                    // makes 150.
                    float totalRatio = 100;
                    // MaxValue stands for no event ahead. The segment end becomes the earliest
                    // event, or now if no event comes before it.
                    timeSegEnd = System.DateTime.MaxValue;
                    XOperationBase XOPEndBySegEnd = null;
                    //3.5 根据时间段计算体力叠加倍率
                    foreach(KeyValuePair<XOperationBase, DorvimexTuple<System.DateTime, string>> kvPair in workingNextEventTable)
                    {
                        // Status is checked at the segment start, so each segment gets the
                        // bonuses that were active during it.
                        XOperationStatus status = kvPair.Key.getOperationStatus(timeSegBegin, playerData);
                        if(status == XOperationStatus.Working)
                        {
                            totalRatio += kvPair.Key.ratioExtend.ratio;
                        }
           
                        // Tracks the earliest pending event; on a tie the first bonus found keeps
                        // it.
                        if(kvPair.Value.item1 < timeSegEnd)
                        {
                            XOPEndBySegEnd = kvPair.Key;
                            timeSegEnd = kvPair.Value.item1;
                        }
                    }

                    //3.6检查XOperation直接的干扰
                    if(timeSegEnd < now)
                    { 
                        // Each bonus whose event falls exactly on the segment end is moved to its
                        // following event, searched from half a second past the boundary. The
                        // others keep their pending event.
                        Dictionary<XOperationBase, DorvimexTuple<System.DateTime, string>> nextWorkingNextEventTableOn = new Dictionary<XOperationBase, DorvimexTuple<System.DateTime, string>>();
                        foreach (KeyValuePair<XOperationBase, DorvimexTuple<System.DateTime, string>> kvPair in workingNextEventTable)
                        {
                            DorvimexTuple<System.DateTime, string> newNextEventTuple = null;
                            if (kvPair.Value.item1 == timeSegEnd)
                            {
                                newNextEventTuple = kvPair.Key.workingTimeJudger.getNextEvent(timeSegEnd.AddSeconds(0.5f));
                            }
                            else
                            {
                                newNextEventTuple = kvPair.Value;
                            }
                            nextWorkingNextEventTableOn.Add(kvPair.Key, newNextEventTuple);
                        }
                        workingNextEventTable = nextWorkingNextEventTableOn;
                    }
                    else
                    {
                        // No event before now, so this is the last segment.
                        timeSegEnd = now;
                    }

                    //3.7体力计算公式
                    System.TimeSpan timeSegDelta = timeSegEnd.Subtract(timeSegBegin);
                    // Energy is seconds / SECONDS_TO_RECOVERY_ONE_ENERGY * totalRatio / 100 and
                    // stays fractional. For example, 600 seconds at 300 seconds per point with a
                    // ratio of 150 give 3.0.
                    float energy = (float)timeSegDelta.TotalSeconds / GameDefinitions.Instance.SECONDS_TO_RECOVERY_ONE_ENERGY * totalRatio * 0.01f;

                    //3.8体力计算修改
                    playerData.playerDBEntity.currentEnergy += energy;
 
                    //3.9检测体力已达到最大
                    if (playerData.playerDBEntity.currentEnergy >= levelData.playerLevelData.maximumEnergy)
                    {
                        // Capped and stamped with now; returning here skips the remaining
                        // segments, so their time earns nothing.
                        playerData.playerDBEntity.currentEnergy = levelData.playerLevelData.maximumEnergy;
                        playerData.playerDBEntity.energyTime = now;
                        return this.result = GameOPResultCode.SuccessButFullEnergy;
                    }
                }
                //4正常结束 
                playerData.playerDBEntity.energyTime = playerData.synchronizedNowTime;
                // Reached when the loop ends below the cap, including when energyTime was already
                // at or after now.
                return this.result = GameOPResultCode.Success;
             } 
            return result;
        }

        /// <summary>
        /// 回滚
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.NotExcute;
        }
    }
}
