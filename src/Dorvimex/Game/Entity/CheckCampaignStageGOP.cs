/*
 * Decides whether a player may enter a campaign stage and returns a result code without changing
 * player state. execute looks up the stage by id, then checks the subsystem unlock, stage
 * existence, required level, the parent chapter through CheckCampaignChapterGOP, and the player's
 * progress. It stores the stage, chapter and quota record in public fields for callers to read
 * afterwards. Raid-boss chapters are accepted only inside an active activity window. Otherwise the
 * newest stage yields SuccessAndIsCurrentStage, which lets callers tell a first clear from a
 * replay.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 檢查是否可進入關卡
    /// </summary>
    public class CheckCampaignStageGOP : GameOPBase
    {
        public string id;
        public bool pretentDone;
        public bool isCoop;
        public bool isHostClient;

        public CampaignChapterExcelEntity chapter;
        public CampaignStageExcelEntity stage;
        public CampaignQuotaDBEntity quotaData;

        public CheckCampaignStageGOP(string _id, bool pretentDone = false, bool isCoop = false, bool isHostClient = false)
         : base()
        {
            id = _id;
            this.pretentDone = pretentDone;
            this.isCoop = isCoop;
            this.isHostClient = isHostClient;
        }

        /// <summary>
        /// 是否需要特別檢查玩家是否可做此動作 
        /// </summary>
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.CampaignNormal.ToString();
            }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            // The subsystem gate runs before any lookup, so a locked player gets
            // PlayerLevelIsNotEnough even for an unknown id.
            if (!playerData.isSubSystemAvalible(levelConstriantName))
                return result = GameOPResultCode.PlayerLevelIsNotEnough;

            stage = CampaignStageExcelManager.Instance.GetDataByID(id);
            if (stage == null)
                return result = GameOPResultCode.CampaignNotFound;

            // A coop guest on a stage whose joiners need no energy passes here and skips the
            // level, chapter, progress and quota checks; chapter and quotaData stay unset in that
            // case.
            if (isCoop && !isHostClient && !stage.isCoopJoinNeedEnergy)
                return result = GameOPResultCode.Success;

            chapter = stage.getChapterExcelEntity;

            if (chapter == null || stage == null)
                return result = GameOPResultCode.CampaignNotFound;

            if (stage.requireLevel > playerData.playerDBEntity.levelData.level)
                return result = GameOPResultCode.CampaignLevelIsNotEnough;


            CheckCampaignChapterGOP chpGOP = new CheckCampaignChapterGOP(chapter.ID);
            chpGOP.execute(playerData);
            // A chapter failure is passed on as the chapter operation's own code, not as a stage
            // code.
            if (chpGOP.result <= default(GameOPResultCode))
                return result = chpGOP.result;

            //檢查關卡是否完成，是否為關卡達標。
            StageProgressState currProgressState = playerData.checkStageProgress(stage);
            // OverProgress means the stage lies beyond the player's current progress.
            if (currProgressState == StageProgressState.OverProgress)
                return result = GameOPResultCode.NotReachThisCampaignStage;

            // The quota is fetched before the raid-boss branch, so callers see quotaData on every
            // path that gets this far.
            quotaData = playerData.campaignQuotaContainer.getData(stage, playerData);

            //檢查那些時間限定的章節
            if (chapter.episodeId == "RaidBoss")
            {
                List<RaidBossActivityExcelEntity> dataList = DataWithIDManager<RaidBossActivityExcelEntity, string>.Instance.GetList;

                // Several activity rows may share this stage id. The first one whose window
                // contains the synchronized time returns Success, and the stage is refused only if
                // none does.
                foreach (RaidBossActivityExcelEntity data in dataList)
                {
                    if (data.stageId == stage.ID)
                    {
                        //現在給的東西大於等於開始，現在給的東西小於等於結束，
                        if (data.isActivityInTime(playerData.synchronizedNowTime))
                            return result = GameOPResultCode.Success;
                    }
                }

                return result = GameOPResultCode.RaidBossActivityIsNotInTime;
            }

            // The newest stage reports itself as the current one (a stage that cannot be replayed
            // is entered and won only then); a cleared stage may be replayed or swept.
            if (currProgressState == StageProgressState.Newest)
                return result = GameOPResultCode.SuccessAndIsCurrentStage;

            return result = GameOPResultCode.Success;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            // Resets result to the default; execute changes no player state, so nothing is
            // restored.
            return result = default(GameOPResultCode);
        }
    }
}
