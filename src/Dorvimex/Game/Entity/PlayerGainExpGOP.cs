/*
 * Adds experience to the player, caps it at the table maximum and grants the energy bonus of every
 * level crossed. execute snapshots levelData before and after the gain and runs one GainEnergyGOP
 * per new level. It also rechecks missions, fires onLevelUp, writes a log entry and calls
 * computPlayerLevelUp with both snapshots. The energy ops are kept so rollback can subtract their
 * gains and restore exp from the old snapshot. Work only happens while result is NotExcute, so a
 * second call returns the stored code.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    //玩家获得经验及升级产生的体力变更
    public class PlayerGainExpGOP : GameOPBase
    {
        //获得的EXP
        public int exp = 0;

        //日志参数
        public PlayerLevelExpData oldLevel = new PlayerLevelExpData();
        /// <summary>
        /// Both snapshots are read from playerDBEntity.levelData, and the log factory receives them
        /// through this op.
        /// </summary>
        public PlayerLevelExpData newLevel = new PlayerLevelExpData();

        /// <summary>
        /// Filled only by execute, in level-up order; rollback walks it backwards and then clears
        /// it.
        /// </summary>
        private List<GainEnergyGOP> energyGOPs = new List<GainEnergyGOP>();

        public PlayerGainExpGOP(int exp)
        {
            this.exp = exp; 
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
            // Once result has left NotExcute, the stored code is returned with no second gain.
            if(this.result == GameOPResultCode.NotExcute)
            {
                if(!playerData.isSubSystemAvalible(this.levelConstriantName))
                {
                    return this.result = GameOPResultCode.PlayerLevelIsNotEnough;
                }

                //如果玩家已经达到了最大等级
                if (playerData.playerDBEntity.exp >= PlayerLevelExcelManager.Instance.getMaximumPlayerExp())
                {
                    // Already at the cap: exp, energy and logs are left untouched.
                    return this.result = GameOPResultCode.ReachMaxPlayerLevel;
                }

                //1.记录玩家现在的等级信息(老等级)
                oldLevel = playerData.playerDBEntity.levelData;
                // Cleared before any energy is granted so rollback only undoes this run.
                energyGOPs.Clear();
               
                //2.增加经验
                playerData.playerDBEntity.exp += exp;

                //3.处理最大值的情况
                if (playerData.playerDBEntity.exp >= PlayerLevelExcelManager.Instance.getMaximumPlayerExp())
                {
                    // Overflow is dropped: with a 10,000 maximum, 9,900 exp plus a gain of 500
                    // leaves 10,000. The SuccessButMaxPlayerLevel set here is replaced below by
                    // either SuccessAndIncreaseEnergy or Success.
                    playerData.playerDBEntity.exp = PlayerLevelExcelManager.Instance.getMaximumPlayerExp();
                    result = GameOPResultCode.SuccessButMaxPlayerLevel;
                }

                //2.获得经验总量变化后的等级信息（新等级，可能相同）
                newLevel = playerData.playerDBEntity.levelData;

                // The level gap drives the loop below; going from level 4 to 6 grants
                // energyWhenLvUp from rows 5 and 6.
                int levelIncreased = newLevel.level - oldLevel.level; 
                //3.处理等级增加的情况增加玩家等级
                if (levelIncreased > 0)
                {
                    //3.1重计算任务
                    playerData.missionController.recheckAllMission(playerData);

                    //3.2更新玩家体力值
                    for (int level = (oldLevel.level + 1); level <= newLevel.level; level++)
                    {
                        // Each crossed level's energy is added through its own GainEnergyGOP,
                        // which is kept for rollback.
                        PlayerLevelExcelEntity plEntityWeGet = PlayerLevelExcelManager.Instance.GetDataByID(level);
                        GainEnergyGOP energyGOP = new GainEnergyGOP(plEntityWeGet.energyWhenLvUp);
                        energyGOP.execute(playerData);
                        energyGOPs.Add(energyGOP);
                        result = GameOPResultCode.SuccessAndIncreaseEnergy;
                    }
                    // Fires once after all energy grants, however many levels were gained.
                    playerData.onLevelUp();
                }
                else//等级没有增加
                {
                    result = GameOPResultCode.Success;
                }

                //3.日志相关
                DataFactoryBase.Instance.createLogPlayerExp(playerData, this);
                // The log entry and computPlayerLevelUp both run even when the level did not
                // change.
                playerData.computPlayerLevelUp(oldLevel, newLevel);
            }
            return result;
        }
         
        /// <summary>
        /// 回滚
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            // These results restore exp; a SuccessAndIncreaseEnergy run also rolls back its energy gains.
            if (this.result == GameOPResultCode.Success || this.result == GameOPResultCode.SuccessButMaxPlayerLevel || this.result == GameOPResultCode.SuccessAndIncreaseEnergy)  
            { 
                // Subtracts each recorded gainEnergy, newest first.
                for (int i = energyGOPs.Count - 1; i >= 0; i--)
                {
                    playerData.playerDBEntity.currentEnergy -= energyGOPs[i].gainEnergy;
                }
                energyGOPs.Clear();
                // Exp goes back to the totalExp of the snapshot taken before the gain.
                playerData.playerDBEntity.exp = oldLevel.totalExp; 
            }
            return this.result = GameOPResultCode.NotExcute;
        }
    }
}
