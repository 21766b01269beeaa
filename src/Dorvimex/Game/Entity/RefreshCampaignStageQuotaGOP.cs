/*
 * Buys back the play quota of a stage whose quota is counted per stage, paying in diamonds.
 * execute first confirms the stage is enterable with CheckCampaignStageGOP. It then requires a
 * ByStage stage, a targetCount equal to the next refresh number, a used-up quota and enough VIP
 * allowance. The price is picked from REFRESH_CAMPAIGN_PRICE by the number of refreshes already
 * made. Only after the diamonds are taken is the refresh count raised and the quota reset to the
 * stage maximum.
 */
using System.Linq;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 刷新關卡精銳副本次數
    /// </summary>
    public class RefreshCampaignStageQuotaGOP : GameOPBase
    {
        public string id;
        public int targetCount;
        public CampaignQuotaDBEntity quotaData;
        public int paidDiamond;

        public RefreshCampaignStageQuotaGOP(string _id, int targetCount) : base()
        {
            id = _id;
            this.targetCount = targetCount;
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
            CheckCampaignStageGOP stageGOP = new CheckCampaignStageGOP(id, false, false, false);
            stageGOP.execute(playerData);
            if (stageGOP.result < default(GameOPResultCode))
                return result = stageGOP.result;

            CampaignStageExcelEntity stageExcel = CampaignStageExcelManager.Instance.GetDataByID(id);
            CampaignChapterExcelEntity chapterExcel = stageExcel.getChapterExcelEntity;

            quotaData = playerData.campaignQuotaContainer.getData(stageExcel, playerData);

            if (stageExcel.campaignReplayAbleType != CampaignReplayAbleType.ByStage)
                return result = GameOPResultCode.ThisCampaignCannotBeRefreshed;

            // targetCount must be exactly the next refresh: with refreshCount 0 only targetCount 1
            // passes, so a stale or repeated request is refused.
            if (quotaData.refreshCount + 1 != targetCount)
                return result = GameOPResultCode.CampaignIsNotMatchRefreshCount;

            if (quotaData.quota > 0)
                return result = GameOPResultCode.CampaignStillHaveQuotaToPlay;

            // The VIP level's refreshEliteStageCount caps the number of refreshes.
            if (targetCount > playerData.playerDBEntity.VIPLevelData.vipExcelData.refreshEliteStageCount)
                return result = GameOPResultCode.ThisCampaignReachMaxmimumRefreshTime;

            int requirePrice = 0;

            // The price is indexed by refreshes already made. Once they run past the table, the
            // last price repeats; with a three-entry table, refreshCount 3 and beyond all pay the
            // third price.
            if (quotaData.refreshCount < GameDefinitions.Instance.REFRESH_CAMPAIGN_PRICE.Count)
            {
                requirePrice = GameDefinitions.Instance.REFRESH_CAMPAIGN_PRICE[quotaData.refreshCount];
            }
            else
            {              
                requirePrice = GameDefinitions.Instance.REFRESH_CAMPAIGN_PRICE.Last();
            }

            DeleteItemGOP dig = new DeleteItemGOP(GameDefinitions.Instance.ITEM_DIAMOND_ID, requirePrice);

            dig.execute(playerData);
            // A failed diamond deletion returns its own code and leaves the quota unchanged.
            if (dig.result <= default(GameOPResultCode))
                return result = dig.result;
         

            // paidDiamond records the charge so callers can read it after success.
            paidDiamond = requirePrice;

            quotaData.refreshCount += 1;
            // The quota is reset to the full maximum rather than added to.
            quotaData.quota = stageExcel.maximumQuota;



            return result = GameOPResultCode.Success;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = default(GameOPResultCode);
        }
    }
}
