/*
 * Settles a finished campaign stage for the player. Coop guests are handled first: a win counts a
 * join mission, and if the stage does not charge coop joiners energy they stop there with success.
 * Everyone else goes through CheckCampaignStageGOP, the hero and entry checks, and the stage's
 * replay rule. On a win, victory items and energy are spent, quota and stars are updated, and
 * bonus items, missions, guild missions and experience are granted. Unless an earlier test fails,
 * the returned code is the check operation's result, so callers can still tell whether this was
 * the current stage.
 */
using System;
namespace Dorvimex.Game.Entity
{
    public class VictoryCampaignStageGOP:GameOPBase
    {
        public string id;
        public int star;
        public bool isWin;
        public bool isCoop;
        /// <summary>
        /// Only matters when isCoop is set. A coop player who is not host takes the guest path at
        /// the start of execute, and a host gets the extra host mission on a win.
        /// </summary>
        private bool isHostClient;
        public HeroTeamDBEntity heroTeam;
        public CampaignQuotaDBEntity quotaData;
        public StarDBEntity starData;
        
        
        public VictoryCampaignStageGOP(string stageId,int star,HeroTeamDBEntity heroTeam,bool isWin,bool isCoop,bool isHostClient):base()
        {
            this.id = stageId;
            this.star = star;
            this.heroTeam = heroTeam;
            this.isWin = isWin;
            this.isCoop = isCoop;
            this.isHostClient = isHostClient;
        }

        /// <summary>
        /// Builds the same state from a fight record, taking the stage id, star count, team and win
        /// flag from it.
        /// </summary>
        public VictoryCampaignStageGOP(IngameData.NormalFightData fightData, bool isCoop, bool isHostClient):base()
        {
            this.id = fightData.stageData.ID;
            this.star = fightData.star;
            this.heroTeam = fightData.playerHeroTeam;
            this.isWin = fightData.isWin;
            this.isCoop = isCoop;
            this.isHostClient = isHostClient;
        }

        

