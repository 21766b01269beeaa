/*
 * Runs the main menu scene of the game client. A state machine in Update loads data over several
 * frames, collects the page and pop-up children under the canvas, and opens the first page. After
 * that, every page change goes through switchPanels, which builds or replays a UISceneConfig that
 * says which widgets and pop-ups to show. Page history lives in the inherited m_configStack:
 * before a battle it is cloned into DataPass along with the fight data, and on return StartUI
 * restores it and switchPanels shows the matching battle result once. The lower part sends store
 * purchases to the server and reacts to the server's reply.
 */
using Dorvimex.Game.Client.LoadingSystem;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ExitGames.Client.Photon;
using Facebook.Unity;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Linq;

/// <summary>
/// Reached as a singleton through Instance, which Awake assigns and OnDestroy clears, so Instance
/// is null before this object wakes and after it is destroyed.
/// </summary>
public class UI_MainUIManager : MultiUIManager
{
	/// <summary>
	/// Enabled by handleSceneLoading only after the loading screen object has been destroyed.
	/// </summary>
	public Camera uiMainCamera;
	
	/// <summary>
	/// Fraction of a star bar's fill amount per star, so three stars give 3/7, about 0.43.
	/// </summary>
	public const float CAMPAIGN_STAR_FILLAMOUNT = 1f/7f;
	public const float HERO_STAR_FILLAMOUNT = 1f/7f;
	/// <summary>
	/// Equipment bars step in fifths, so two stars give 0.4.
	/// </summary>
	public const float EQUIPMENT_STAR_FILLAMOUNT = 1f/5f;
	
	public const string CLOSE_BOX_SPRITE_NAME = "CloseBox";
	public const string OPEN_BOX_SPRITE_NAME = "OpenBox";
	
	public const int SWEEP_MANY_TIMES_COUNT = 10;
	public const int REQUIRE_SUMMON_HERO_RANK_TO_SHOW_PICTURE = 1;
	public const int USING_ITEM_TO_HERO_QUANTITY = 1;
	public const int RAISE_HERO_SKILL_LEVEL_ONCE = 1;
	public const int BUY_SKILL_POINT_VIP_LEVEL = 2;
	
	public const int COMBINE_ONCE_ITEM_QUANTITY = 1;
	public const int HERO_DEFAULT_TEAM_MAX_COUNT = 10;
	
	
	/// <summary>
	/// Refresh delegate for the resource displays. Initialize copies it from ActionPool, and it
	/// stays null until then; successful payments invoke it.
	/// </summary>
	public System.Action RenewResourcesPanelAction;
	
	
	public const string UI_CONTENT_RESOURCE_REPLACE_STRING_TAG = "[RES]";
	
	/// <summary>
	/// Shader property name, space included, because it has to match the material's property name
	/// exactly.
	/// </summary>
	public const string GREY_SCALE_SHADER_EFFECT_AMOUNT_PROPERTY = "Effect Amount";
	
	public GameObject fpsObject;
	public GameObject dayCheckObject;

    public UI_Mode Mode;
	
	/// <summary>
	/// Initialize returns early without setting anything up if this canvas, Panels or PopUps is
	/// missing.
	/// </summary>
	public Canvas MainCanvas;
	/// <summary>
	/// Initialize registers each direct child of this object that holds a MultiUIPanelBase as a
	/// page; tryGetInstance also reparents pages it creates on demand under it.
	/// </summary>
	public GameObject Panels;
	/// <summary>
	/// Direct children holding a MultiUIPanelBase become pop-ups; pop-ups created by tryGetInstance
	/// are reparented here.
	/// </summary>
	public GameObject PopUps;
	
	/// <summary>
	/// Each button is initialised once in Initialize and refreshed through updateByMain whenever a
	/// switch lands on the main page.
	/// </summary>
	public List<UI_LevelButtonBase> levelButtons = new List<UI_LevelButtonBase>();

    public List<UI_LevelButtonBase> extendLevelButtons = new List<UI_LevelButtonBase>();

	
	/// <summary>
	/// Page panels, filled from the children of Panels in Initialize and extended by
	/// tryGetInstance; HideAllPanels and resetPanelAndPopupInit walk this list.
	/// </summary>
	private List<MultiUIPanelBase> m_panelList = new List<MultiUIPanelBase>();
	
	/// <summary>
	/// Pop-ups, filled the same way. saveSceneConfig records the active ones, and HideAllPopUp
	/// hides them all before a scene config is applied.
	/// </summary>
	private List<MultiUIPanelBase> m_popUpList = new List<MultiUIPanelBase>();
	
	private Queue<MultiUIPanelBase> objectQueue = new Queue<MultiUIPanelBase>();
	
	#region Singleton pattern
	private static UI_MainUIManager m_instance = null;
	public static UI_MainUIManager Instance
	{
		get
		{
			return m_instance;
		}
	}
	#endregion
	
	public List<MultiUIPanelBase> PanelList
	{
		get
		{
			return m_panelList;
		}
	}
	
	public List<MultiUIPanelBase> PopUpList
	{
		get
		{
			return m_popUpList;
		}
	}
	
	
	/// <summary>
	/// Backing field for the start-up state machine in Update. The setter passes each old=&gt;new
	/// transition to Debug_Time_Message before storing the new value.
	/// </summary>
	private UIManagerState _uiManagerState;
	public UIManagerState uiManagerState
	{
		get
		{
			return _uiManagerState;
		}
		set
		{
			Debug_Time_Message(_uiManagerState.ToString() + "=>" + value.ToString());
			this._uiManagerState = value;
		}
	}
	/// <summary>
	/// Read from DataPass in Update. It decides whether offline fake data is loaded, and whether a
	/// loading timeout shows a pop-up or only hides the loading page.
	/// </summary>
	private bool isUIOnline = false;
	/// <summary>
	/// Set every frame once the state machine reaches Done; it gates the merchant guide check in
	/// Update.
	/// </summary>
	private bool isInitializedFinished = false;
	/// <summary>
	/// StartUI sets this from DataPass when returning from a battle; switchPanels then shows the
	/// battle result once and clears it.
	/// </summary>
	private bool isFromInGame = false;
	
