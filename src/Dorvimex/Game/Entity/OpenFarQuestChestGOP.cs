/*
 * Opens the far-quest reward chest for one progress step and grants its items. A chest opens only
 * when its index equals the player's chest progress and is lower than the quest progress, so
 * chests open one at a time, each after its stage is won. Before granting, a base ratio of 100 is
 * raised by every working IncreaseRatio operation of the far-quest coin type. That ratio is
 * applied to far-quest point items only, and each item is then passed to GainItemGOP.
 */
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    public class OpenFarQuestChestGOP:GameOPBase
    {
        public int farQuestChestProgress;
        public List<ItemDBEntity> itemList = new List<ItemDBEntity>();

        public OpenFarQuestChestGOP(int farQuestChestProgress) : base()
        {
            this.farQuestChestProgress = farQuestChestProgress;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.CampaignNormal.ToString();
            }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                return result = GameOPResultCode.PlayerLevelIsNotEnough;
            }
            if (!playerData.playerDBEntity.isFarQuestEnable)
            {
                return result = GameOPResultCode.FarQuestIsNotEnable;
            }
            // The three comparisons split the cases. An index above the stored chest progress is
            // an unopened earlier chest. An index at or beyond quest progress is an unwon stage.
            // An index below chest progress is an already opened chest.
            if (farQuestChestProgress > playerData.playerDBEntity.farQuestChestProgress)
            {
                return result = GameOPResultCode.FarQuestPreviousChestIsNotOpen;
            }
            if (farQuestChestProgress >= playerData.playerDBEntity.farQuestProgress)
            {
                return result = GameOPResultCode.FarQuestIsNotReach;
            }
            if (farQuestChestProgress < playerData.playerDBEntity.farQuestChestProgress)
            {
                return result = GameOPResultCode.ThisFarQuestChestIsAlreadyOpen;
            }
            if (!playerData.farQuestChestTable.ContainsKey(farQuestChestProgress))
            {
                return result = GameOPResultCode.ReachLastOfFarQuest;
            }
            // The chest index is advanced before any item is granted.
            playerData.playerDBEntity.farQuestChestProgress++;
            // itemList refers to the table's own list, not a copy, and stays readable on the
            // instance after execute.
            itemList = playerData.farQuestChestTable[farQuestChestProgress].chestItemList;
            // The ratio starts at 100, and working operations add their values to it. Example: two
            // working operations of 50 and 20 give 170, which is then passed to multiplyRatio for
            // point items.
            float ratio = 100;
            foreach (XOperationBase operation in XOperationBaseManager.Instance.GetList)
            {
                XOperationStatus statusOP = operation.getOperationStatus(playerData.synchronizedNowTime, playerData);
                if(operation.opeationType == XOpeartionType.IncreaseRatio
                    && operation.ratioExtend != null
                    && operation.ratioExtend.ratioType == ActivityFunctionType.Ratio_FarQuestCoin
                    && statusOP == XOperationStatus.Working)
                {
                    ratio += operation.ratioExtend.ratio;
                }
            }
            foreach(ItemDBEntity itemData in itemList)
            {
                if(itemData.excelData.id == Utilities.GameDefinitions.Instance.ITEM_FARQUEST_POINT_ID)
                {
                    itemData.multiplyRatio(ratio);
                }
                GainItemGOP gainItemGOP = new GainItemGOP(itemData);
                gainItemGOP.execute(playerData);
            }
            return result = GameOPResultCode.Success;
        }
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            // Only clears result; the advanced chest progress and the granted items are kept.
            return result = GameOPResultCode.NotExcute;
        }
    }
}
