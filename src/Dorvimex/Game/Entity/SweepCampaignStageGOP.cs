/*
 * Clears a stage one or more times without fighting, paying with sweep tickets or diamonds.
 * execute first confirms the stage is enterable with CheckCampaignStageGOP. It then checks
 * sweepability, the requested count against the VIP limit, earned stars, replay quota, payment
 * stock, energy and stage items, all scaled by sweepCount. Nothing is deducted until every check
 * passes. Then energy, stage items, quota, mission progress, the ticket or diamond price and
 * player experience are applied in that order.
 */
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 掃蕩關卡
    /// </summary>
    public class SweepCampaignStageGOP : GameOPBase
    {
        public string id;
        public CampaignQuotaDBEntity quotaData;
        public StarDBEntity starData;
        public bool isUsingTicket = true;
        public int sweepCount = 1;

        public SweepCampaignStageGOP(string _id, bool isUsingTicket, int sweepCount = 1) : base()
        {
            this.id = _id;
            this.isUsingTicket = isUsingTicket;
            this.sweepCount = sweepCount;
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
            // The check runs with no coop flags, so the full stage check applies.
            CheckCampaignStageGOP stageGOP = new CheckCampaignStageGOP(id, false, false, false);
            stageGOP.execute(playerData);

            if (stageGOP.result < default(GameOPResultCode))
                return result = stageGOP.result;

            CampaignStageExcelEntity stageExcel = CampaignStageExcelManager.Instance.GetDataByID(id);
            CampaignChapterExcelEntity chapterExcel = stageExcel.getChapterExcelEntity;

            quotaData = playerData.campaignQuotaContainer.getData(stageExcel, playerData);
            starData = playerData.starContainer.getData(stageExcel, playerData);


            if (!stageExcel.isAllowToSweep)
                return result = GameOPResultCode.ThisStageCannotBeSweeped;

            // A zero or negative count is rejected before any cost is computed, since every cost
            // is multiplied by it.
            if (sweepCount <= 0)
                return result = GameOPResultCode.SystemError;

            // The VIP level's multipleSweepTimes caps sweepCount per call.
            if (sweepCount > playerData.playerDBEntity.VIPLevelData.vipExcelData.multipleSweepTimes)
                return result = GameOPResultCode.YouCannotSweepStageSoManyTimes;

            // Only stages cleared with at least ALLOW_STAR_OF_SWEEP_CAMPAIGN_STAGE stars can be
            // swept.
            if (starData.star < GameDefinitions.Instance.ALLOW_STAR_OF_SWEEP_CAMPAIGN_STAGE)
                return result = GameOPResultCode.StageNeedMoreStarsToSweep;

            // The replay rule here comes from the quota record's replayAbleType, not from the
            // stage entry.
            if (quotaData.replayAbleType == CampaignReplayAbleType.CannotReplay)
                return result = GameOPResultCode.ThisStageIsNotReplayAble;

            if (quotaData.replayAbleType == CampaignReplayAbleType.ByChapter ||
                quotaData.replayAbleType == CampaignReplayAbleType.ByStage)
            {
                // The quota must cover every sweep: with quota 2, a request for 3 sweeps is
                // refused outright rather than partly carried out.
                if (quotaData.quota < sweepCount)
                    return result = GameOPResultCode.ThisStageHasNoQuotaToPlayable;
            }

            // priceItem only records which payment item is used and how many; it is deducted after
            // all other checks pass.
            ItemDBEntity priceItem = new ItemDBEntity();

            if (isUsingTicket)
            {
                priceItem.itemId = GameDefinitions.Instance.ITEM_SWEEP_TICKET_ID;
                priceItem.quantity = sweepCount;

                int existingTicketCount = playerData.getItemQuantity(GameDefinitions.Instance.ITEM_SWEEP_TICKET_ID);
                if (priceItem.quantity > existingTicketCount)
                {
                    return result = GameOPResultCode.SweepTicketIsNotEnough;
                }
            }
            else
            {
                if (!playerData.playerDBEntity.VIPLevelData.vipExcelData.allowDiamondSweep)
                    return result = GameOPResultCode.YouCannotSweepStageWithDiamond;

                priceItem.itemId = GameDefinitions.Instance.ITEM_DIAMOND_ID;
                // Diamond cost scales linearly: a DIAMOND_SWEEP_PRICE of 5 and three sweeps cost
                // 15.
                priceItem.quantity = GameDefinitions.Instance.DIAMOND_SWEEP_PRICE * sweepCount;

                int existingDiamondCount = playerData.getItemQuantity(GameDefinitions.Instance.ITEM_DIAMOND_ID);
                if (priceItem.quantity > existingDiamondCount)
                {
                    return result = GameOPResultCode.NoSufficentDiamond;
                }
            }

            // Energy for all sweeps is checked at once; for example, totalEnergy 6 and sweepCount
            // 3 need 18.
            if (playerData.playerDBEntity.currentEnergy < stageExcel.totalEnergy * sweepCount)
                return result = GameOPResultCode.EnergyIsNotEnough;

            System.Collections.Generic.List<ItemDBEntity> buffer = new System.Collections.Generic.List<ItemDBEntity>();
            // Each stage item requirement is multiplied by sweepCount into a new list, leaving the
            // stage's own item list untouched.
            foreach (var item in stageExcel.totalItem)
            {
                buffer.Add(new ItemDBEntity(item.itemId, item.quantity * sweepCount, 0f));
            }

            DeleteMultiItemGOP items = new DeleteMultiItemGOP(buffer);
            GameOPResultCode checkResult = items.checkDeletable(playerData);
            if (!checkResult.IsGeneralSuccsess())
                return result = GameOPResultCode.NoSufficentItems;

            // Deductions begin here, and the results of these sub-operations are not checked.
            LoseEnergyGOP energyGOP = new LoseEnergyGOP(stageExcel.totalEnergy * sweepCount);
            energyGOP.execute(playerData);

            items.execute(playerData);

            if (quotaData.replayAbleType == CampaignReplayAbleType.ByChapter ||
                quotaData.replayAbleType == CampaignReplayAbleType.ByStage)
            {
                quotaData.quota -= sweepCount;
            }

            // Mission progress counts each sweep as a finished stage.
            playerData.missionController.finishStage(stageExcel, sweepCount);

            DeleteItemGOP diGOP = new DeleteItemGOP(priceItem.itemId, priceItem.quantity);
            diGOP.execute(playerData);

            PlayerGainExpGOP peGOP = new PlayerGainExpGOP(stageExcel.playerExp * sweepCount);
            peGOP.execute(playerData);


            return result = GameOPResultCode.Success;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            // Resets result only; nothing that was deducted is restored.
            return result = default(GameOPResultCode);
        }
    }
}