        public override string levelConstriantName
        {
            get
            {
                return Utilities.SubSystemType.CampaignNormal.ToString();
            }
        }
        public override Utilities.GameOPResultCode execute(PlayerData playerData)
        {
            // Every later step reads this stage config, including its chapter, waves, costs and
            // rewards.
            CampaignStageExcelEntity stageData = CampaignStageExcelManager.Instance.GetDataByID(id);
            if(isCoop && !isHostClient)
            {
                if (isWin)
                {
                    playerData.missionController.addMissionCount(Utilities.MissionRequireType.JoinCoopRoomCount, 1);
                }
                // A guest in a stage that charges joiners continues through the same checks, costs
                // and rewards as a solo player.
                if (!stageData.isCoopJoinNeedEnergy)
                {
                    result = Utilities.GameOPResultCode.Success;
                    return result;
                }
            }
            // The check runs before the hero test but is consulted only after it. Its result
            // decides the current-stage test and the final return code.
            CheckCampaignStageGOP isCurrentFightStageOP = new CheckCampaignStageGOP(id,false,isCoop,isHostClient);
            isCurrentFightStageOP.execute(playerData);
            CampaignChapterExcelEntity etpData = stageData.getChapterExcelEntity;
            
            if(heroTeam == null || heroTeam.heroCount() == 0)
            {
                result = Utilities.GameOPResultCode.NoHeroSelected;
                return result;
            }

            // Any negative code from the check aborts with that same code.
            if (isCurrentFightStageOP.result < 0)
            {
                return result = isCurrentFightStageOP.result;
            }
            if(!stageData.isAllowToEnter(heroTeam))
            {
                result = Utilities.GameOPResultCode.SomeHeroCannotEnterThisStage;
                return result;
            }
            //取得次數
            quotaData = playerData.campaignQuotaContainer.getData(stageData,playerData);
            // Quota and star records for this stage are fetched together and stay on the instance.
            // The quota is read only under the ByChapter and ByStage rules.
            starData = playerData.starContainer.getData(stageData,playerData);
            
            //檢查此次戰鬥是否是在進入當下檢查的關卡
            //不能重打的話則檢查是否為當前關卡
            if(stageData.campaignReplayAbleType == Utilities.CampaignReplayAbleType.CannotReplay)
            {
                // A non-replayable stage must be the one the check found current; any other
                // success code is refused.
                if(isCurrentFightStageOP.result != Utilities.GameOPResultCode.SuccessAndIsCurrentStage)
                {
                    result = Utilities.GameOPResultCode.NotMatchEnteringCampaignStage;
                    return result;
                }
            }
            //有檢查次數時檢查次數
            else if(stageData.campaignReplayAbleType == Utilities.CampaignReplayAbleType.ByChapter 
                || stageData.campaignReplayAbleType == Utilities.CampaignReplayAbleType.ByStage)
            {
                // Example: with one play left, quota 1 passes and a win lowers it to 0, so the
                // next attempt is refused.
                if(quotaData.quota <= 0)
                {
                    result = Utilities.GameOPResultCode.ThisStageHasNoQuotaToPlayable;
                    return result;
                }
                
            }
            //成功時進行
            if (isWin)
            {
                //檢查體力數量正常
                if(playerData.playerDBEntity.currentEnergy < stageData.victoryEnergy)
                {
                    // Energy is only compared here. It is deducted further down, after the victory
                    // items are removed.
                    result = Utilities.GameOPResultCode.EnergyIsNotEnough;
                    return result;
                }
                //先扣除通關道具
                DeleteMultiItemGOP deleteItemOP = new DeleteMultiItemGOP(stageData.victoryItem);
                deleteItemOP.execute(playerData);
                // Energy, quota and every reward below depend on the item removal reporting a
                // general success.
                if (Utilities.GOPResultCodeExtension.IsGeneralSuccsess(deleteItemOP.result))
                {
                    LoseEnergyGOP loseEnergyGOP = new LoseEnergyGOP(stageData.victoryEnergy);
                    loseEnergyGOP.execute(playerData);
                    if(stageData.campaignReplayAbleType == Utilities.CampaignReplayAbleType.ByChapter
                        || stageData.campaignReplayAbleType == Utilities.CampaignReplayAbleType.ByStage)
                    {
                        // GuildDungeon chapters keep their quota even under a counted replay rule.
                        if (etpData.episodeId != "GuildDungeon")
                        {
                            quotaData.quota -= 1;
                        }
                    }


                    
                    //星星計算
                    int starShouldOver = starData.star;
                    // Stored stars only rise and are capped at the configured maximum. Example:
                    // stored 1, earned 3, cap 3 stores 3.
                    starData.star = Math.Min(Math.Max(starData.star, star), Utilities.GameDefinitions.Instance.MAXIMUM_STAR_OF_CAMPAIGN_STAGE);
                    //contianer中沒有StarONade的話則直接創新的entity然後加進去，如果有則直接把數量加上去
                    if (!playerData.itemDictionary.ContainsKey(Utilities.GameDefinitions.Instance.ITEM_STAR_ID))
                    {
                        // When the player holds no star item yet, an item is granted for the
                        // earned stars minus the previously stored stars. With stored 1 and earned
                        // 3, that is 2.
                        ItemDBEntity starItemData = new ItemDBEntity(Utilities.GameDefinitions.Instance.ITEM_STAR_ID, star - starShouldOver);
                        GainItemGOP starGainItemGOP = new GainItemGOP(starItemData);
                        starGainItemGOP.execute(playerData);
                    }
                    else
                    {
                        // Only an improvement is added. Earned 2 over stored 3 adds nothing;
                        // earned 3 over stored 1 adds 2.
                        if (star > starShouldOver)
                        {
                            playerData.itemDictionary[Utilities.GameDefinitions.Instance.ITEM_STAR_ID].quantity += (star - starShouldOver);
                        }
                    }
                    //集齊三星後會可以領取關卡額外獎勵
                    if(starShouldOver < 3 && star == 3 && stageData.clearBonusItems != null && stageData.clearBonusItems.Count > 0)
                    {
                        // Bonus items are granted only on a clear that reaches three stars when
                        // fewer were stored before, so repeating a three-star clear grants nothing
                        // more.
                        for(int i = 0;i<stageData.clearBonusItems.Count;i++)
                        {
                            GainItemGOP gainItemGOP = new GainItemGOP(stageData.clearBonusItems[i]);
                            gainItemGOP.execute(playerData);
                        }
                    }
                    //完成XX次指定關卡的進度
                    playerData.missionController.finishStage(stageData,1);
                    // Boss and minion totals come from the stage's configured waves by summing
                    // each monster entry's count, not from what the battle reported. Example: a
                    // wave with one boss and five minions adds 1 and 5.
                    int killBossCount = 0;
                    int killMinionCount = 0;
                    foreach(StageWaveExcelEntity waveData in stageData.stageWaveList)
                    {
                        foreach (StageWaveEntry waveEntry in waveData.stageWaveData)
                        {
                            if (waveEntry.eventType == StageWaveEventType.Monster)
                            {
                                MonsterExcelEntity tempMonsterData = MonsterExcelManager.Instance.GetDataByID(waveEntry.id);
                                if (tempMonsterData.isBoss)
                                {
                                    killBossCount += waveEntry.count;
                                }
                                else
                                {
                                    killMinionCount += waveEntry.count;
                                }
                            }
                        }
                        
                    }
                    //估計各類任務
                    playerData.missionController.addMissionCount(Utilities.MissionRequireType.KillBossMonsterCount,killBossCount);
                    playerData.missionController.addMissionCount(Utilities.MissionRequireType.KillMinionMonsterCount,killMinionCount);
                    if(isCoop && isHostClient)
                    {
                        playerData.missionController.addMissionCount(Utilities.MissionRequireType.HostCoopRoomCount, 1);
                    }
                    //每日一般副本與菁英副本的每日任務完成情況
                    if (etpData.episodeId == "Normal")
                    {
                        playerData.missionController.addMissionCount(Utilities.MissionRequireType.NormalClearCount, 1);
                    }
                    else if (etpData.episodeId == "Elite")
                    {
                        playerData.missionController.addMissionCount(Utilities.MissionRequireType.EliteClearCount, 1);
                    }
                    //如果有工會而且是正式工會
                    if(playerData.guildContainer != null 
                        && playerData.guildContainer.guildMissionController != null
                        && playerData.guildContainer.selfData.guildPosition > Utilities.GuildPositionType.AwaitForJoin)
                    {
                        // Guild missions count these kills only when the guild container and its
                        // mission controller exist and the player's position ranks above
                        // AwaitForJoin.
                        playerData.guildContainer.guildMissionController.addMissionCount(Utilities.GuildMissionRequireType.MemberKillBossMonsterCount, killBossCount);
                        playerData.guildContainer.guildMissionController.addMissionCount(Utilities.GuildMissionRequireType.MemberKillMinionMonsterCount, killMinionCount);
                    }
                    //獲得玩家經驗
                    PlayerGainExpGOP tm = new PlayerGainExpGOP(stageData.playerExp);
                    tm.execute(playerData);
                    //獲得英雄經驗
                    foreach(HeroDBEntity heroData in heroTeam.getHeroList(playerData, true))
                    {
                        // Each hero returned by the team's getHeroList, called with true, gains
                        // the stage's heroExp.
                        HeroGainExpGOP heroExp = new HeroGainExpGOP(heroData.heroId, stageData.heroExp);
                        heroExp.execute(playerData);
                    }
                }
                else
                {
                    // A failed item removal skips energy and every reward and returns the
                    // removal's code.
                    return result = deleteItemOP.result;
                }
            }
            // A loss also ends here, after all checks, with the check's code and without spending
            // items or energy.
            return result = isCurrentFightStageOP.result;
        }
        public override Utilities.GameOPResultCode rollback(PlayerData playerData)
        {
            // Only clears result; spent items, energy, quota, stars and granted rewards are kept.
            return result = Utilities.GameOPResultCode.NotExcute;
        }
    }
}
