/*
 * Decides whether a player may enter a campaign chapter and returns the first reason that blocks
 * entry. execute reads the chapter, its stages and its episode from the Excel managers. It then
 * checks, in order, the episode's unlock conditions, whether the chapter is open now, the first
 * stage's progress, the required level and, for chapters replayed per chapter, the remaining
 * quota. Unlike the other operations, it does not skip work when result is already set, so every
 * call evaluates everything again. On failure the result code, plus epidsodeReasonParam for unlock
 * failures, gives the cause. On success episodeExcel, and chapterQuota for ByChapter chapters, are
 * left for the caller.
 */
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
    public class CheckCampaignChapterGOP : GameOPBase
    {
        public string chapterId;
        /// <summary>
        /// Holds the detail for an unlock failure: the required level value, or the name of the
        /// stage that must be cleared first.
        /// </summary>
        public string epidsodeReasonParam = string.Empty;
        public CampaignQuotaDBEntity chapterQuota;
        public CampaignEpisodeExcelEntity episodeExcel;

        public CheckCampaignChapterGOP(string chapterId)
        {
            this.chapterId = chapterId;
        }

        public override string levelConstriantName
        {
            get { return SubSystemType.CampaignNormal.ToString(); }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
                return result = GameOPResultCode.PlayerLevelIsNotEnough;

            var chapter = CampaignChapterExcelManager.Instance.GetDataByID(chapterId);
            var stages = CampaignStageExcelManager.Instance.getStagesInOneChapter(chapterId);

            if (chapter == null || stages.Count == 0)
            {
                return result = GameOPResultCode.CampaignNotFound;
            }

            // The first stage of the chapter stands for the whole chapter in the progress and
            // quota checks below.
            var firstStage = System.Linq.Enumerable.First(stages).Value;

            episodeExcel = CampaignEpisodeExcelManager.Instance.GetDataByID(chapter.episodeId);
            if (episodeExcel == null)
                return result = GameOPResultCode.CampaignNotFound;

            //检验战备条件
            var unlock = UtilitiesFunctions.getCampaignValids(episodeExcel.unlock, playerData);
            // The first unmet condition ends the check. A Level failure reports item2[0] directly.
            // A Progress failure looks up the stage named by item2[0] and reports its name. Any
            // other condition yields ThisChapterIsNotOpen.
            foreach (DorvimexTuple<CampaignCondition, List<string>, bool> tuple in unlock)
            {
                if (!tuple.item3)
                {
                    if (tuple.item1 == CampaignCondition.Level)
                    {
                        this.epidsodeReasonParam = tuple.item2[0];
                        return result = GameOPResultCode.CampaignLevelIsNotEnough; //等级不满足
                    }
                    if (tuple.item1 == CampaignCondition.Progress)
                    {
                        CampaignStageExcelEntity entity = CampaignStageExcelManager.Instance.GetDataByID(tuple.item2[0]);
                        this.epidsodeReasonParam = entity.getName;
                        return result = GameOPResultCode.NotReachThisCampaignChapter;             //进度不满足，关卡没有打通
                    }
                    return result = GameOPResultCode.ThisChapterIsNotOpen;     //未知原因
                }
            }

            // Extra chapters do not use the chapter schedule. They are open only while at least
            // one ExtraCampaign operation that targets this chapter reports Working at the
            // player's synchronized time.
            if (chapter.episodeId == "ExtraCampaign")
            {
                bool isWorking = false;
                foreach (var operation in XOperationBaseManager.Instance.GetList)
                {
                    if (operation.opeationType == XOpeartionType.ExtraCampaign && operation.campaignExtend != null && operation.campaignExtend.targetChapter == chapterId)
                    {
                        XOperationStatus status = operation.getOperationStatus(playerData.synchronizedNowTime, playerData);
                        if (status == XOperationStatus.Working)
                        {
                            isWorking = true;
                        }
                    }
                }

                if (!isWorking)
                    return result = GameOPResultCode.ExtraStageIsClosed;
            }
            else
            {
                //检验战备开启时间
                DorvimexTuple<DateTime, string> lastEvent = chapter.avalibleTime.getPreviousEvent(playerData.synchronizedNowTime);
                // For other chapters the most recent scheduled event before now decides: unless
                // that event is "Open", the chapter counts as closed.
                if (lastEvent.item2 != "Open")
                {
                    return result = GameOPResultCode.ThisChapterIsNotOpen;
                }
            }

            //检测进度是否满足
            if (playerData.checkStageProgress(firstStage) == StageProgressState.OverProgress)
                return result = GameOPResultCode.NotReachThisCampaignStage;

            //检测等级是否满足
            if (chapter.requireLevel > playerData.playerDBEntity.levelData.level)
                return result = GameOPResultCode.CampaignLevelIsNotEnough;

            //章节格式的检查次数
            if (firstStage.campaignReplayAbleType == CampaignReplayAbleType.ByChapter)
            {
                // chapterQuota stays set after Success, so the caller can read the quota remaining
                // for this chapter.
                chapterQuota = playerData.campaignQuotaContainer.getData(firstStage, playerData);
                if (chapterQuota.quota == 0) return result = GameOPResultCode.ThisChapterHasNoQuotaToPlayable;
                return result = GameOPResultCode.Success;
            }
            else
            {
                return result = GameOPResultCode.Success;
            }
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotExcute;
        }

    }
}
