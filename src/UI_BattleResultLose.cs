/*
 * Shows the battle-lost popup, records an analytics event for the lost fight and offers follow-up
 * actions: retry, analysis, hero enhancement, or return. A caller first passes the fight data and
 * game mode through one of the setData overloads. Each overload stores the data and decides how
 * the retry button looks, and OnShow later reads the stored mode to pick which analytics event to
 * send and which extra prompts to raise. The retry operation built during setData is kept in a
 * field so that a later retry click can check it again before the stage panels open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;

/// <summary>
/// Implements IBlackGroundOnClick so that a click on the dark backdrop behind the popup closes it
/// the same way the return button does.
/// </summary>
public class UI_BattleResultLose : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public VictoryCampaignStageResponse normalModeResponse;
    public FarQuestFightData m_farQuestFightData;
    public ArenaFightData m_arenaFightData;
    public RaidBossDBEntity raidBoss;
    public SummitPVPFightData m_summitFightData;
    
    /// <summary>
    /// Cached singleton reference that Instance fills lazily and OnDestroy clears.
    /// </summary>
    private static UI_BattleResultLose m_instance;
    /// <summary>
    /// Holds data for both normal and coop fights, because the coop overload of setData stores its
    /// data here as well.
    /// </summary>
    private NormalFightData m_normalFightData;
    private CoopFightData m_coopFightData;
    /// <summary>
    /// Chooses the branch in OnShow and onClickAnalysisButton, so it must be set through setData
    /// before the panel is shown.
    /// </summary>
    private BattleContorller.GameMode m_ingameMode;

    public GameObject retryButton;

    /// <summary>
    /// Built only for NormalFight by examineRetryButton, and reset to null at the start of each
    /// check so that data from an earlier fight is not reused.
    /// </summary>
    private EnterCampaignStageGOP enterStageGOP;

	public UI_BattleResultLose()
	{
	}

	/// <summary>
	/// Asks UI_MainUIManager for the panel on first access, or again after OnDestroy has cleared
	/// the cache.
	/// </summary>
	public static UI_BattleResultLose Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_BattleResultLose>();
            }
            return m_instance;
        }
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void setData(NormalFightData data, BattleContorller.GameMode mode)
    {
        m_ingameMode = mode;
        m_normalFightData = data;
        examineRetryButton(data, mode);
    }

    /// <summary>
    /// The same object goes into both fields; the assignment to m_normalFightData compiles only
    /// because CoopFightData is a NormalFightData, which lets OnShow handle coop fights through the
    /// normal branch.
    /// </summary>
    public void setData(CoopFightData data, BattleContorller.GameMode mode)
    {
        m_ingameMode = mode;
        m_normalFightData = data;
        m_coopFightData = data;
        examineRetryButton(data, mode);
    }

    public void setData(FarQuestFightData data, BattleContorller.GameMode mode)
    {
        m_ingameMode = mode;
        m_farQuestFightData = data;
        examineRetryButton(data, mode);
    }

    public void setData(ArenaFightData data, BattleContorller.GameMode mode)
    {
        m_ingameMode = mode;
        m_arenaFightData = data;
        examineRetryButton(data, mode);
    }

    public void setData(SummitPVPFightData data, BattleContorller.GameMode mode)
    {
        m_ingameMode = mode;
        m_summitFightData = data;
        examineRetryButton(data, mode);
    }

    /// <summary>
    /// Decides whether the lost stage can be retried and shows that only by switching the button's
    /// material between normal and greyscale.
    /// </summary>
    public virtual void examineRetryButton(FightDataBase fightData, BattleContorller.GameMode mode)
    {
        // Any mode other than NormalFight stays not retryable, and enterStageGOP stays null.
        bool retryable = false;
        enterStageGOP = null;
        if (mode == BattleContorller.GameMode.NormalFight)
        {
            try
            {
                NormalFightData normalData = (NormalFightData)fightData;
                enterStageGOP = new EnterCampaignStageGOP(normalData.id, normalData.playerHeroTeam, false, true, false, false);
                // Runs the operation's chapter and stage check against the current player data. A
                // general success marks the stage as retryable.
                var opResult = enterStageGOP.checkChapterAndStage(DataManager.Instance.GetPlayerData);
                retryable = opResult.IsGeneralSuccsess();

                //非一般關卡 都是禁止狀態
                if(normalData.raidBoss != null)
                    retryable = false;
            } 
            catch (Exception)
            {
                retryable = false;
            }
        }
        else
        {
            retryable = false;
        }

        // The button is activated in every case. Only its look changes, so onClickRetryButton has
        // to repeat the check itself.
        retryButton.SetActive(true);
        Image btnRetryImage = retryButton.GetComponent<Image>();
        if (retryable)
            UI_Utility.ChangeImageMaterial(btnRetryImage, MaterialName.GreyScaleMat_Normal);
        else
            UI_Utility.ChangeImageMaterial(btnRetryImage, MaterialName.GreyScaleMat_GreyScale);
    }
    
    /// <summary>
    /// Sends one analytics event for the stored mode, using the data saved by setData. A mode whose
    /// data field is null sends nothing.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();        

        if (m_ingameMode == BattleContorller.GameMode.NormalFight ||
            m_ingameMode == BattleContorller.GameMode.CoopFight)
        {
            if (m_normalFightData != null)
            {
                // Joins the hero ids with commas and no separator before the first one, so ids 101
                // and 205 give "101,205".
                string heroList = "";
                foreach (HeroExcelEntity heroExcel in m_normalFightData.playerHeroTeam.getHeroExcelList())
                {
                    if (heroList != "")
                    {
                        heroList += ",";
                    }
                    heroList += heroExcel.id;
                }

                Dictionary<DimensionName, string> analysisDimensionDictinoay = DataManager.Instance.GetDimensionDic();
                analysisDimensionDictinoay.Add(DimensionName.StageId, m_normalFightData.stageData.ID);
                analysisDimensionDictinoay.Add(DimensionName.DimensionHeroList, heroList);

                // An episode id not listed here adds no Path dimension, and the event is still
                // logged without it.
                switch (m_normalFightData.episodeId)
                {
                    case "Normal":
                        analysisDimensionDictinoay.Add(DimensionName.Path, PathName.ChallengeNormal.ToString());
                        break;
                    case "Elite":
                        analysisDimensionDictinoay.Add(DimensionName.Path, PathName.ChallengeElite.ToString());
                        break;
                    case "GoldOrExp":
                        analysisDimensionDictinoay.Add(DimensionName.Path, PathName.ChallengeGoldOrExp.ToString());
                        break;
                    case "GuildDungeon":
                        analysisDimensionDictinoay.Add(DimensionName.Path, PathName.ChallengeGuildDungeon.ToString());
                        break;
                    case "RaidBoss":
                        analysisDimensionDictinoay.Add(DimensionName.Path, PathName.ChallengeRaidBoss.ToString());
                        break;
                    case "Weekday":
                        analysisDimensionDictinoay.Add(DimensionName.Path, PathName.ChallengeWeekday.ToString());
                        break;
                    case "ExtraCampaign":
                        analysisDimensionDictinoay.Add(DimensionName.Path, PathName.ChallengeExtraCampaign.ToString());
                        break;
                }

                analysisDimensionDictinoay.Add(DimensionName.DimensionOperation, "VictoryCampaignStageOperation");
                analysisDimensionDictinoay.Add(DimensionName.GainOrDelete, "Delete");

                Dictionary<MetricName, string> analysisMetricDictionary = new Dictionary<MetricName, string>();
                // Records the stage's entry energy as a negative value, so an enteringEnergy of 6
                // is logged as "-6".
                analysisMetricDictionary.Add(MetricName.Ap, (-1 * m_normalFightData.stageData.enteringEnergy).ToString());

                GoogleAnalyticsV4.instance.LogEvent("BattleResultDelete", "Lose", m_normalFightData.stageData.ID, m_normalFightData.star, analysisDimensionDictinoay, analysisMetricDictionary);

                // A friendId of 0 means no friend hero took part, so no add-friend prompt is
                // shown.
                if (m_normalFightData.friendId != 0)
                {
                    List<int> existFriendIdList = new List<int>();
                    // Collects the player keys of current friends so the helper can be checked
                    // against them. The prompt appears only when the helper is not already a
                    // friend.
                    foreach (KeyValuePair<PlayerPartialData, HeroDBEntity> keyValuePair in DataManager.Instance.friendList)
                    {
                        existFriendIdList.Add(keyValuePair.Key.playerKey);
                    }
                    if (!existFriendIdList.Contains(m_normalFightData.friendId))
                    {
                        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,
                            onClickAddFriendConfirm,
                            onClickAddFriendCancel,
                            "AddFriend_AfterBattle");
                    }
                }
            }
        }
        else if (m_ingameMode == BattleContorller.GameMode.FarQuest)
        {
            if (m_farQuestFightData != null)
            {
                string heroList = "";
                foreach (HeroExcelEntity heroExcel in m_farQuestFightData.playerHeroTeam.getHeroExcelList())
                {
                    if (heroList != "")
                    {
                        heroList += ",";
                    }
                    heroList += heroExcel.id;
                }

                Dictionary<DimensionName, string> analysisDimensionDictinoay = DataManager.Instance.GetDimensionDic();
                analysisDimensionDictinoay.Add(DimensionName.DimensionHeroList, heroList);
                analysisDimensionDictinoay.Add(DimensionName.Path, PathName.FarQuest.ToString());
                analysisDimensionDictinoay.Add(DimensionName.DimensionOperation, "FinishFarQuestOperation");

                GoogleAnalyticsV4.instance.LogEvent("FarQuestBattleResult", "Lose", "FarQuest", m_farQuestFightData.farQuestProgress, analysisDimensionDictinoay, null);
                
            }
        }
        else if (m_ingameMode == BattleContorller.GameMode.PVP)
        {
            if (m_arenaFightData != null)
            {
                string heroList = "";
                foreach (HeroExcelEntity heroExcel in m_arenaFightData.playerHeroTeam.getHeroExcelList())
                {
                    if (heroList != "")
                    {
                        heroList += ",";
                    }
                    heroList += heroExcel.id;
                }

                Dictionary<DimensionName, string> analysisDimensionDictinoay = DataManager.Instance.GetDimensionDic();
                analysisDimensionDictinoay.Add(DimensionName.DimensionHeroList, heroList);
                analysisDimensionDictinoay.Add(DimensionName.Path, PathName.ChallengePVP.ToString());
                analysisDimensionDictinoay.Add(DimensionName.DimensionOperation, "ArenaFinishFightOperation");

                GoogleAnalyticsV4.instance.LogEvent("ArenaFinishFight", "Lose", "PVP", 0, analysisDimensionDictinoay, null);

                // The arena can reject the finished fight during a season update. In that case the
                // player record is replaced with the server's new data, and a confirm-only popup
                // is shown.
                if (DataManager.Instance.finishArenaResponse != null &&
                    DataManager.Instance.finishArenaResponse.result == GameOPResultCode.ArenaIsNotAvalibleForSeaonUpdate)
                {
                    DataManager.Instance.GetPlayerData.playerDBEntity = DataManager.Instance.finishArenaResponse.yourNewData;

                    UI_RealConfirmOnlyPopUp.Instance.Show(
                        PanelContentExcelManager.GetContentText("Arena_NotAvalibleFight_Title"),
                        PanelContentExcelManager.GetContentText("Arena_NotAvalibleFight_Content"),
                        PanelContentExcelManager.GetContentText("Arena_NotAvalibleFight_Confirm"),
                        () =>
                        {
                            // Confirming goes back to the previous UI configuration and then
                            // closes the confirm popup.
                            UI_MainUIManager.Instance.GoBackPreviousConfig();
                            UI_RealConfirmOnlyPopUp.Instance.Hide(true);
                        });
                }
            }
        }
        else if (m_ingameMode == BattleContorller.GameMode.SummitPVP)
        {
            if (m_summitFightData != null)
            {
                string heroList = "";
                foreach (HeroExcelEntity heroExcel in m_summitFightData.playerHeroTeam.getHeroExcelList())
                {
                    if (heroList != "")
                    {
                        heroList += ",";
                    }
                    heroList += heroExcel.id;
                }

                Dictionary<DimensionName, string> analysisDimensionDictinoay = DataManager.Instance.GetDimensionDic();
                analysisDimensionDictinoay.Add(DimensionName.DimensionHeroList, heroList);
                analysisDimensionDictinoay.Add(DimensionName.Path, PathName.ChallengeSummitPVP.ToString());
                analysisDimensionDictinoay.Add(DimensionName.DimensionOperation, "HyperArenaFinishFightOperation");

                // Summit fights are logged with a fixed value of 0 and no metrics.
                GoogleAnalyticsV4.instance.LogEvent("HyperArenaFinishFight", "Lose", "PVP2", 0, analysisDimensionDictinoay, null);
            }
        }
    }

    public void onClickAddFriendConfirm()
    {
        // Sends the friend request for the helper from the last normal or coop fight. The prompt
        // closes right away, without waiting for the reply.
        AddFriendClientRequest addFriendCR = new AddFriendClientRequest(null, m_normalFightData.friendId, clickAddFriendCallback);
        addFriendCR.doGopSendRequest();
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    public void onClickAddFriendCancel()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    public void clickAddFriendCallback(AddFriendResponse response)
    {
        // Shows the server's result code as a text alert for 1.5 seconds, whether the request
        // succeeded or failed.
        TextAlertSystem.Instance.Show(response.result, 1.5f);
    }

    public void onClickRetryButton()
    {
        // With no stored operation there is no stage to retry, so the click does nothing.
        if (enterStageGOP == null)
            return;
        if (enterStageGOP != null)
        {
            // Checks the stage again at click time, because the player's state may have changed
            // since the button was styled.
            var opResult = enterStageGOP.checkChapterAndStage(DataManager.Instance.GetPlayerData);
            if (opResult.IsGeneralSuccsess() == false)
            {
                TextAlertSystem.Instance.Show(opResult, 1.5f);
                return;
            }
        }
        
        // On success the popup hides and the stage information panel opens first, then the team
        // arrangement panel, both with the same stage and fight data so the team can be rearranged
        // before retrying.
        Hide(true);

        CampaignStageExcelEntity stageData = m_normalFightData.stageData;

        UI_MainUIManager.Instance.switchPanels(PanelName.StageInformation, true,
            null, null, stageData, m_normalFightData, null, null, -1, "Normal");

        UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true,
            null, null, stageData, m_normalFightData, null, null, -1, "Normal");  
    }



    public void onClickReturnToGameHall()
    {
        Hide(true);
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    public void BlackBackground_OnClick()
    {
        onClickReturnToGameHall();
    }

    /// <summary>
    /// Passes the stored data for the current mode to the analysis popup. In any other mode the
    /// popup is shown without new data being set.
    /// </summary>
    public void onClickAnalysisButton()
    {
        if (m_ingameMode == BattleContorller.GameMode.NormalFight ||
            m_ingameMode == BattleContorller.GameMode.CoopFight)
        {
            UI_AnalysisPopUp.Instance.setData(m_normalFightData, m_ingameMode);
        }
        else if (m_ingameMode == BattleContorller.GameMode.FarQuest)
        {
            UI_AnalysisPopUp.Instance.setData(m_farQuestFightData, m_ingameMode);
        }
        else if (m_ingameMode == BattleContorller.GameMode.PVP)
        {
            UI_AnalysisPopUp.Instance.setData(m_arenaFightData, m_ingameMode);
        }
        UI_AnalysisPopUp.Instance.Show();
    }

    /// <summary>
    /// Closes this popup and switches to the hero list so the player can strengthen heroes after
    /// the loss.
    /// </summary>
    public void onClickEnhanceHero()
    {
        Hide(true);
        UI_MainUIManager.Instance.switchPanels(PanelName.HeroList, false,
                                null, null, null, null, null, null, -1, "Normal");
    }
}
