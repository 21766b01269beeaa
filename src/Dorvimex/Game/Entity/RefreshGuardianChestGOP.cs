/*
 * Brings the stored charges of every guardian chest group up to date for a player. For each
 * configured group it uses the saved record or, when the player has none and the group has a
 * current sub tier, creates and stores one through DataFactoryBase. It then adds one charge for
 * each whole interval from getTimeSpanAffectByVIP that has passed since previousChargeTime, up to
 * the VIP cap guardianChestMaxCount. AquireGuardianChestGOP later spends these charges.
 */
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using System;

namespace Dorvimex.Game.Entity
{
    public class RefreshGuardianChestGOP : GameOPBase
    {
        public RefreshGuardianChestGOP()
        {

        }

        public override string levelConstriantName
        {
            get { return SubSystemType.GuardianChest.ToString(); }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.NotExcute)
            {
                if (!playerData.isSubSystemAvalible(levelConstriantName)) return result = GameOPResultCode.PlayerLevelIsNotEnough;

                foreach (GuardianChestGroupExcelEntity group in Core.Data.DataWithIDManager<GuardianChestGroupExcelEntity, int>.Instance.GetList)
                {
                    GuardianChestDBEntity dbData = null;
                    if (playerData.guardianChestTable.ContainsKey(group.groupId))
                    {
                        dbData = playerData.guardianChestTable[group.groupId];
                    }
                    else
                    {
                        GuardianChestSubExcelEntity current, next;
                        group.getCurrentAndNextSubExcel(playerData, out current, out next);
                        // A group with no current sub tier gets no record, so its charges are not
                        // tracked.
                        if (current != null)
                        {
                            dbData = DataFactoryBase.Instance.createGuardianChest(playerData, current.groupId);
                            playerData.guardianChestTable[dbData.chestGroupId] = dbData;
                        }
                    }

                    if (dbData != null)
                    {
                        DateTime now = playerData.synchronizedNowTime;
                        TimeSpan refreshCd = group.getTimeSpanAffectByVIP(playerData);

                        int maxCount = playerData.playerDBEntity.VIPLevelData.vipExcelData.guardianChestMaxCount;

                        int lastChargeCount = dbData.currentCount;
                        // Each step moves previousChargeTime forward by exactly one interval, so
                        // time already spent on an unfinished interval is kept. For example, with
                        // count 1, cap 3, a one-hour interval, previousChargeTime at 10:00 and now
                        // at 12:30, charges land at 11:00 and 12:00 and the count reaches 3.
                        for (int i = lastChargeCount; i < maxCount; i++)
                        {
                            DateTime future = dbData.previousChargeTime.Add(refreshCd);
                            if (future <= now)
                            {
                                dbData.currentCount = i + 1;
                                dbData.previousChargeTime = future;
                            }
                            else
                                break;
                        }

                        // While the chest is full, the charge time moves to now on every refresh,
                        // so time spent full never turns into extra charges.
                        if (dbData.currentCount == maxCount)
                        {
                            dbData.previousChargeTime = playerData.synchronizedNowTime;
                        }
                    }
                }
                return result = GameOPResultCode.Success;
            }
            return result = GameOPResultCode.Success;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotExcute;
        }

    }
}
