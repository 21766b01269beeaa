/*
 * Grants the daily login bonus for one day of the current month. execute accepts the request only
 * when all of these hold: the year and month match the player's playerFunctionTime, a bonus entry
 * exists for that date, dayCount equals the player's dailyBonusCount, and today's normal bonus has
 * not been taken. It then grants the normal item and marks it taken. If the entry also has a VIP
 * item and the player's VIP level is high enough, it grants that item too.
 */
using Dorvimex.Game.Utilities;
using System;

namespace Dorvimex.Game.Entity
{
    public class GetDailyBonusGOP : GameOPBase
    {
        private int year, month,dayCount;

        /// <summary>
        /// Both gain fields are public so the caller can show what was granted. gainVIPItem keeps
        /// its empty default when no VIP reward was given.
        /// </summary>
        public ItemDBEntity gainNormalItem = new ItemDBEntity();
        public ItemDBEntity gainVIPItem = new ItemDBEntity();

        public GetDailyBonusGOP(int year, int month, int dayCount)
        {
            this.year = year;
            this.month = month;
            this.dayCount = dayCount;
        }

        public override string levelConstriantName
        {
            get { return SubSystemType.DailyBonusPage.ToString(); }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.NotExcute)
            {
                if (!playerData.isSubSystemAvalible(levelConstriantName)) return result = GameOPResultCode.PlayerLevelIsNotEnough;

                DateTime now = playerData.playerDBEntity.playerFunctionTime;
                if (now.Year != year || now.Month != month)
                    return result = GameOPResultCode.CannotGetDailyBonusOfThisMonth;

                DailyBonusExcelEntity entity = DailyBonusExcelManager.Instance.getDataByYMD(year, month, dayCount);
                if (entity == null) return result = GameOPResultCode.CannotGetDailyBonusOfThisMonth;
                // The request must name the day the player is currently on; any earlier or later
                // day is refused.
                if (dayCount != playerData.playerDBEntity.dailyBonusCount) return result = GameOPResultCode.CannotGetDailyBonusOfThisDayCount;
                if (playerData.playerDBEntity.isNormalDailyBonusGot) return result = GameOPResultCode.DailyBonusAlreadTaken;

                gainNormalItem = new ItemDBEntity(entity.normalItem.itemId, entity.normalItem.quantity, 0);
                GainItemGOP gain = new GainItemGOP(gainNormalItem);
                gain.execute(playerData);

                // The flag is set right after the normal grant, so a second call on the same day
                // stops at the DailyBonusAlreadTaken check.
                playerData.playerDBEntity.isNormalDailyBonusGot = true;

                // An itemId of 0 means the entry has no VIP reward, so the VIP level is not
                // checked in that case.
                if (entity.vipItem.itemId != 0 && playerData.playerDBEntity.VIPLevelData.level >= entity.requestVIPLevel)
                {
                    gainVIPItem = new ItemDBEntity(entity.vipItem.itemId, entity.vipItem.quantity, 0);
                    GainItemGOP gain2 = new GainItemGOP(gainVIPItem);
                    gain2.execute(playerData);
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
