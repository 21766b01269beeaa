/*
 * Pays a world boss reward to one player and marks that player's damage records as claimed. check
 * sorts the caller into the boss owner, whose playerKey matches, or another attacker. For either,
 * it sums the player's unclaimed record damage and compares it with a minimum share of maxHp. When
 * execute gets a general success code, it marks all of the player's records as claimed. It grants
 * the regular reward unless the owner fell short on damage, and adds the owner reward for the
 * owner. fullRewardList gathers everything granted, and the result is then collapsed to Success.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    //领取世界Boss奖励
    public class GetRaidBossRewardGOP : GameOPBase
    {
        //世界Boss数据
        public RaidBossDBEntity raidBossData = null;

        //最终奖励结果
        public List<ItemDBEntity> fullRewardList = new List<ItemDBEntity>();

        public GetRaidBossRewardGOP(RaidBossDBEntity raidBossData)
        {
            this.raidBossData = raidBossData;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        /// <summary>
        /// Returns a code without changing state. The threshold treats minRewardDamage as a
        /// percentage of maxHp: maxHp 1,000,000 and minRewardDamage 5 require 50,000 total damage.
        /// </summary>
        public GameOPResultCode check(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(this.levelConstriantName))
            {
                return GameOPResultCode.PlayerLevelIsNotEnough;
            }
            // Only a null recordList gets this code; an empty list falls through and ends as
            // RaidBossHasRewarded.
            if (raidBossData.recordList == null)
            {
                return GameOPResultCode.RaidBossRecordNotExist;
            }
            //判断BOSS控制权 
            if (raidBossData.playerKey == playerData.playerDBEntity.playerKey)
            {
                // Only records still flagged isAbleToGetReward count, so once execute clears them
                // a second claim finds none.
                bool isContain = raidBossData.recordList.Exists(r => r.attackerKey == playerData.playerDBEntity.playerKey && r.isAbleToGetReward);
                if (isContain)
                {
                    long myTotalDamage = 0;
                    foreach (RaidBossRecordDBEntity record in raidBossData.recordList)
                    {
                        if (record.attackerKey == playerData.playerDBEntity.playerKey && record.isAbleToGetReward)
                        {
                            myTotalDamage += record.damage;
                        }
                    }
                    // Compared as float because of the 0.01f factor. An owner below the threshold
                    // gets a separate code, which execute uses to pay only the owner reward.
                    if (myTotalDamage >= raidBossData.maxHp * raidBossData.ActivityExcel.minRewardDamage * 0.01f)
                    {
                        return GameOPResultCode.SuccessAndIsRaidBossOwner;
                    }
                    return GameOPResultCode.DamageNotEnoughButIsRaidBossOwner;
                }
                else
                {
                    // An owner with no unclaimed records is treated the same as an attacker who
                    // already claimed.
                    return GameOPResultCode.RaidBossHasRewarded;
                }
            }
            // Non-owners go through the same sum and threshold but can only get the non-owner
            // codes.
            bool isAbleToGetReward = raidBossData.recordList.Exists(r => r.attackerKey == playerData.playerDBEntity.playerKey && r.isAbleToGetReward);
            if (isAbleToGetReward)
            {
                long myTotalDamage = 0;
                foreach(RaidBossRecordDBEntity record in raidBossData.recordList)
                {
                    if (record.attackerKey == playerData.playerDBEntity.playerKey && record.isAbleToGetReward)
                    {
                        myTotalDamage += record.damage;
                    }
                }
                if (myTotalDamage >= raidBossData.maxHp * raidBossData.ActivityExcel.minRewardDamage * 0.01f)
                {
                    return GameOPResultCode.SuccessButNotRaidBossOwner;
                }
                return GameOPResultCode.RaidBossDamageNotEnough;

            }
            else
            {
                return GameOPResultCode.RaidBossHasRewarded;
            }
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="playerData"></param>
        public override GameOPResultCode execute(PlayerData playerData)
        {
            // The branches below only run for codes IsGeneralSuccsess accepts; any other code from
            // check is returned unchanged.
            result = check(playerData);
            if(result.IsGeneralSuccsess())
            {
                // Reset so a repeated execute does not report items from an earlier claim.
                fullRewardList = new List<ItemDBEntity>();
                //设置所有相关记录为失效
                foreach (RaidBossRecordDBEntity r in raidBossData.recordList)
                {
                    // Clears every record of this attacker, which makes later check calls return
                    // RaidBossHasRewarded.
                    if (r.attackerKey == playerData.playerDBEntity.playerKey)
                    {
                        r.isAbleToGetReward = false;
                    }
                }

                

                //从table里获得奖励
                RaidBossActivityExcelEntity RBA
                    = DataWithIDManager<RaidBossActivityExcelEntity, string>.Instance.GetDataByID(raidBossData.activityId);

                //塞奖励，和规定世界boss一次，并且所有成员都可以收到
                List<ItemDBEntity> itemList = RBA.GetRewardItemList(raidBossData.level);
                // RBA is looked up by activityId here rather than through
                // raidBossData.ActivityExcel as in check. The regular reward for the boss level
                // goes to every passing caller except an owner below the damage threshold.
                if(result != GameOPResultCode.DamageNotEnoughButIsRaidBossOwner)
                {
                    fullRewardList.AddRange(itemList); 
                    foreach (ItemDBEntity entity in itemList)
                    {
                        GainItemGOP gainItemGOP = new GainItemGOP(entity);
                        gainItemGOP.execute(playerData);
                    }
                }
                //大boss的获得一次奖励
                if (result == GameOPResultCode.SuccessAndIsRaidBossOwner || 
                    result == GameOPResultCode.DamageNotEnoughButIsRaidBossOwner)
                {
                    // Owners get this list whether or not they met the threshold, so an owner
                    // above it receives both lists.
                    List<ItemDBEntity> itemListOwner = RBA.GetOwnerRewardItemList(raidBossData.level);
                    fullRewardList.AddRange(itemListOwner);
                    foreach (ItemDBEntity entity in itemListOwner)
                    {
                        GainItemGOP gainItemGOP = new GainItemGOP(entity);
                        gainItemGOP.execute(playerData);
                    }
                } 

                // The finer code from check is overwritten, so callers see plain Success whichever
                // lists were paid.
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
