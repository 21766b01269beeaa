/*
 * Routes the player to a game screen, either from a navigation type plus a string parameter or
 * from a mission record's requirement type. Most routes first ask the player data whether a
 * subsystem is unlocked; if not, they look up its level constraint and show a level-not-enough
 * alert instead of switching. Screens open either by building a UISceneConfig of widget configs or
 * by passing a PanelName, and in both cases through UI_MainUIManager.switchPanels.
 * getMissionProgressType chooses how a mission row's progress panel is drawn. navigateByMission
 * handles the row's go action, and for stage-clear missions it hands off to progressAction, which
 * checks the target stage before opening the campaign.
 */
using UnityEngine;
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;

/// <summary>
/// Stateless static helpers. Every call reads the shared singletons (DataManager, the Excel
/// managers, the UI panel instances), so those must already be set up when any method runs.
/// </summary>
public static class NavigationHelper
{
    /// <summary>
    /// Returns true when the call is treated as handled in-game. The result is false for None, for
    /// HyperLink, and for any route blocked by a subsystem level check. A navigation type that
    /// matches no branch does nothing and still returns true.
    /// </summary>
    public static bool navigate(NavigationType navigationType,
        string strParam)
    {
        // Starts as true and is set to false only on the paths named above, so swallowed
        // exceptions in the XOperation and PopUpLink branches still report true.
        bool _return = true;
        // Numeric form of strParam, used only by the Campaign branch to decide whether to run the
        // chapter check.
        int param = 0;

        try
        {
            // A null, empty or non-numeric strParam throws here and the exception is discarded, so
            // param stays 0. For example, "abc" gives 0, while "7" gives 7.
            param = int.Parse(strParam);
        }
        catch (Exception) { }

        // None is the only branch that does nothing and reports failure.
        if (navigationType == NavigationType.None)
        {
            _return = false;
        }
        else if (navigationType == NavigationType.XOperation)
        {
            try
            {
                // strParam must be an XOP_PopupType member name, or a numeric string that
                // Enum.Parse accepts. Any parse failure or error from Show is swallowed, and the
                // method still returns true.
                XOP_PopupType ePopupType = (XOP_PopupType)Enum.Parse(typeof(XOP_PopupType), strParam);
                UI_XOP_Popup.Instance.Show(ePopupType);
            }
            catch (Exception) { }
        }
        else if (navigationType == NavigationType.Campaign)
        {
            // The chapter check runs only when strParam parsed to a nonzero number. A failed check
            // shows its result code as an alert but does not stop the panel switch below.
            if (param != 0)
            {
                CheckCampaignChapterGOP gop = new CheckCampaignChapterGOP(strParam);
                GameOPResultCode result = gop.execute(DataManager.Instance.GetPlayerData);

                if (!result.IsGeneralSuccsess())
                {
                    TextAlertSystem.Instance.Show(result);
                }

                param = 0;
            }

            // Looks up the first stage of the chapter by appending "_1" to the parameter text, so
            // "7" looks up "7_1". A null result means the chapter's data could not be found.
            CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID(strParam + "_1");

            UISceneConfig config = new UISceneConfig();
            // The resources and previous-page widgets are added before the campaign widget, in
            // that order, for every campaign navigation.
            config.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
            config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());

            if (stage != null)
            {
                // Opens the campaign panel on the episode and chapter that the found stage belongs
                // to.
                config.addWidgetConfig(UI_NewCampaignPanel.Instance.
                    CreateConfig(stage.getChapterExcelEntity.episodeId,
                    stage.getChapterExcelEntity.chapterId));
            }
            else
            {
                // With no stage found, the panel falls back to the "Normal" episode with chapter
                // -1.
                config.addWidgetConfig(UI_NewCampaignPanel.Instance.CreateConfig("Normal", -1));
            }

            UI_MainUIManager.Instance.switchPanels(config, true);
        }
        else if (navigationType == NavigationType.GoldOrExp)
        {
            // Locked-subsystem pattern repeated in later branches: the constraint row is looked up
            // by subsystem type. If it is missing, the alert gets an empty name and level "0"
            // rather than failing.
            if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.CampaignGoldOrExp) == false)
            {
                var levelRequireExcel = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.CampaignGoldOrExp);
                string systemName = levelRequireExcel != null ? levelRequireExcel.getName : string.Empty;
                int levelRequire = levelRequireExcel != null ? levelRequireExcel.levelRequire : 0;
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, systemName, levelRequire.ToString());

                // A blocked route reports false so the caller can tell nothing opened.
                _return = false;
            }
            else
            {
                // Builds the episode screen from four widget configs. The UI_ExtendPanel widget,
                // created with false, appears only in this branch and not in the Weekday one.
                UISceneConfig config = new UISceneConfig();
                config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                config.addWidgetConfig(UI_ResourcesPanel.Instance.CreateConfig());
                config.addWidgetConfig(UI_ExtendPanel.Instance.CreateConfig(false));
                config.addWidgetConfig(UI_CampaignEpisodePanel.Instance.CreateConfig("specialStage", 0));

                UI_MainUIManager.Instance.switchPanels(config, true);
            }
        }
        else if (navigationType == NavigationType.Weekday)
        {
            if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.CampaignWeekday) == false)
            {
                var levelRequireExcel = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.CampaignWeekday);
                string systemName = levelRequireExcel != null ? levelRequireExcel.getName : string.Empty;
                int levelRequire = levelRequireExcel != null ? levelRequireExcel.levelRequire : 0;
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, systemName, levelRequire.ToString());

                _return = false;
            }
            else
            {
                UISceneConfig config = new UISceneConfig();
                config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                config.addWidgetConfig(UI_ResourcesPanel.Instance.CreateConfig());
                // The episode key passed here is the literal "specailStage", which differs from
                // the "specialStage" text used in the GoldOrExp branch. Changing either string
                // changes which episode the panel receives.
                config.addWidgetConfig(UI_CampaignEpisodePanel.Instance.CreateConfig("specailStage", 0));

                UI_MainUIManager.Instance.switchPanels(config, true);
            }
        }
        else if (navigationType == NavigationType.ExtraStage)
        {
            // No unlock check is made for ExtraStage; the panel opens directly.
            UI_MainUIManager.Instance.switchPanels(PanelName.ExtraStage, true);
        }
        else if (navigationType == NavigationType.Arena)
        {
            if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.ArenaPage) == false)
            {
                var levelRequireExcel = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.ArenaPage);
                string systemName = levelRequireExcel != null ? levelRequireExcel.getName : string.Empty;
                int levelRequire = levelRequireExcel != null ? levelRequireExcel.levelRequire : 0;
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, systemName, levelRequire.ToString());

                _return = false;
            }
            else
            {
                // Arena goes through the main page's PvP click handler rather than a direct panel
                // switch, so any logic in that handler also runs.
                UI_MainPagePanel.Instance.PvP_OnClick();
            }
        }
        else if (navigationType == NavigationType.FarQuest)
        {
            if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.FarQuestPage) == false)
            {
                var levelRequireExcel = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.FarQuestPage);
                string systemName = levelRequireExcel != null ? levelRequireExcel.getName : string.Empty;
                int levelRequire = levelRequireExcel != null ? levelRequireExcel.levelRequire : 0;
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, systemName, levelRequire.ToString());

                _return = false;
            }
            else
            {
                // FarQuest opens the special campaign episode panel by name.
                UI_MainUIManager.Instance.switchPanels(PanelName.CampaignEpisode_Special, true);
            }

        }
        else if (navigationType == NavigationType.Gacha)
        {
            if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.Gacha) == false)
            {
                var levelRequireExcel = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.Gacha);
                string systemName = levelRequireExcel != null ? levelRequireExcel.getName : string.Empty;
                int levelRequire = levelRequireExcel != null ? levelRequireExcel.levelRequire : 0;
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, systemName, levelRequire.ToString());

                _return = false;
            }
            else
            {
                UI_MainUIManager.Instance.switchPanels(PanelName.Gacha, true);
            }
        }
        else if (navigationType == NavigationType.HeroPage)
        {
            if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.HeroPage) == false)
            {
                var levelRequireExcel = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.HeroPage);
                string systemName = levelRequireExcel != null ? levelRequireExcel.getName : string.Empty;
                int levelRequire = levelRequireExcel != null ? levelRequireExcel.levelRequire : 0;
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, systemName, levelRequire.ToString());

                _return = false;
            }
            else
            {
                UI_MainUIManager.Instance.switchPanels(PanelName.HeroList, true);
            }
        }
        else if (navigationType == NavigationType.ItemPage)
        {
            if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.ItemPage) == false)
            {
                var levelRequireExcel = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.ItemPage);
                string systemName = levelRequireExcel != null ? levelRequireExcel.getName : string.Empty;
                int levelRequire = levelRequireExcel != null ? levelRequireExcel.levelRequire : 0;
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, systemName, levelRequire.ToString());

                _return = false;
            }
            else
            {
                UI_MainUIManager.Instance.switchPanels(PanelName.ItemList, true);
            }
        }
        else if (navigationType == NavigationType.Guild)
        {
            if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.GuildPage) == false)
            {
                var levelRequireExcel = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.GuildPage);
                string systemName = levelRequireExcel != null ? levelRequireExcel.getName : string.Empty;
                int levelRequire = levelRequireExcel != null ? levelRequireExcel.levelRequire : 0;
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, systemName, levelRequire.ToString());

                _return = false;
            }
            else
            {
                UI_MainUIManager.Instance.switchPanels(PanelName.Guild_New, true);
            }
        }
        else if (navigationType == NavigationType.HyperLink)
        {
            _return = false;
            // The URL is passed to Unity's Application.OpenURL unchanged. The method reports false
            // even though the link was opened.
            Application.OpenURL(strParam);
        }
        else if (navigationType == NavigationType.PopUpLink)
        {
            _return = true;

            try
            {
                // strParam must be a type name that Type.GetType can resolve, trimmed of
                // surrounding spaces. The type must have a static Instance property whose value is
                // a MultiUIPopUpPanel. An unresolved name gives a null type, and that failure,
                // like a missing property or a failed cast, is caught below while the result stays
                // true.
                Type type = Type.GetType(strParam.Trim());
                // The getter is invoked with a null target because Instance is read as a static
                // property.
                MultiUIPopUpPanel temp = (MultiUIPopUpPanel)type.GetProperty("Instance").GetGetMethod().Invoke(null, new object[] { });
                temp.Show(true);
            }
            catch (Exception) { }
        }
        else if (navigationType == NavigationType.PanelLink)
        {
            // strParam must name a PanelName member after trimming. This parse is outside any try
            // block, so an unknown name raises an exception to the caller of navigate.
            PanelName ePanel = (PanelName)Enum.Parse(typeof(PanelName), strParam.Trim());
            UI_MainUIManager.Instance.switchPanels(ePanel, true);   
        }

        return _return;
    }

    /// <summary>
    /// Completion is checked before mission type: for example, 5 of 5 returns GetReward for any
    /// type, while 3 of 5 on a GachaCount mission returns ProgressWithGoButton.
    /// </summary>
    public static DailyAndAchievement_SItem.ProgressPanelType getMissionProgressType(MissionRecordDBEntity missionData)
    {
        PlayerData player = DataManager.Instance.GetPlayerData;

        // getCurrentProgress returns a pair; item1 is the current count and item2 the required
        // count.
        var temp = missionData.getCurrentProgress(player);
        int currentProgress = temp.item1;
        int requireCount = temp.item2;

        if (currentProgress >= requireCount)
        {
            return DailyAndAchievement_SItem.ProgressPanelType.GetReward;
        }

        switch (missionData.excelData.missionRequireType)
        {
            // Each type listed in this group and the next gets a go button. Those types are the
            // ones navigateByMission gives a destination, or an explicit early return in the case
            // of GuildMercenary.
            case MissionRequireType.NormalCount:
            case MissionRequireType.EliteCount:
            case MissionRequireType.GoldOrExpCount:
            case MissionRequireType.WeekdayCount:
            case MissionRequireType.IncreaseSkill:
            case MissionRequireType.ArenaFightCount:
            case MissionRequireType.MidasHandCount:
            case MissionRequireType.GachaCount:
            case MissionRequireType.FarQuestCount:
            case MissionRequireType.GuildMercenary:
            case MissionRequireType.MonthlyPaidBonus:
            case MissionRequireType.AdvMonthlyPaidBonus:
            case MissionRequireType.HeroEquipItemCount:
            case MissionRequireType.ObtainHeroSoulGemCount:
            case MissionRequireType.PaymentForDiamondCount:
            case MissionRequireType.TotalPaymentForDiamond:
            case MissionRequireType.HeroRankUpCount:
            case MissionRequireType.KillMinionMonsterCount:
            case MissionRequireType.KillBossMonsterCount:
            case MissionRequireType.BuyMerchantItemCount:
                return DailyAndAchievement_SItem.ProgressPanelType.ProgressWithGoButton;

            case MissionRequireType.StageClear:
            case MissionRequireType.BuyEnergyCount:
            case MissionRequireType.ObtainHeroSoulGemHistory:
                return DailyAndAchievement_SItem.ProgressPanelType.ProgressWithGoButton;

            // Time-based missions get a distinct panel state while incomplete instead of any
            // progress display.
            case MissionRequireType.TimeEvent:
                return DailyAndAchievement_SItem.ProgressPanelType.TimeIsNotReached;

            // Any requirement type not listed above shows progress with no go button.
            default:
                return DailyAndAchievement_SItem.ProgressPanelType.ProgressWithoutGoButton;
        }
    }

    /// <summary>
    /// The branches are checked in order and the first match wins. Types with no branch, and those
    /// that return early (GuildMercenary, HeroRankCount, PlayerLevel, TimeEvent), leave the screen
    /// unchanged.
    /// </summary>
    public static void navigateByMission(MissionRecordDBEntity mission)
    {
        if (mission.excelData.missionRequireType == MissionRequireType.BuyMerchantItemCount)
        {
            // The merchant route is gated on MerchantPage being unlocked, using the same alert as
            // the other locked routes.
            if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.MerchantPage) == false)
            {
                var levelRequireExcel = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.MerchantPage);
                string systemName = levelRequireExcel != null ? levelRequireExcel.getName : string.Empty;
                int levelRequire = levelRequireExcel != null ? levelRequireExcel.levelRequire : 0;
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, systemName, levelRequire.ToString());
            }
            else
            {
                try
                {
                    // The mission's first require parameter is treated as a shop id and mapped to
                    // a panel. An empty parameter list or a failed mapping is swallowed, so the
                    // tap does nothing.
                    PanelName panelName = UI_Utility.ShopIdToPanelName(mission.excelData.requireParams[0]);

                    UI_MainUIManager.Instance.switchPanels(panelName, true);
                }
                catch (Exception) { }
            }
        }
        else if (mission.excelData.missionRequireType == MissionRequireType.ArenaFightCount)
        {
            if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.ArenaPage) == false)
            {
                var levelRequireExcel = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.ArenaPage);
                string systemName = levelRequireExcel != null ? levelRequireExcel.getName : string.Empty;
                int levelRequire = levelRequireExcel != null ? levelRequireExcel.levelRequire : 0;
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, systemName, levelRequire.ToString());
            }
            else
            {
                UI_MainPagePanel.Instance.PvP_OnClick();
            }
        }
        else if (mission.excelData.missionRequireType == MissionRequireType.ObtainHeroSoulGemCount ||
                    mission.excelData.missionRequireType == MissionRequireType.ObtainHeroSoulGemHistory ||
                    mission.excelData.missionRequireType == MissionRequireType.EliteCount ||
                    mission.excelData.missionRequireType == MissionRequireType.NormalClearCount)
        {
            // Because this branch comes before the plain campaign branch, NormalClearCount
            // missions match here and open the Elite tab. They are gated on CampaignElite rather
            // than CampaignNormal.
            if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.CampaignElite) == false)
            {
                var levelRequireExcel = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.CampaignElite);
                string systemName = levelRequireExcel != null ? levelRequireExcel.getName : string.Empty;
                int levelRequire = levelRequireExcel != null ? levelRequireExcel.levelRequire : 0;
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, systemName, levelRequire.ToString());
            }
            else
            {
                // The trailing "Elite" argument is what selects the elite variant of the campaign
                // panel; the other arguments are left null or -1.
                UI_MainUIManager.Instance.switchPanels(PanelName.Campaign, true, null, null, null, null, null, null, -1, "Elite");
            }
            
        }
        else if (mission.excelData.missionRequireType == MissionRequireType.StageClear)
        {
            // Stage-clear missions need per-stage checks and messages, so they are handled
            // separately in progressAction.
            progressAction(mission);
        }
        else if (mission.excelData.missionRequireType == MissionRequireType.EnchantEquip)
        {
            
                // Enchantment opens with no unlock check.
                UI_MainUIManager.Instance.switchPanels(PanelName.Enchantment, true);
            
        }
        else if (mission.excelData.missionRequireType == MissionRequireType.GachaCount)
        {
            // Unlike the Gacha route in navigate, this opens the gacha panel without checking the
            // Gacha subsystem.
            UI_MainUIManager.Instance.switchPanels(PanelName.Gacha, true);
        }
        else if (mission.excelData.missionRequireType == MissionRequireType.GoldOrExpCount)
        {
            if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.CampaignGoldOrExp) == false)
            {
                var levelRequireExcel = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.CampaignGoldOrExp);
                string systemName = levelRequireExcel != null ? levelRequireExcel.getName : string.Empty;
                int levelRequire = levelRequireExcel != null ? levelRequireExcel.levelRequire : 0;
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, systemName, levelRequire.ToString());
            }
            else
            {
                // GoldOrExp, FarQuest and Weekday missions all land on the same special campaign
                // episode panel once their own subsystem is unlocked.
                UI_MainUIManager.Instance.switchPanels(PanelName.CampaignEpisode_Special, true);
            }
            
        }
        else if (mission.excelData.missionRequireType == MissionRequireType.GuildMercenary)
        {
            return;
        }
        else if (mission.excelData.missionRequireType == MissionRequireType.HeroRankCount)
        {
            return;
        }
        else if (mission.excelData.missionRequireType == MissionRequireType.HeroEquipItemCount ||
                 mission.excelData.missionRequireType == MissionRequireType.IncreaseSkill ||
                 mission.excelData.missionRequireType == MissionRequireType.HeroRankUpCount)
        {
            // Equipment, skill and rank-up missions all open the hero list.
            UI_MainUIManager.Instance.switchPanels(PanelName.HeroList, true);
        }
        else if (mission.excelData.missionRequireType == MissionRequireType.MidasHandCount)
        {
            UI_MidasHandPopUp.Instance.Show(true);
        }
        else if(     mission.excelData.missionRequireType == MissionRequireType.PaymentForDiamondCount
                  || mission.excelData.missionRequireType == MissionRequireType.TotalPaymentForDiamond
                  || mission.excelData.missionRequireType == MissionRequireType.MonthlyPaidBonus
                  || mission.excelData.missionRequireType == MissionRequireType.AdvMonthlyPaidBonus)
        {
            // All payment-related mission types open the payment popup on its OnSale sub-panel.
            UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.OnSale);
        }
        else if(    mission.excelData.missionRequireType == MissionRequireType.KillBossMonsterCount
                 || mission.excelData.missionRequireType == MissionRequireType.KillMinionMonsterCount
                 || mission.excelData.missionRequireType == MissionRequireType.NormalCount
                 || mission.excelData.missionRequireType == MissionRequireType.NormalClearCount)
        {
            // Kill-count and normal-count missions open the campaign panel with default arguments.
            UI_MainUIManager.Instance.switchPanels(PanelName.Campaign, true);
        }
        else if(    mission.excelData.missionRequireType == MissionRequireType.PlayerLevel)
        {
            return;
        }
        else if(    mission.excelData.missionRequireType == MissionRequireType.FarQuestCount)
        {
            if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.FarQuestPage) == false)
            {
                var levelRequireExcel = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.FarQuestPage);
                string systemName = levelRequireExcel != null ? levelRequireExcel.getName : string.Empty;
                int levelRequire = levelRequireExcel != null ? levelRequireExcel.levelRequire : 0;
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, systemName, levelRequire.ToString());
            }
            else
            {
                UI_MainUIManager.Instance.switchPanels(PanelName.CampaignEpisode_Special, true);
            }

        }
        else if(    mission.excelData.missionRequireType == MissionRequireType.TimeEvent)
        {
            return;
        }
        else if(    mission.excelData.missionRequireType == MissionRequireType.WeekdayCount)
        {
            if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.CampaignWeekday) == false)
            {
                var levelRequireExcel = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.CampaignWeekday);
                string systemName = levelRequireExcel != null ? levelRequireExcel.getName : string.Empty;
                int levelRequire = levelRequireExcel != null ? levelRequireExcel.levelRequire : 0;
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, systemName, levelRequire.ToString());
            }
            else
            {
                UI_MainUIManager.Instance.switchPanels(PanelName.CampaignEpisode_Special, true);
            }

        }
        else if(    mission.excelData.missionRequireType == MissionRequireType.BuyEnergyCount)
        {
            // Energy missions trigger the same handler as pressing the resources panel's plus
            // button for AP.
            UI_ResourcesPanel.Instance.onClickPlusAPButton();
        }
    }

    /// <summary>
    /// Resolves the stage named by the mission's first require parameter, checks whether the player
    /// may enter it, then either opens the campaign at that stage or shows an alert explaining why
    /// not.
    /// </summary>
    private static void progressAction(MissionRecordDBEntity mission)
    {
        CampaignStageExcelEntity stage = null;
        string stageId;

        // A missing require parameter throws an index exception here, which is reported as a
        // "ParamError" system alert before returning.
        try
        {
            stageId = mission.excelData.requireParams[0];
            stage = CampaignStageExcelManager.Instance.GetDataByID(stageId);
        }
        catch (Exception)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.SystemError, 1.5f, "ParamError");
            return;
        }

        // An unknown stage id returns null from the manager and is reported separately as
        // "NoStage".
        if (stage == null)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.SystemError, 1.5f, "NoStage");
            return;
        }

        // The stage check runs with both flags false; its outcome is read afterwards from
        // gop.result, gop.chapter and related fields rather than from the return value.
        CheckCampaignStageGOP gop = new CheckCampaignStageGOP(stage.ID, false, false);
        gop.execute(DataManager.Instance.GetPlayerData);
        
        PanelName ePanelName = PanelName.Campaign;
        SubSystemType eSubsystem = SubSystemType.CampaignNormal;
        ePanelName = PanelName.Campaign;

        if (gop.result.IsGeneralSuccsess())
        {
            // Even when the stage check succeeds, a stage beyond the player's current progress is
            // refused with a not-reached alert instead of opening.
            StageProgressState progress = DataManager.Instance.GetPlayerData.checkStageProgress(stage);

            if (progress == StageProgressState.OverProgress)
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.NotReachThisCampaignStage, 1.5f);
            }
            else
            {
                // Opens the campaign focused on the target stage and its episode.
                UI_MainUIManager.Instance.switchPanels(ePanelName, true, null, null, stage, null, null, null, -1, stage.episodeId);
            }

        }
        else if (gop.result == GameOPResultCode.NotReachThisCampaignStage ||
            gop.result == GameOPResultCode.NotReachThisCampaignChapter)
        {
            // For a stage or chapter that is not yet reached, the alert is shown and the campaign
            // still opens at the target stage.
            TextAlertSystem.Instance.Show(gop.result, 1.5f);
            UI_MainUIManager.Instance.switchPanels(ePanelName, true, null, null, stage, null, null, null, -1, stage.episodeId);
        }
        else if (gop.result == GameOPResultCode.SubSystem_CampaignProgressNotReach ||
            gop.result == GameOPResultCode.SubSystem_PlayerLevelIsNotEnough)
        {
            // A subsystem or level block needs the episode name and reason parameter for its
            // message, so the chapter check is run on the stage's chapter to fill them in.
            CheckCampaignChapterGOP chapterGOP = new CheckCampaignChapterGOP(gop.chapter.ID);
            chapterGOP.execute(DataManager.Instance.GetPlayerData);

            TextAlertSystem.Instance.Show(gop.result, 1.5f, chapterGOP.episodeExcel.episodeName, chapterGOP.epidsodeReasonParam);
        }
        else
        {
            // Any other failure shows only the generic alert for its result code, with no
            // navigation.
            TextAlertSystem.Instance.Show(gop.result);
        }
    }
}