	/// <summary>
	/// Adds every pop-up whose container is active to the base snapshot, so replaying this config
	/// later reopens the same pop-ups through popUpConfigs in switchPanels.
	/// </summary>
	public override UISceneConfig saveSceneConfig()
	{
		UISceneConfig cfg = base.saveSceneConfig();
		
		foreach (MultiUIPanelBase panel in PopUpList)
		{
			if (panel.container.activeSelf)
			{
				cfg.addPopUpConfig(panel.SaveConfig());
			}
		}
		
		return cfg;
	}
	
	/// <summary>
	/// Applies a config in three steps. The base switches the panels, then all pop-ups are hidden,
	/// then only the pop-ups saved in the config are shown again with their saved state. Hiding
	/// first means no pop-up from the previous page survives the switch.
	/// </summary>
	public override void switchPanels(UISceneConfig configs, bool storeToStack)
	{
		base.switchPanels(configs, storeToStack);
		
		HideAllPopUp();
		
		// On devices that report 1024 MB or less of system memory, unreferenced assets are
		// unloaded at every page switch.
		if (SystemInfo.systemMemorySize <= 1024)
		{
			Resources.UnloadUnusedAssets ();
		}
		
		foreach (KeyValuePair<MultiUIPanelBase, UIWidgetConfig> pair in configs.popUpConfigs)
		{
			MultiUIPanelBase panel = pair.Key;
			if (panel != null)
			{
				panel.Show(true);
				panel.LoadConfig(pair.Value);
			}
		}
		
		
		// Runs only on the first switch after a battle, because isFromInGame is cleared at the end
		// of this block. The result pop-ups open after the HideAllPopUp call above, so that call
		// does not hide them.
		if (isFromInGame)
		{
			BattleContorller.GameMode gamemode;
			bool gamemodeResult = DataPass.GetParameter<BattleContorller.GameMode>(SceneLoadingSystem.INGAME_MODE, out gamemode);
			// The main BGM restarts only when the current clip differs from it, so menu music that
			// is already playing is not restarted.
			if (AudioManager.Instance.audioDataTable.ContainsKey(PlayAudioType.BGM_Main) && (AudioManager.Instance.m_audioSource.clip != AudioManager.Instance.audioDataTable[PlayAudioType.BGM_Main].audioClip))
			{
				AudioManager.Instance.PlayBGM(PlayAudioType.BGM_Main, true, 1f, 0f);
			}
			// If DataPass holds no game mode, no result is shown, but isFromInGame is still
			// cleared below.
			if (gamemodeResult)
			{
				
				if (gamemode == BattleContorller.GameMode.NormalFight)
				{
					NormalFightData normalFightData;
					bool normalFightDataResult = DataPass.GetParameter<NormalFightData>(SceneLoadingSystem.NORMAL_FIGHT_DATA, out normalFightData);
					
					
					if (normalFightDataResult)
					{
						if (normalFightData.isWin)
						{
							// Raid boss wins use their own result pop-up, chosen by comparing the
							// episode id with the literal "RaidBoss".
							if(normalFightData.stageData.episodeId == "RaidBoss")
							{
								UI_RaidBossResult.Instance.setData(normalFightData,true);
                                UI_RaidBossResult.Instance.Show(true);
							}else{
                                UI_NewBattleResultWin.Instance.setData(normalFightData, gamemode);
                                UI_NewBattleResultWin.Instance.Show(true);
							}
						}else{
							UI_BattleResultLose.Instance.setData(normalFightData, gamemode);
							UI_BattleResultLose.Instance.Show(true);
						}
					}
				}
				else if (gamemode == BattleContorller.GameMode.CoopFight)
				{
					Dorvimex.Game.IngameData.CoopFightData normalFightData;
					// Co-op results are read under the same NORMAL_FIGHT_DATA key as normal
					// fights; SwitchToInGameScene stores every fight type under that key.
					bool normalFightDataResult = DataPass.GetParameter<Dorvimex.Game.IngameData.CoopFightData>(SceneLoadingSystem.NORMAL_FIGHT_DATA, out normalFightData);
					
					
					if (normalFightDataResult)
					{
						if (normalFightData.isWin)
						{
                            UI_NewBattleResultWin.Instance.setData(normalFightData, gamemode);
                            UI_NewBattleResultWin.Instance.Show(true);
						}else{
							UI_BattleResultLose.Instance.setData(normalFightData, gamemode);
							UI_BattleResultLose.Instance.Show(true);
						}
					}
				}
				else if (gamemode == BattleContorller.GameMode.FarQuest)
				{
					FarQuestFightData farQuestData;
					bool isLoadFarQuestFightData = DataPass.GetParameter<FarQuestFightData>(SceneLoadingSystem.FARQUEST_FIGHT_DATA, out farQuestData);
					
					if(isLoadFarQuestFightData)
					{
						if (farQuestData.isWin)
						{
							// A far quest win opens its own result pop-up, which takes the data
							// through Show. A loss opens the shared lose pop-up and also refreshes
							// the far quest episode panel.
							UI_FarquestResult.Instance.Show(farQuestData, true);
						}else{
							UI_BattleResultLose.Instance.setData(farQuestData, gamemode);
							UI_BattleResultLose.Instance.Show(true);
							UI_CampaignEpisodePanel.Instance.refreshData("FarQuest");
						}
					}
				}
				else if (gamemode == BattleContorller.GameMode.PVP)
				{
					ArenaFightData arenaFightData;
					bool arenaFightDataResult = DataPass.GetParameter<ArenaFightData>(SceneLoadingSystem.ARENA_FIGHT_DATA, out arenaFightData);
					
					if (arenaFightDataResult)
					{
						// Arena and summit outcomes are judged from the attacker's side through
						// isAttackerWin.
						if (arenaFightData.isAttackerWin)
						{
							UI_PVPResultWinPopup.Instance.setData(arenaFightData, gamemode);
							UI_PVPResultWinPopup.Instance.Show(true);
						}else{
							UI_BattleResultLose.Instance.setData(arenaFightData, gamemode);
							UI_BattleResultLose.Instance.Show(true);
						}
					}
				}else if (gamemode == BattleContorller.GameMode.GuildDungeon) {
					Dorvimex.Game.IngameData.NormalFightData guildData;
					// Guild dungeon fights open one result pop-up whether the fight was won or
					// lost.
					bool GuildDataResult = DataPass.GetParameter<Dorvimex.Game.IngameData.NormalFightData>(SceneLoadingSystem.NORMAL_FIGHT_DATA, out guildData);

					if (GuildDataResult) {
						UI_GuildDungeonResult.Instance.setData(guildData);
						UI_GuildDungeonResult.Instance.Show(true);
					}
				}else if (gamemode == BattleContorller.GameMode.SummitPVP) {
					SummitPVPFightData summitPVPFightData;
					bool summitPVPFightDataResult = DataPass.GetParameter<SummitPVPFightData>(SceneLoadingSystem.SUMMITARENA_FIGHT_DATA, out summitPVPFightData);

					if(summitPVPFightDataResult) {
						if(summitPVPFightData.isAttackerWin) {
							UI_SummitPVPResultWinPopup.Instance.setData(summitPVPFightData);
							UI_SummitPVPResultWinPopup.Instance.Show(true);
						}else {
							UI_BattleResultLose.Instance.setData(summitPVPFightData, BattleContorller.GameMode.SummitPVP);
							UI_BattleResultLose.Instance.Show(true);
						}
					}
				}
				
			} 
			
			isFromInGame = false;
		}
		
		// Level buttons and reminders are refreshed only when the switch lands on the main page.
		if(configs.currentPanel == PanelName.MainPage)
		{
			checkLevelButtonsAndReminder ();
            checkExtendButtonsAndReminder();
			NewContentReminder.Instance.checkForSpecificReminder();
		}
	}

