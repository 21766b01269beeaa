/*
 * Validates and performs entry into a campaign stage with a hero team, charging energy and items.
 * execute first runs checkTeam, which reuses CheckCampaignStageGOP and validates team size and
 * composition. It then runs checkChapterAndStage, which reruns the stage check and tests replay
 * quota, energy and item stock. Nothing is deducted until both checks succeed; then the entering
 * energy and items are taken, plus one quota in guild-dungeon chapters. The checks fill
 * targetStage and quotaData, which execute reads, so they must run first.
 */
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 進入關卡
    /// </summary>
    public class EnterCampaignStageGOP : GameOPBase
    {
        public string id;
        public HeroTeamDBEntity heroTeam = null;
        public bool pretentDone;
        public bool ignoreEnergy;
        public bool isCoop;
        public bool isHostClient;

        public Dorvimex.Game.Entity.CampaignStageExcelEntity targetStage = null;
        public CampaignQuotaDBEntity quotaData;

        public EnterCampaignStageGOP(string _id, HeroTeamDBEntity heroTeam, bool pretentDone = false, bool ignoreEnergy = false, bool isCoop = false, bool isHostClient = false) : base()
        {
            this.id = _id;
            this.heroTeam = heroTeam;
            this.pretentDone = pretentDone;
            this.ignoreEnergy = ignoreEnergy;
            this.isCoop = isCoop;
            this.isHostClient = isHostClient;
        }

        public EnterCampaignStageGOP(Game.IngameData.NormalFightData fightData, bool pretentDone = false, bool ignoreEnergy = false) : base()
        {
            this.id = fightData.id;
            this.heroTeam = fightData.playerHeroTeam;
            this.pretentDone = pretentDone;
            this.ignoreEnergy = ignoreEnergy;
            this.isCoop = false;
            this.isHostClient = false;

            // Coop flags come from the runtime type. Only an exact CoopFightData turns on coop and
            // copies its host flag, because GetType is compared for equality; a subclass of it
            // would stay non-coop.
            if (fightData.GetType() == typeof(Game.IngameData.CoopFightData))
            {
                Game.IngameData.CoopFightData coopData = (Game.IngameData.CoopFightData)fightData;
                this.isCoop = true;
                this.isHostClient = coopData.isHostClient;
            }
        }


        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.CampaignNormal.ToString();
            }
        }

        /// <summary>
        /// 檢查關卡、隊伍英雄數量、英雄是否可進入此關卡
        /// </summary>
        public GameOPResultCode checkTeam(PlayerData playerData)
        {
            // targetStage is assigned here so that execute can read it after this method returns.
            targetStage = CampaignStageExcelManager.Instance.GetDataByID(id);
            CheckCampaignStageGOP stageGOP = new CheckCampaignStageGOP(id, pretentDone, isCoop, isHostClient);
            stageGOP.execute(playerData);

            if (stageGOP.result < default(GameOPResultCode))
                return stageGOP.result;

            CampaignChapterExcelEntity chapterExcel = targetStage.getChapterExcelEntity;

            // A missing or empty team is rejected before any size rule is applied.
            if (heroTeam == null || heroTeam.heroCount() == 0)
                return GameOPResultCode.NoHeroSelected;

            // Coop teams skip the team size rules entirely.
            if (isCoop)
            {
            }
            else if (heroTeam.mercenaryData == null)
            {
                // Without a mercenary the team must have exactly HEROES_PER_TEAM heroes; with one
                // it must have exactly HEROES_WITHFRIEND_PER_TEAM, so bringing a friend changes
                // the required count.
                if (heroTeam.heroCount() != GameDefinitions.Instance.HEROES_PER_TEAM)
                    return GameOPResultCode.HeroPerTeamNotMatched;
            }
            else
            {
                if (heroTeam.heroCount() != GameDefinitions.Instance.HEROES_WITHFRIEND_PER_TEAM)
                    return GameOPResultCode.HeroPerTeamNotMatched;
            }

            if (!targetStage.isAllowToEnter(heroTeam))
                return GameOPResultCode.SomeHeroCannotEnterThisStage;

            return GameOPResultCode.Success;
        }

        /// <summary>
        /// 檢查章節關卡是否可做戰鬥
        /// </summary>
        public GameOPResultCode checkChapterAndStage(PlayerData playerData)
        {
            targetStage = CampaignStageExcelManager.Instance.GetDataByID(id);
            CheckCampaignStageGOP stageGOP = new CheckCampaignStageGOP(id, pretentDone, isCoop, isHostClient);
            stageGOP.execute(playerData);
            if (stageGOP.result < default(GameOPResultCode))
                return stageGOP.result;

            // quotaData is kept in a field so execute can decrement it for guild dungeons.
            quotaData = playerData.campaignQuotaContainer.getData(targetStage, playerData);


            if (targetStage.campaignReplayAbleType == CampaignReplayAbleType.CannotReplay)
            {
                // A non-replayable stage is accepted only when the stage check reported it as the
                // player's newest stage.
                if (stageGOP.result != GameOPResultCode.SuccessAndIsCurrentStage)
                    return GameOPResultCode.ThisStageIsNotReplayAble;
            }
            else if (targetStage.campaignReplayAbleType == CampaignReplayAbleType.ByChapter ||
                     targetStage.campaignReplayAbleType == CampaignReplayAbleType.ByStage)
            {
                if (isCoop && !isHostClient && !targetStage.isCoopJoinNeedEnergy)
                {

                }
                else
                {
                    int currQuota = quotaData.quota;
                    // pretentDone counts one play as already used: with quota 1, currQuota becomes
                    // 0 and the stage is refused.
                    if (pretentDone) currQuota -= 1;
                    if (currQuota <= 0)
                        return GameOPResultCode.ThisStageHasNoQuotaToPlayable;
                }
            }

            if (!ignoreEnergy)
            {
                // Affordability is judged on the stage's total energy and total items. They are
                // checked here but not deducted.
                if (playerData.playerDBEntity.currentEnergy < targetStage.totalEnergy)
                    return GameOPResultCode.EnergyIsNotEnough;

                // checkDeletable is used only as a test here; the actual deletion happens in
                // execute.
                DeleteMultiItemGOP items = new DeleteMultiItemGOP(targetStage.totalItem);
                GameOPResultCode result = items.checkDeletable(playerData);

                if (!result.IsGeneralSuccsess())
                    return GameOPResultCode.ItemIsNotEnoughToEnterStage;
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            GameOPResultCode GOP_1_Result = checkTeam(playerData);
            if (!GOP_1_Result.IsGeneralSuccsess())
                return result = GOP_1_Result;

            // 如果是加入的玩家就不用重複檢查
            if (isCoop && !isHostClient && !targetStage.isCoopJoinNeedEnergy)
                return result = GameOPResultCode.Success;

            GameOPResultCode GOP_2_Result = checkChapterAndStage(playerData);

            // This point is reached only after checkTeam succeeded, so the outcome depends on
            // checkChapterAndStage.
            if (GOP_1_Result.IsGeneralSuccsess() && GOP_2_Result.IsGeneralSuccsess())
            {
                CampaignChapterExcelEntity chapterExcel = targetStage.getChapterExcelEntity;
                // Only guild-dungeon chapters spend quota on entry.
                if(chapterExcel.episodeId == "GuildDungeon")
                {
                    quotaData.quota -= 1;
                }

                // Charges enteringEnergy and enteringItem, which are the entry share of the totals
                // checked earlier. The results of these sub-operations are not inspected.
                LoseEnergyGOP energyGOP = new LoseEnergyGOP(targetStage.enteringEnergy);
                energyGOP.execute(playerData);

                DeleteMultiItemGOP items = new DeleteMultiItemGOP(targetStage.enteringItem);
                items.execute(playerData);

                return result = GameOPResultCode.Success;
            }
            else if (!GOP_2_Result.IsGeneralSuccsess())
                return result = GOP_2_Result;
            else if (!GOP_1_Result.IsGeneralSuccsess())
                return result = GOP_1_Result;
            else
                //Unexcepted
                return GameOPResultCode.SystemError;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            // Resets result only; energy and items already taken are not returned here.
            return result = default(GameOPResultCode);
        }
    }
}
