/*
 * Unlocks a decoration for the player by one of three routes. The decoration must be in the
 * player's table, match the requested type, still be NotUnlock and be configured to start Locked
 * or Hide. DiamondUnlock spends the configured diamond cost through DeleteItemGOP. TimeUnlock
 * succeeds once the configured delay since registration has passed. ItemUnlock unlocks at once.
 * Each successful route records the synchronized time and the route in dbData, which stays on the
 * instance for callers.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System;

namespace Dorvimex.Game.Entity
{
    public class UnlockDecorationGOP:GameOPBase
    {
        public int decorationId;
        public DecorationType decorationType;
        /// <summary>
        /// The only constructor overwrites this initializer, so the value passed in decides the
        /// route.
        /// </summary>
        public DecorationUnlockType decorationUnlockType = DecorationUnlockType.TimeUnlock;
        public DecorationDBEntity dbData;

        public UnlockDecorationGOP(DecorationType decorationType,int decorationId,DecorationUnlockType decorationUnlockType):base()
        {
            this.decorationType = decorationType;
            this.decorationId = decorationId;
            this.decorationUnlockType = decorationUnlockType;
        }
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                return result = GameOPResultCode.PlayerLevelIsNotEnough;
            }
            // The decoration table is built if needed before the lookup below reads it.
            playerData.tryToConstructDecorationTable();
            if (!playerData.decorationTable.ContainsKey(decorationId))
            {
                return result = GameOPResultCode.DecorationNotExist;
            }
            dbData = playerData.decorationTable[decorationId];
            if (dbData.excelData.decorationType != decorationType)
            {
                return result = GameOPResultCode.DecorationTypeNotMatch;
            }
            if (dbData.decorationUnlock != DecorationUnlockType.NotUnlock)
            {
                return result = GameOPResultCode.DecorationAlreadyUnlock;
            }

            // Only decorations whose configured starting status is Locked or Hide can be unlocked
            // by this operation.
            if (dbData.excelData.startingStatus != DecorationStartingType.Locked
                && dbData.excelData.startingStatus != DecorationStartingType.Hide)
            {
                return result = GameOPResultCode.DecorationCannotUnlock;
            }
            //直接解鎖
            if(decorationUnlockType == DecorationUnlockType.DiamondUnlock)
            {
                // The cost is the decoration's directlyUnlockDiamond value. The decoration changes
                // only when the deletion reports a general success. Either way the deletion's own
                // code is returned, so a failed payment comes back as its failure code.
                DeleteItemGOP diamondGop = new DeleteItemGOP(Utilities.GameDefinitions.Instance.ITEM_DIAMOND_ID, dbData.excelData.directlyUnlockDiamond);
                GameOPResultCode deleteResult = diamondGop.execute(playerData);
                if (deleteResult.IsGeneralSuccsess())
                {
                    dbData.unlockTime = playerData.synchronizedNowTime;
                    dbData.decorationUnlock = DecorationUnlockType.DiamondUnlock;
                }
                return result = deleteResult;
            }
            //通過時間解鎖
            else if(decorationUnlockType == DecorationUnlockType.TimeUnlock)
            {
                DateTime nowTime = playerData.synchronizedNowTime;
                // Example: registered at 08:00 with a timeAfterStart of 3 days, unlocking is
                // allowed from 08:00 three days later, that instant included.
                DateTime decorationUnlockTime = playerData.playerDBEntity.registerTime.Add(dbData.excelData.timeAfterStart);
                //可以開啟
                if (decorationUnlockTime <= nowTime)
                {
                    dbData.unlockTime = playerData.synchronizedNowTime;
                    dbData.decorationUnlock = DecorationUnlockType.TimeUnlock;
                    return result = GameOPResultCode.Success;
                }
                return result = GameOPResultCode.DecorationIsNotUnlockYet;
            }
            //直接解鎖
            else if(decorationUnlockType == DecorationUnlockType.ItemUnlock)
            {
                // No item is taken on this route; it only records the unlock.
                dbData.unlockTime = playerData.synchronizedNowTime;
                dbData.decorationUnlock = DecorationUnlockType.ItemUnlock;
                return result = GameOPResultCode.Success;
            }
            // Reached for any unlock type other than the three handled routes, including
            // NotUnlock.
            return result = GameOPResultCode.DecorationUnlockTypeError;
        }

    }
}