	/// <summary>
	/// Asks each level button to refresh itself; switchPanels calls this after any switch to the
	/// main page.
	/// </summary>
	public void checkLevelButtonsAndReminder()
	{
		foreach(var levelButton in levelButtons)
		{
			levelButton.updateByMain ();
		}
	}

    /// <summary>
    /// Does the same for the extended button list, then lets NewContentReminder check its extended
    /// list.
    /// </summary>
    public void checkExtendButtonsAndReminder()
    {
        foreach (var extendLevelButton in extendLevelButtons)
        {
            extendLevelButton.updateByMain();
        }

        NewContentReminder.Instance.checkExtendList();
    }

	/// <summary>
	/// Switches with a config that has only currentPanel set and no widget configs, so only the
	/// base switch and the pop-up handling act on it.
	/// </summary>
	public override void switchPanels(PanelName panel, bool storeToStack = false)
	{
		UISceneConfig cfg = new UISceneConfig();
		cfg.currentPanel = panel;
		PanelName panelName = panel;

		switchPanels(cfg, storeToStack);
	}
	
	/// <summary>
	/// Builds the widget list for a named page, then applies it. Each optional argument is read
	/// only by the pages that need it: hero by the hero detail and awaken pages, stage and
	/// fightData by the stage and team pages, roomName and roomOptions by the co-op room, and
	/// episodeId and currentChapter by Campaign. A page missing from the switch still switches,
	/// with an empty widget list.
	/// </summary>
	public void switchPanels(PanelName panel, bool storeToStack = false, HeroDBEntity hero = null, ItemDBEntity item = null, CampaignStageExcelEntity stage = null, FightDataBase fightData = null, string roomName = null, RoomOptions roomOptions = null, int currentChapter = -1, string episodeId = "Normal")
	{
		UISceneConfig cfg = new UISceneConfig();
		cfg.currentPanel = panel;
		PanelName panelName = panel;
		switch(panelName)
		{
		case PanelName.MainPage:
			cfg.addWidgetConfig(UI_PlayerRoughInfoPanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_MainPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
			break;
		case PanelName.HeroList:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_HeroListPanel.Instance.CreateConfig(UI_HeroListPanel.OpenType.HeroList));
			break;
		case PanelName.HeroList_DefaultTeam:
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_HeroListPanel.Instance.CreateConfig(UI_HeroListPanel.OpenType.DefaultTeam));
			break;
		case PanelName.HeroDetail:
			cfg.addWidgetConfig(UI_HeroDetailPanel.Instance.CreateConfig(hero, UI_HeroDetailPanel.ShowType.PlayerControl));
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			break;
		case PanelName.HeroAwakenPanel:
			cfg.addWidgetConfig(UI_HeroAwakenPanel.Instance.CreateConfig(hero));
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
			break;
		case PanelName.GuildMemberHeroDetail:
			cfg.addWidgetConfig(UI_HeroDetailPanel.Instance.CreateConfig(hero, UI_HeroDetailPanel.ShowType.GuildMember));
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			break;
		case PanelName.CampaignEpisode_Normal:
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
			// Normal campaign passes "campaign" with 0; special, far quest and extra stages reuse
			// the same panel with "specialStage" and indexes 0, 1 and 2.
			cfg.addWidgetConfig(UI_CampaignEpisodePanel.Instance.CreateConfig("campaign", 0));
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			break;
		case PanelName.CampaignEpisode_Special:
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
			cfg.addWidgetConfig(UI_CampaignEpisodePanel.Instance.CreateConfig("specialStage", 0));
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			break;
		case PanelName.FarQuest:
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
			cfg.addWidgetConfig(UI_CampaignEpisodePanel.Instance.CreateConfig("specialStage", 1));
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			break;
		case PanelName.CampaignEpisode_Extra:
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
			cfg.addWidgetConfig(UI_CampaignEpisodePanel.Instance.CreateConfig("specialStage", 2));
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			break;
		case PanelName.Campaign:
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
			// Campaign passes -1 for the last two arguments, while HintCampaign below fills them
			// from the stage.
			cfg.addWidgetConfig(UI_NewCampaignPanel.Instance.CreateConfig(episodeId,currentChapter,-1,-1));
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			break;
		case PanelName.UnlockInfo:
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
			cfg.addWidgetConfig(UI_CampaignStageBonusPanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());	
			break;
		case PanelName.ItemList:
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_ItemListPanel.Instance.CreateConfig());
			break;
		case PanelName.ScrapCombine:
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_ScrapCombinePanel.Instance.CreateConfig());
			break;
		case PanelName.HintCampaign:
			// HintCampaign dereferences stage and its chapter entity, so callers must pass a
			// stage; SwitchToHintCampaign does.
			cfg.addWidgetConfig(UI_NewCampaignPanel.Instance.CreateConfig(stage.episodeId,stage.getChapterExcelEntity.chapterId,stage.getChapterExcelEntity.chapterId,stage.stageId));
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.CreateConfig());
			break;
		case PanelName.StageInformation:
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_StageInformationPanel.Instance.CreateConfig(stage, fightData));
			break;
		case PanelName.TeamArrange:
			cfg.addWidgetConfig(UI_TeamArrangePanel.Instance.CreateConfig(HeroSortCategory.All, fightData));
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			break;
		case PanelName.PVP:
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_PvPPanel.Instance.CreateConfig());
			break;
		case PanelName.NormalShop:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			// Every shop page reuses UI_ShopPanel and differs only in the merchant id taken from
			// GameDefinitions.
			cfg.addWidgetConfig(UI_ShopPanel.Instance.CreateConfig(GameDefinitions.Instance.BASIC_MERCHANT_ID));
			break;
		case PanelName.PVPShop:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_ShopPanel.Instance.CreateConfig(GameDefinitions.Instance.ARENA_MERCHANT_ID));
			break;
		case PanelName.FarQuestShop:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_ShopPanel.Instance.CreateConfig(GameDefinitions.Instance.RAID_MERCHANT_ID));
			break;
		case PanelName.BlackShop:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_ShopPanel.Instance.CreateConfig(GameDefinitions.Instance.BLACK_MERCHANT_ID));
			break;
		case PanelName.RecycleShop:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_ShopPanel.Instance.CreateConfig(GameDefinitions.Instance.RECYCLE_MERCHANT_ID));
			break;
		case PanelName.Enchantment:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_EnchantPanel.Instance.CreateConfig());
			// Shows only the counts of the enchant resource and the enchant boost instead of the
			// full resource bar.
			cfg.addWidgetConfig(UI_PartialResourcePanel.Instance.CreateConfig(new List<int>{
				GameDefinitions.Instance.ITEM_ENCHANT_RESOURCE_ID,
				GameDefinitions.Instance.ITEM_ENCHANT_BOOST_ID}, false));
			break;
		case PanelName.Guild:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_GuildPanel.Instance.CreateConfig());
			break;
		case PanelName.Guild_CreateOrJoin:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_GuildCreateOrJoinPanel.Instance.CreateConfig());
			break;
		case PanelName.Guild_New:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_Guild_NewPanel.Instance.CreateConfig());
			break;
		case PanelName.Guild_Rival:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_Guild_RivalPanel.Instance.CreateConfig());
			break;
		case PanelName.Gacha:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_GachaNewPanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_PartialResourcePanel.Instance.CreateConfig(new List<int>{GameDefinitions.Instance.ITEM_DIAMOND_ID}, true));
			break;
		case PanelName.Roulette:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_RoulettePanel.Instance.CreateConfig());
			break;
		case PanelName.Gift:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_XOP_Popup.Instance.CreateConfig());
			break;
		case PanelName.PlayerSetting:
			// PlayerSetting is the only page here added as a pop-up config, so it is shown by the
			// pop-up restore step of switchPanels.
			cfg.addPopUpConfig(UI_SystemSettingPanel.Instance.CreateConfig());
			break;
		case PanelName.Ranking:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_RankingPanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
			break;
		case PanelName.IndexBook:
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_IndexBookPanel.Instance.CreateConfig());
			break;
		case PanelName.SummitPVP:
			cfg.addWidgetConfig(UI_SummitPVPPanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			break;
		case PanelName.ExtraStage:
			cfg.addWidgetConfig(UI_ExtraStagePanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			break;
		case PanelName.CoopRoomPanel:
			cfg.addWidgetConfig(UI_ResourcesPanel.Instance.CreateConfig());
			cfg.addWidgetConfig(UI_CoopRoomPanel.Instance.CreateConfig(roomName, roomOptions));
			cfg.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
			break;
		}
		
		switchPanels(cfg, storeToStack);
	}
	
	
	/*
	 * FightData 分類用
	 */
	
	public void SwitchToInGameScene(FightDataBase fightData,RaidBossDBEntity raidBoss = null)
	{
		// Hands state to the battle scene through DataPass: an empty asset list, a clone of the
		// page history and the fight data. It then loads the scene chosen by the fight data's
		// exact type. A null fightData does nothing.
		if (fightData == null)
		{
			return;
		}
		
		DataPass.SetParameter<Dictionary<string, UnityAssetBundleInformation>>(
			SceneLoadingSystem.AssetsToLoad,
			new Dictionary<string, UnityAssetBundleInformation>(),
			true);
		
		
		// Enumerating a Stack yields the top entry first, so Reverse yields the bottom first, and
		// pushing in that order rebuilds the same order. History A (top), B, C is pushed as C, B,
		// A, which leaves A on top again. Cloning keeps the copy apart from this scene's configs.
		Stack<UISceneConfig> configStack = new Stack<UISceneConfig>();
		foreach(UISceneConfig cfg in this.m_configStack.Reverse())
		{
			UISceneConfig clone = cfg.clone();
			configStack.Push(clone);
		}
		DataPass.SetParameter<Stack<UISceneConfig>>(
			SceneLoadingSystem.UI_CONFIG_STACK,
			configStack,
			true);
		
		// Every fight type is stored under NORMAL_FIGHT_DATA, whatever its class.
		DataPass.SetParameter(
			SceneLoadingSystem.NORMAL_FIGHT_DATA,
			fightData,
			true);
		

		
		
		// Types are compared exactly with GetType, so a subclass of any of these types falls to
		// the final branch.
		if (fightData.GetType() == typeof(NormalFightData))
		{
            // Normal, far quest, arena and summit fights drop any Photon connection first; the
            // co-op branch keeps the connection.
            if (PhotonNetwork.connected)
                PhotonNetwork.Disconnect();
            NormalFightData normalFightData = UI_FightDataConverter.ForceToNormalFightData(fightData);
            // The raid boss argument is attached only to normal fights and may be null.
            normalFightData.raidBoss = raidBoss;
			ChangeSceneHelper.goToBattle(normalFightData, SceneName.GameHall.ToString()); 
		} else if (fightData.GetType() == typeof(FarQuestFightData))
		{
            if (PhotonNetwork.connected)
                PhotonNetwork.Disconnect();
            FarQuestFightData farQuestFightData = UI_FightDataConverter.ForceToFarQuestFightData(fightData);
            ChangeSceneHelper.goToBattle(farQuestFightData, SceneName.GameHall.ToString());
			
		} else if (fightData.GetType() == typeof(ArenaFightData))
		{
            if (PhotonNetwork.connected)
                PhotonNetwork.Disconnect();
            ArenaFightData arenaFightData = UI_FightDataConverter.ForceToArenaFightData(fightData);
            ChangeSceneHelper.goToBattle(arenaFightData, SceneName.GameHall.ToString());
		} else if(fightData.GetType() == typeof(SummitPVPFightData)){
            if (PhotonNetwork.connected)
                PhotonNetwork.Disconnect();
			SummitPVPFightData summitPVPFightData = (SummitPVPFightData)fightData;
			ChangeSceneHelper.goToBattle(summitPVPFightData, SceneName.GameHall.ToString());
		} else if(fightData.GetType() == typeof(CoopFightData)){
            Dorvimex.Game.IngameData.CoopFightData coopFightData = (Dorvimex.Game.IngameData.CoopFightData)fightData;
			ChangeSceneHelper.goToBattle(coopFightData, SceneName.GameHall.ToString());
		}else{
			if (PhotonNetwork.connected)
				PhotonNetwork.Disconnect();
			
			// Any other fight type loads FakeInGame through the SceneLoading scene, naming the
			// target in DataPass, rather than going through ChangeSceneHelper.
			DataPass.SetParameter (SceneLoadingSystem.SceneToLoad, SceneName.FakeInGame.ToString(), true);
			Application.LoadLevel(SceneName.SceneLoading.ToString());
		}
	}
	
	public void CreatConfig()
	{
	}
	
	/// <summary>
	/// One-time setup, called from the LoadingStartUI step of Update before StartUI. It needs the
	/// canvas and both container objects.
	/// </summary>
	public void Initialize()
	{
		if (MainCanvas == null && MainCanvas == false)
		{
			return;
		}
		if (Panels == null && Panels == false)
		{
			return;
		}
		if (PopUps == null && PopUps == false)
		{
			return;
		}
		
		Debug_Time_Message("A");
		// Copied from ActionPool here, so the payment and diamond callbacks that invoke it depend
		// on Initialize having run.
		RenewResourcesPanelAction = ActionPool.RenewResourcesPanelAction;
		
		Debug_Time_Message("B");
		// Only direct children are scanned.
		for (int i = 0; i < Panels.transform.childCount; i++)
		{
			GameObject obj = Panels.transform.GetChild (i).gameObject;
			MultiUIPanelBase panel = obj.GetComponent<MultiUIPanelBase> ();
			if (panel != null || panel != false)
			{
				m_panelList.Add (panel);
			}
		}
		
		Debug_Time_Message("C");
		// Registration starts only after the whole page list is collected, and each class name is
		// recorded with UI_MultiUIPanelConverter before that converter's Initialize call below.
		foreach (var panel in m_panelList)
		{
			registerPanel (panel);
			UI_MultiUIPanelConverter.AddMultiUIPanelBaseClassName(panel);
		}

		Debug_Time_Message("D");
		for (int i = 0; i < PopUps.transform.childCount; i++)
		{
			GameObject obj = PopUps.transform.GetChild (i).gameObject;  
			MultiUIPanelBase panel = obj.GetComponent<MultiUIPanelBase>();
			if (panel != null || panel != false)
			{
				m_popUpList.Add (panel);
			}
			UI_MultiUIPanelConverter.AddMultiUIPanelBaseClassName(panel);
		}

		Debug_Time_Message("E");
		// Called after the names of all pages and pop-ups have been added.
		UI_MultiUIPanelConverter.Initialize ();
		
		foreach (var panel in m_popUpList)
		{
			Debug_Time_Message("initPanel[" + panel.name + "]");
		}
		
		Debug_Time_Message("F");
		foreach (var pair in m_typePanelTable)
		{
			Debug_Time_Message("initPanel[" + pair.Value.name + "]");
		}
		
		Debug_Time_Message("G");
		DontDestroy.createIfNotExist();
		Debug_Time_Message("H");
		// Gives the loading system its show, hide and timeout handlers: UI_LoadingPage shows and
		// hides, and LoadingTimeOutFunc runs on timeout.
		ClientLoadingSystem.Instance.init(new System.Action(UI_LoadingPage.Instance.show), new System.Action(UI_LoadingPage.Instance.hide), new System.Action(this.LoadingTimeOutFunc));
		Debug_Time_Message("I");
		// All pages start hidden; StartUI then decides which one to open.
		HideAllPanels ();
		
		Debug_Time_Message("J");
		Debug_Time_Message("K");
		foreach(var levelButton in levelButtons)
		{
			levelButton.init();
		}

	    foreach (var extendLevelButton in extendLevelButtons)
	    {
	        extendLevelButton.init();
	    }
		// Sets up the store plugin; see paymentInit.
		paymentInit();
		
		// The loading bar keeps filling over the following frames while the rest of start-up
		// continues.
		StartCoroutine( handleSceneLoading() );
		// Leaves any co-op room when the menu starts.
		CoopPhotonManager.Instance.LeaveRoom();
	}
	
	/// <summary>
	/// Fills what is left of the loading bar in steps of 0.01 per frame, yielding before each step,
	/// then destroys the loading object and turns on the UI camera. From 0.6 full this takes about
	/// 40 frames. When no loading system exists, the camera is not enabled here.
	/// </summary>
	public IEnumerator handleSceneLoading()
	{
		if (SceneLoadingSystem.Instance != null
		    && SceneLoadingSystem.Instance.gameObject != null)
		{
			while(SceneLoadingSystem.Instance.imgProgressBar.fillAmount < 1)
			{
				yield return 0;
				SceneLoadingSystem.Instance.addOuterCounter(0.01f);
			}
			SceneLoadingSystem.Instance.destroySceneLoadingObject();
			
			uiMainCamera.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Clears the initialised flag on every page and pop-up in both lists.
	/// </summary>
	public void resetPanelAndPopupInit()
	{
		foreach (var panel in m_panelList)
		{
			panel.m_isInitialized = false;
		}
		foreach (var panel in m_popUpList)
		{
			panel.m_isInitialized = false;
		}
	}
	
	public void Debug_Time_Message(string prefixText)
	{
	}
	
	/// <summary>
	/// Timeout handler given to ClientLoadingSystem. When online, the player sees a timeout pop-up;
	/// when offline, the loading page is simply hidden.
	/// </summary>
	public void LoadingTimeOutFunc()
	{
		if(isUIOnline)
		{
			UI_LoadingTimeOutPopUp.Instance.Show();
		}else
		{
			UI_LoadingPage.Instance.hide();
		}
	}
	
	/// <summary>
	/// Chooses the first page. After a battle with a non-empty saved history, that history replaces
	/// m_configStack and GoBackPreviousConfig is called; otherwise the main page opens.
	/// isFromInGame stays true so that the next switchPanels call shows the battle result.
	/// </summary>
	public void StartUI()
	{
		isFromInGame = false;
		// isFromInGame takes whatever value DataPass holds, and resultCode reports whether the key
		// existed.
		bool resultCode = DataPass.GetParameter(SceneLoadingSystem.IsFromInGame, out isFromInGame);
		if (resultCode && isFromInGame)
		{
			UI_MainPagePanel.Instance.isFromIngame = true;
			var mSceneConfigStack = new Stack<UISceneConfig>();
			var resultCode2 = DataPass.GetParameter<Stack<UISceneConfig>>(SceneLoadingSystem.UI_CONFIG_STACK, out mSceneConfigStack, false);
			if (resultCode2)
			{
				m_configStack = mSceneConfigStack;
				if (m_configStack.Count > 0)
				{
					GoBackPreviousConfig();
					return;
				}
				
			}
		}
		
		switchPanels(PanelName.MainPage);
	}
	
	public void HideAllPanels()
	{
		foreach (var panel in m_panelList)
		{
			panel.Hide(false);
		}
	}
	
	/// <summary>
	/// Null entries in the list are skipped.
	/// </summary>
	public void HideAllPopUp()
	{
		for (int i = 0; i < m_popUpList.Count; i++)
		{
			MultiUIPanelBase panel = m_popUpList[i];
			if (panel != null)
			{
				panel.Hide (false);
			}
		}
	}
	
	/// <summary>
	/// Checks the stage locally against the player data before opening it. On failure an alert
	/// shows for 1.5 seconds and the page does not change. On success the hint campaign page opens
	/// and the current page is kept on the history stack.
	/// </summary>
	public void SwitchToHintCampaign(CampaignStageExcelEntity stage)
	{
		PlayerData playerData = DataManager.Instance.GetPlayerData;
		
		CheckCampaignStageGOP campaignGOP = new CheckCampaignStageGOP(
			stage.ID,
			false, 
			false,
			false);
		
		GameOPResultCode resultCode = campaignGOP.execute(playerData);
		
		if (!resultCode.IsGeneralSuccsess())
		{
			TextAlertSystem.Instance.Show(resultCode, 1.5f);
			return;
		}
		
		
		UI_MainUIManager.Instance.switchPanels(PanelName.HintCampaign, true, null, null, stage, null,null,null,-1,"Normal");
	}
	
	/// <summary>
	/// Helper for item sub-panels: hides the panel once the item's quantity reaches zero or below.
	/// A null argument does nothing.
	/// </summary>
	public static void ItemSubPanel_ItemQuantityZeroClosePanel(
		ItemDBEntity item
		, MultiUIPanelBase panel)
	{
		if (item == null || panel == null)
		{
			return;
		}
		
		if (item.quantity <= 0)
		{
			panel.Hide(true);
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		// Instance is set here, before any Start or Update runs, so other objects can reach the
		// manager from their own Start.
		m_instance = this;
	}
	
	void OnDestroy()
	{
		m_instance = null;
	}
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Start-up advances one state per frame. NotActive loads cached data and initialises
		// DataManager, LoadingData adds fake data when offline, LoadingStartUI builds the UI and
		// opens the first page, and Done handles the back key and the duplicate-login notice every
		// frame.
		if (uiManagerState == UIManagerState.NotActive)
		{
			// Keeps the screen awake and lets the app keep running in the background.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Application.runInBackground = true;
			uiManagerState = UIManagerState.NotActive;
			
			isInitializedFinished = false;
			isUIOnline  = false;
			// isUIOnline stays false when the key is absent, and that selects fake data in the
			// next step.
			bool dataResult1 = DataPass.GetParameter <bool> (SceneLoadingSystem.IsUIOnline, out isUIOnline);
			
			bool dontDestroyResult = DontDestroy.createIfNotExist();
			
			DataManager.Instance.loadClientCacheData();
			DataManager.Instance.Initialize();
			
			uiManagerState = UIManagerState.LoadingData;
		}else if (uiManagerState == UIManagerState.LoadingData)
		{
			if(!isUIOnline)
			{
				DataManager.Instance.fakeDataInitialize();
			}
			
			uiManagerState = UIManagerState.LoadingStartUI;
		}else if (uiManagerState == UIManagerState.LoadingStartUI)
		{
			UI_PrefabLoader.Instance.Initialize();
			NewToolTip.instance.initialize ();
			
			UI_LoadingPageSystem.Instance.Initialize ();
			
			Initialize ();
			StartUI ();

			
			uiManagerState = UIManagerState.Done;
		}else if (uiManagerState == UIManagerState.Done)
		{
			isInitializedFinished = true;
			// android back onclick
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				// The back key is ignored during a tutorial. Otherwise it closes the top pop-up
				// through the black background handler, goes back one page when history exists, or
				// asks whether to quit when the history is empty.
				if (TutorialUIManager.Instance == null || !TutorialUIManager.Instance.IsTutorial)
				{
					MultiUIPanelBase lastUIPopUp = UI_BlackBackgroundController.Instance.GetLastShowPopUp();
					if (lastUIPopUp != null)
					{
						UI_BlackBackgroundController.Instance.BlackBackground_OnClick();
					} 
					else 
					{
						if (m_configStack.Count == 0)
						{
							UI_YesOrNoPopUp.Instance.Show(
								UI_YesOrNoPopUp.ShowType.YesOrNo,
								previousConfirm,
								previousCancel,
								"MainPage_AskExit","");
						}else{
							UI_PreviousPagePanel.Instance.PreviousButton_OnClick();
						}
					}
				}
			}
			
			// The flag is cleared before the pop-up opens, so the notice appears once; confirming
			// it returns to the starting scene.
			if (DataManager.Instance.isDuplicatedDisconnet)
			{
				DataManager.Instance.isDuplicatedDisconnet = false;
				UI_RealConfirmOnlyPopUp.Instance.Show(
					PanelContentExcelManager.GetContentText("Duplicate_Title"),
					PanelContentExcelManager.GetContentText("Duplicate_Content"),
					PanelContentExcelManager.GetContentText("Duplicate_Confirm"),
					()=>{ ChangeSceneHelper.gotoStartingScene(); }
				);
				UI_RealConfirmOnlyPopUp.Instance.setTemporaryMaximumHeight();
			}
		}
		
		// Checked every frame once start-up has finished.
		if (isInitializedFinished)
		{
			UI_NewMerchantAppear.CheckAndShowGuidePopUp();
		}
		
		// Each touch that has just begun spawns a tap effect at its world position.
		foreach(Touch touch in Input.touches){
			if(touch.phase == TouchPhase.Began){
				HandleClickEffect(Camera.main.ScreenToWorldPoint(touch.position));
			}
		}
	}
	
	/// <summary>
	/// Loads the tap effect under the main camera and places it at the touch's x and y, with z set
	/// to -1.
	/// </summary>
	public void HandleClickEffect( Vector3 pos)
	{
		GameObject effect = UI_PrefabLoader.Load("tap_screen_effect", Camera.main.gameObject, typeof(UI_MainUIManager));
		effect.transform.localScale = UnityEngine.Vector3.one;
		effect.transform.position = new Vector3(pos.x, pos.y, -1);
	}
	
	/// <summary>
	/// Confirm handler for the exit question that the back key raises when the history is empty.
	/// </summary>
	public void previousConfirm()
	{
		Application.Quit();
	}
	
	public void previousCancel()
	{
		UI_YesOrNoPopUp.Instance.Hide(true);
	}

	/// <summary>
	/// Creates a page or pop-up that is not already in the scene. Types whose immediate base class
	/// is MultiUIPopUpPanel, plus the two listed types, load from Resources under Popup and join
	/// the pop-up list. Every other type loads from Resources under Panel and is registered as a
	/// page.
	/// </summary>
	public MultiUIPanelBase tryGetInstance(Type ty)
	{
		MultiUIPanelBase panel = null;
		
		if (ty.BaseType == typeof(MultiUIPopUpPanel) || 
			ty == typeof(UI_DailyAndAchievementPopUp) || ty == typeof(UI_ChatSystemPopUp))
		{
			// The resource path is built from Type.ToString, the type's full name, so the prefab
			// name must match that name, including any namespace.
			panel = (MultiUIPanelBase)UnityEngine.Object.Instantiate(
				Resources.Load<MultiUIPanelBase>("Popup/" + ty.ToString())
				);
			if (panel != null || panel != false)
			{
				m_popUpList.Add(panel);
			}
			panel.transform.SetParent(PopUps.transform);
		}else{
			panel = (MultiUIPanelBase)UnityEngine.Object.Instantiate(
				Resources.Load<MultiUIPanelBase>("Panel/" + ty.ToString())
				);
			
			registerPanel (panel);
				m_panelList.Add(panel);
			panel.transform.SetParent(Panels.transform);
		}
		
		

		if (panel != null)
		{
			MultiUIPanelBase multiUIpanel = panel.gameObject.GetComponent<MultiUIPanelBase>();
			if (multiUIpanel != null)
			{
				UI_MultiUIPanelConverter.AddMultiUIPanelBaseClassName(panel.gameObject.GetComponent<MultiUIPanelBase>());
			}
			
			// After reparenting, this puts the object at its container's origin at unit scale, and
			// names it after the type used to load it.
			panel.transform.localPosition = Vector3.zero;
			panel.transform.localScale = Vector3.one;
			panel.name = ty.ToString();
		}
		
		return panel;
	}

	public MultiUIPanelBase tryGetInstance(string panelName)
	{
		// Type.GetType with an unqualified name searches only the calling assembly and the core
		// library, and returns null when the name is unknown, so this overload then returns null.
		Type ty = Type.GetType(panelName);

		if (ty != null) {
			return tryGetInstance (ty);
		} else {
			return null;
		}
	}

	public T tryGetInstance<T>()
		where T : MultiUIPanelBase
	{
		Type ty = typeof(T);
		return (T)tryGetInstance (ty);
	}
	
	//Payment
	
	public void paymentInit()
	{
		// Runs only while no store controller exists. It points the three static store callbacks
		// at this manager and starts the store plugin with every payment entry. If a controller
		// already exists, the callbacks from the earlier setup stay in place.
		if (UnityIABController.instance == null)
		{
			UnityIABController.processPurchaseCallback = this.onUnityPaymentCallback;
			UnityIABController.buyProductErrorCallback = onUnityIAPBuyProductErrorCallback;
			UnityIABController.purchaseFailedCallback = onUnitypurchaseFailedCallback;
			
			List<PaymentExcelEntity> paymentList = PaymentExcelManager.Instance.GetList;
			DontDestroy.Instance.initUnityIAPPlugin(paymentList);
		}
	}
	
	/// <summary>
	/// Starts a loading indicator keyed "PaymentInit", then asks the store to buy the payment's id;
	/// each of the three store callbacks below ends that same key.
	/// </summary>
	public void handlePayment(PaymentExcelEntity payment)
	{
		
		ClientLoadingSystem.Instance.startUnitLoading_Specific(true, "PaymentInit");
		UnityIABController.instance.BuyProductID(payment.id);
	}
	
	/// <summary>
	/// Store success callback. It ends the loading indicator and sends the product's store-specific
	/// id, receipt and transaction id to the server, with paymentResponse handling the reply.
	/// </summary>
	public void onUnityPaymentCallback(UnityEngine.Purchasing.PurchaseEventArgs purchase)
	{
		
		ClientLoadingSystem.Instance.endUnitLoading("PaymentInit");
		// The market type is GooglePlay for every purchase sent from here.
		InAppBillingType marketType = InAppBillingType.GooglePlay;
		PaymentClientRequest request = new PaymentClientRequest(
			marketType,
			purchase.purchasedProduct.definition.storeSpecificId,
			purchase.purchasedProduct.receipt,
			purchase.purchasedProduct.transactionID,
			paymentResponse
		);
		request.doGopSendRequest();
	}
	/// <summary>
	/// Both store failure callbacks clear the loading indicator first, then show the reason as a
	/// 1.5 second alert.
	/// </summary>
	public void onUnityIAPBuyProductErrorCallback(string productId, string reason)
	{
		ClientLoadingSystem.Instance.endUnitLoading("PaymentInit");
		TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, string.Format("Buying [{0}] error, reason: {1}",productId,reason), 1.5f);
	}
	public void onUnitypurchaseFailedCallback(Product product, PurchaseFailureReason failureReason)
	{
		ClientLoadingSystem.Instance.endUnitLoading("PaymentInit");
		TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, failureReason.ToString(), 1.5f);
		
	}
	
	/// <summary>
	/// Handles the server's reply to a purchase. On success it logs the purchase, shows a result
	/// that depends on the payment type, refreshes the panels that show currency or offers, and
	/// sends an analytics event. On failure it shows the result code as an alert.
	/// </summary>
	public void paymentResponse(DonePaymentResponse response, string paymentId)
	{
		if (response.result.IsGeneralSuccsess())
		{
			var payment = PaymentExcelManager.Instance.GetDataByID(paymentId);
			
			//Analytic
			FacebookManager.Instance.LogPurchase(payment, response.gainItems);
			
			// Diamond purchases open a diamond pop-up whose close callback receives the same item
			// list back as its argument.
			if ( payment.paymentType == PaymentType.CashToDiamond )
			{
				List<ItemDBEntity> reallyItemList = UtilitiesFunctions.getDisplayItemList(response.gainItems);
				
				UI_GetDiamondPopup.Instance.Show(reallyItemList, callbackFromAfterGetDiamondPopup, reallyItemList);
				
			}else if ( payment.paymentType == PaymentType.RegisterPurchase )
			{
				List<ItemDBEntity> reallyItemList = UtilitiesFunctions.getDisplayItemList(response.gainItems);
				
				UI_ConfirmOnlyPopUp.Instance.Show(
					PanelContentExcelManager.GetContentText("GetRewardTitle"),
					reallyItemList,
					()=>{
					UI_RegisterPurchasePopup.Instance.Hide(true);
					UI_MainPagePanel.Instance.registerPurchaseButton.checkAvalible();
				}
				);
			}else{
				TextAlertSystem.Instance.Show(GameOPResultCode.Success, 1.5f);
			}
			
			if (UI_PaymentPopUp_OnSale.Instance != null)
			{
				UI_PaymentPopUp_OnSale.Instance.RenewData();
			}
			
			UI_GachaNewPanel.Instance.RenewData();
			UI_PlayerRoughInfoPanel.Instance.RenewData();
			UI_PvPPanel.Instance.refreshCooldownData();
			UI_XOperationPopUp.Instance.setLeftSide();
			UI_XOP_Popup.Instance.setDetailSide();
			// Requires Initialize to have set this delegate, since invoking a null delegate
			// throws.
			RenewResourcesPanelAction();
			
			PaymentExcelEntity entity = PaymentExcelManager.Instance.GetDataByID(paymentId);
			
			// The dimensions add the payment path and a "Gain" type. The metrics come from the
			// gained items plus the entry's basic diamond gain, which is also sent as the event
			// value.
			var dimesionDir = DataManager.Instance.GetDimensionDic();
			dimesionDir.Add(DimensionName.Path,PathName.Payment.ToString());
			dimesionDir.Add(DimensionName.Type,"Gain");
			
			var metricDir = Utility.GetMetricDicByItemList(response.gainItems, true);
			metricDir.Add(MetricName.CurrentPlayerLevel, entity.basicDiamondGain.ToString());

			GoogleAnalyticsV4.instance.LogEvent("Payment", "Gain", paymentId, (long)entity.basicDiamondGain, dimesionDir, metricDir);
		}
		else {
			
			TextAlertSystem.Instance.Show(response.result, 1.5f);
		}
		
		// The pending store item is confirmed after both the success and the failure branches.
		UnityIABController.instance.confirmPendingItem(paymentId);
	}
	
	
	/// <summary>
	/// Adds up the quantity of every diamond entry in the list and animates that total; diamond
	/// 100, gold 500 and diamond 20 give 120. The payment pop-up data is renewed first, outside the
	/// try.
	/// </summary>
	public void callbackFromAfterGetDiamondPopup(object obj)
	{
		UI_PaymentPopUp.Instance.RenewData();
		
		// Any exception in this block, such as obj not being a List<ItemDBEntity>, is caught and
		// ignored, which skips both the animation and the resource refresh.
		try
		{
			List<ItemDBEntity> item = (List<ItemDBEntity>)obj;
			
			int count = 0;
			foreach (ItemDBEntity i in item)
			{
				if (i.itemId != GameDefinitions.Instance.ITEM_DIAMOND_ID)
				{
					continue;
				}else{
					count += i.quantity;
				}
			}
			
			UI_PaymentPopUp.Instance.startPaymentAnimation(count);
			RenewResourcesPanelAction();
		}
		catch (Exception) 
		{ /* just in case */ }
	}
	
	
	#region molpay
	
	/// <summary>
	/// Callback from an external payment flow, which reuses the same server request and
	/// paymentResponse path as store purchases.
	/// </summary>
	public void MolpayCallback( string transactionResult, Dictionary<string, object> json ){
		
		InAppBillingType marketType = InAppBillingType.GooglePlay;
		
		// Only a status_code equal to the string "11" sends the order id, the transaction result
		// as the receipt, and the transaction id; any other status sends nothing.
		if (json["status_code"] != null && json["status_code"].Equals("11") )
		{
			PaymentClientRequest paymentClientRequest = new PaymentClientRequest (marketType,
				json["order_id"].ToString(),
				transactionResult,
				json["txn_ID"].ToString(),
				paymentResponse);
			paymentClientRequest.doGopSendRequest();
		}
	}
	
	#endregion molpay
	
}
