/*
 * Claims all charges a player has stored in one guardian chest group and turns them into items.
 * check looks up the player's saved chest record and the group's configuration, then asks the
 * group which sub tier is current. It rejects the claim unless the caller's subId names that tier
 * and at least one charge is stored. execute runs check once per result cycle, grants each
 * configured reward through GainItemGOP, records the grants in gainItems and empties the charge
 * count. The chest record's currentCount and previousChargeTime are shared with
 * RefreshGuardianChestGOP, which adds charges over time.
 */
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    public class AquireGuardianChestGOP : GameOPBase
    {
        public int groupId;
        public int subId;

        public int gainCount;
        public GuardianChestDBEntity dbData;
        public GuardianChestGroupExcelEntity group;
        public GuardianChestSubExcelEntity currentSub;
        public GuardianChestSubExcelEntity nextSub;

        public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();

        public AquireGuardianChestGOP(int groupId,int subId)
	    {
            this.groupId = groupId;
            this.subId = subId;
	    }

        public override string levelConstriantName
        {
            get { return SubSystemType.GuardianChest.ToString(); }
        }

        /// <summary>
        /// check fills dbData, group, currentSub and nextSub as it goes, and execute reads them
        /// only after check has returned Success.
        /// </summary>
        public GameOPResultCode check(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(levelConstriantName)) 
                return GameOPResultCode.PlayerLevelIsNotEnough;

            if (playerData.guardianChestTable == null)
                return GameOPResultCode.GChest_DBNotFound;

            dbData = null;
            if (!playerData.guardianChestTable.ContainsKey(groupId)) 
                return GameOPResultCode.GChest_DBNotFound;

            dbData = playerData.guardianChestTable[groupId];

            group = Core.Data.DataWithIDManager<GuardianChestGroupExcelEntity, int>.Instance.GetDataByID(groupId);
            if (group == null)
                return GameOPResultCode.GChest_GroupNotFound;

            currentSub = null;
            nextSub = null;
            group.getCurrentAndNextSubExcel(playerData, out currentSub, out nextSub);
            if (currentSub == null)
                return GameOPResultCode.GChest_SubNotTheSame;

            // A request built against an older tier fails here, so it cannot pay out the current
            // tier's rewards.
            if (currentSub.subId != subId)
                return GameOPResultCode.GChest_SubNotTheSame;

            if (dbData.currentCount <= 0)
                return GameOPResultCode.GChest_NoQuotaCanBeAquire;

            // gainCount keeps the number of charges being claimed for the caller, because execute
            // later sets currentCount to 0.
            gainCount = dbData.currentCount;
            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.NotExcute)
            {
                result = check(playerData);

                if (result == GameOPResultCode.Success)
                {
                    gainItems = new List<ItemDBEntity>();
                    foreach (var item in currentSub.gainItemList)
                    {
                        // Each stored charge draws one value from gainItemRatio, and the draws are
                        // summed. The sum then scales the configured quantity as a percentage and
                        // is floored: with quantity 50 and three draws summing to 300, the grant
                        // is floor(50 * 0.01 * 300) = 150.
                        float total = 0f;
                        for(int i=0;i<dbData.currentCount;i++)
                        {
                            total += currentSub.gainItemRatio.GetRandom();
                        }

                        int quantity = (int)Math.Floor(item.quantity * 0.01f * total);

                        ItemDBEntity gainItem = new ItemDBEntity(item.itemId, quantity, 0);
                        GainItemGOP gainGOP = new GainItemGOP(gainItem);
                        gainGOP.execute(playerData);

                        gainItems.Add(gainItem);
                    }
                    int maxCount = playerData.playerDBEntity.VIPLevelData.vipExcelData.guardianChestMaxCount;
                    // If the chest was full, the refresh had pinned previousChargeTime to its own
                    // run, so it is moved to the claim time and the next charge needs a full
                    // interval from now. If the chest was not full, the interval already running
                    // keeps its start.
                    if (dbData.currentCount == maxCount)
                    {
                        dbData.previousChargeTime = playerData.synchronizedNowTime;
                    }

                    dbData.currentCount = 0;
                }
            }
            return result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotExcute;
        }

    }
}
