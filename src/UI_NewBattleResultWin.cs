/*
 * Runs the post-battle result popup. It waits for the server's result response and re-sends the
 * finish request while it waits. Once the response arrives, it shows the team's heroes, then the
 * reward data and stars. A tap then applies the result to the local player data and closes the
 * panel. A setData overload picks the game mode and fight data, and Update, switchFunctions,
 * showHeroData, showData and the tap handler all branch on that mode. The string field state
 * carries the flow: Initialize sets it to waiting, switchFunctions clears it when the response is
 * found, showHeroData sets "ShowHero", a timer or tap moves it to "ShowData", and a tap in any
 * state other than waiting or "ShowHero" commits the result and hides the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

/// <summary>
/// Result popup that takes pointer-down taps on the panel and background clicks through the two
/// handler interfaces it implements.
/// </summary>
public class UI_NewBattleResultWin : MultiUIPopUpPanel, IPointerDownHandler, IBlackGroundOnClick
{
    /// <summary>
    /// Star sprites swapped in by showStar, one per star slot, according to the three star flags of
    /// the fight.
    /// </summary>
    public Sprite starEmpty;
    public Sprite starFill;
    public GameObject heroGroup;
    public GameObject dataGroup;
    /// <summary>
    /// Reward/data section filled by showData with the fight data of the current mode.
    /// </summary>
    public UI_BattleWinData winData;
    /// <summary>
    /// One display slot per team hero; showHeroData fills a slot for each hero in the team and
    /// deactivates the slots left over.
    /// </summary>
    public HeroResultObject[] heroObject;
    /// <summary>
    /// showStar indexes entries 0 to 2, so this list needs at least three elements.
    /// </summary>
    public List<GameObject> stars;
    /// <summary>
    /// showStar writes the three star rule texts into indexes 0 to 2, so this list also needs at
    /// least three elements.
    /// </summary>
    public List<Text> conditionString;
    public GameObject itemArea;
    public GameObject dataObject;
    public GameObject perfectText;
    public GameObject continueText;
    public Text title;
    /// <summary>
    /// Snapshot copies of the team heroes built by showHeroData; each is a new object holding only
    /// id, exp, rank and star.
    /// </summary>
    public List<HeroDBEntity> heroList = new List<HeroDBEntity>();
    public List<MerchantDBEntity> merchantList;
    /// <summary>
    /// Taken from DataManager by switchFunctions; the tap handler and showItem read its
    /// gainItemList, so in normal and coop modes they rely on it being set.
    /// </summary>
    public VictoryCampaignStageResponse normalModeResponse;
    public FinishFarQuestResponse farQuestResponse;
    public ArenaFinishFightResponse arenaResponse;
    public RaidBossDBEntity raidBoss;
    /// <summary>
    /// Normal fight data; the coop overload of setData also stores its data here, so code on the
    /// normal path serves coop fights too.
    /// </summary>
    public Dorvimex.Game.IngameData.NormalFightData m_normalFightData;
    public Dorvimex.Game.IngameData.FarQuestFightData m_farQuestFightData;
    public Dorvimex.Game.IngameData.ArenaFightData m_arenaFightData;
    public Dorvimex.Game.IngameData.CoopFightData m_coopFightData;
    /// <summary>
    /// Mode chosen by setData; every display, resend and commit step branches on it.
    /// </summary>
    public BattleContorller.GameMode m_ingameMode;

    #region Singleton Pattern
    private static UI_NewBattleResultWin m_instance = null;
    /// <summary>
    /// Lazily fetched from the main UI manager on first access and cached until OnDestroy clears
    /// it.
    /// </summary>
    public static UI_NewBattleResultWin Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewBattleResultWin>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Clearing the cached instance makes the next Instance access fetch the panel again instead of
    /// returning a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        m_instance = null;
    }
    #endregion

    /// <summary>
    /// Flow marker: "WaitingForResponse", empty after the response arrives, "RaidResult",
    /// "ShowHero", "ShowData" or "Done"; Update and OnPointerDown act on these exact strings.
    /// </summary>
    private string state = "WaitingForResponse";
    private List<ItemDBEntity> itemList = new List<ItemDBEntity>();
    private List<GameObject> itemObject = new List<GameObject>();
    /// <summary>
    /// Collects a bare HeroDBEntity, holding only the hero id, for each full-hero reward item
    /// handled in showItem.
    /// </summary>
    private Stack<HeroDBEntity> newHeroList = new Stack<HeroDBEntity>();
    public ItemObject goldObject;
    public ItemObject expObject;
    /// <summary>
    /// Result of examineRetryButton; true only when the campaign stage can be entered again and the
    /// fight has no raid boss.
    /// </summary>
    public bool shouldRetryButtonActive = false;
    /// <summary>
    /// Seconds spent waiting for the response; Update advances it and resets it to 0 after 10
    /// seconds.
    /// </summary>
    public float responseTimeOut = 0;
    /// <summary>
    /// Set once the first resend (after 2.5 s) has been sent; Initialize clears it. secondResend
    /// does the same for the 5 s resend.
    /// </summary>
    public bool firstResend = false;
    public bool secondResend = false;
    /// <summary>
    /// Set by every setData overload; switchFunctions treats normal and coop responses only while
    /// it is true.
    /// </summary>
    private bool joinHeroChecked = false;
    private bool isPerfect = false;
    /// <summary>
    /// isCoop and isHostClient limit hero exp bars, clear animation and level-up checks to non-coop
    /// fights or the coop host.
    /// </summary>
    private bool isCoop = false;
    private bool isHostClient = false;
    /// <summary>
    /// Countdown in seconds before showData replaces the hero view automatically.
    /// </summary>
    private float showHeroTime = 0;

    //for retry normal campaign
    private Dorvimex.Game.Entity.EnterCampaignStageGOP enterStageGOP;

    /// <summary>
    /// A tap in "ShowHero" skips the countdown and goes straight to the data view. A tap in any
    /// state other than waiting applies the battle result to the player data, refreshes the UI and
    /// closes the panel.
    /// </summary>
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (state == "ShowHero")
        {
            showData();
            state = "ShowData";
        }
        else if (state != "WaitingForResponse")
        {
            //save star
            int prevStar = 0;
            // The star count is read before the victory operation runs, so clearAnimation receives
            // the stage's star count before this win is applied.
            if (m_ingameMode == BattleContorller.GameMode.NormalFight || m_ingameMode == BattleContorller.GameMode.CoopFight)
            {
                prevStar = DataManager.Instance.GetPlayerData.starContainer.getData(m_normalFightData.episodeId, m_normalFightData.chapterData.chapterId, m_normalFightData.stageData.stageId, DataManager.Instance.GetPlayerData).star;

                // Levels are recorded before the victory operation so they can be compared
                // afterwards; a hero id appearing twice in the team would make Add throw.
                Dictionary<int, int> preHeroLevel = new Dictionary<int, int>();
                foreach (var hero in m_normalFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, false))
                {
                    preHeroLevel.Add(hero.heroId, hero.levelData.level);
                }

                // Applies the victory to the local player data; hero levels are only raised after
                // this call, which is why the comparison loop follows it.
                VictoryCampaignStageGOP normalGOP = new VictoryCampaignStageGOP(m_normalFightData, isCoop, isHostClient);
                normalGOP.execute(DataManager.Instance.GetPlayerData);

                //do FA after GOP finish, to ensure the hero level is up
                Dictionary<int, int> dicLevelUpHero = new Dictionary<int, int>();
                foreach (var hero in m_normalFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, false))
                {
                    // Example: a hero at level 5 before and level 7 after is stored with a gain of
                    // 2, which is later sent as metric Value15 "2".
                    if (hero.levelData.level != preHeroLevel[hero.heroId])
                    {
                        dicLevelUpHero.Add(hero.heroId, hero.levelData.level - preHeroLevel[hero.heroId]);
                    }
                }

                foreach (var levelupPair in dicLevelUpHero)
                {
                    // A new dimension set is fetched for each levelled hero, so each event gets
                    // its own stage, hero id, path, action and method entries.
                    Dictionary<DimensionName, string> dimensions = DataManager.Instance.GetDimensionDic();
                    dimensions.Add(DimensionName.Value1, m_normalFightData.stageData.ID);
                    dimensions.Add(DimensionName.Value9, levelupPair.Key.ToString());
                    // Maps the episode id to an analytics path; an unrecognised id leaves Path
                    // unset and the event is still logged.
                    switch (m_normalFightData.episodeId)
                    {
                        case "Normal":
                            dimensions.Add(DimensionName.Path, PathName.PVE_Normal.ToString());
                            break;
                        case "Elite":
                            dimensions.Add(DimensionName.Path, PathName.PVE_Elite.ToString());
                            break;
                        case "GoldOrExp":
                            dimensions.Add(DimensionName.Path, PathName.PVE_GoldorExp.ToString());
                            break;
                        case "GuildDungeon":
                            dimensions.Add(DimensionName.Path, PathName.PVE_Guild.ToString());
                            break;
                        case "RaidBoss":
                            dimensions.Add(DimensionName.Path, PathName.PVE_RaidBoss.ToString());
                            break;
                        case "Weekday":
                            dimensions.Add(DimensionName.Path, PathName.Weekday.ToString());
                            break;
                        case "ExtraCampaign":
                            dimensions.Add(DimensionName.Path, PathName.ExtraCampaign.ToString());
                            break;
                        default: //unknow scenario
                            break;
                    }

                    dimensions.Add(DimensionName.Action, "Gain");

                    dimensions.Add(DimensionName.Method, "VictoryCampaignStageOperation");

                    Dictionary<MetricName, string> metrics = new Dictionary<MetricName, string>();
                    metrics.Add(MetricName.Value15, levelupPair.Value.ToString());

                    // The event label carries the hero id and the value carries the number of
                    // levels gained.
                    GoogleAnalyticsV4.instance.LogEvent("Hero", "LevelUp", "HeroID:" + levelupPair.Key, (long)levelupPair.Value, dimensions, metrics);
                }

                //check merchant status
                UI_NewMerchantAppear.CheckAndAddToQueue();

                //execute GainItemGOP
                foreach (var item in normalModeResponse.gainItemList)
                {
                    // Each reward item from the server response is added to the player data
                    // through its own gain operation, in list order.
                    GainItemGOP gain = new GainItemGOP(item);
                    gain.execute(DataManager.Instance.GetPlayerData);
                }

                // The level queue is emptied once the rewards are applied, if DataManager holds
                // one.
                if (DataManager.Instance.levelQueue != null)
                {
                    DataManager.Instance.levelQueue.Clear();
                }
            }
            else if (m_ingameMode == BattleContorller.GameMode.FarQuest)
            {
                // Far quest results are committed by a single finish operation on the stored far
                // quest fight data.
                FinishFarQuestGOP farQuestGOP = new FinishFarQuestGOP(m_farQuestFightData);
                farQuestGOP.execute(DataManager.Instance.GetPlayerData);
            }
            else if (m_ingameMode == BattleContorller.GameMode.PVP)
            {
                // Arena results are committed by handing the stored finish-arena response back to
                // DataManager.
                var response = DataManager.Instance.finishArenaResponse;
                DataManager.Instance.recieveArenaResponse(response);
            }

            // Marks the UI manager as done before any clear animation or resource refresh runs.
            UI_MainUIManager.Instance.uiManagerState = UIManagerState.Done;
            // The campaign clear animation plays only for a won normal fight, or for a won coop
            // fight on the host client.
            if (m_ingameMode == BattleContorller.GameMode.NormalFight && m_normalFightData.isWin)
            {
                UI_NewCampaignPanel.Instance.clearAnimation(m_normalFightData, prevStar);
            }
            else if (m_ingameMode == BattleContorller.GameMode.CoopFight && m_normalFightData.isWin && isHostClient)
            {
                UI_NewCampaignPanel.Instance.clearAnimation(m_normalFightData, prevStar);
            }
            UI_MainUIManager.Instance.RenewResourcesPanelAction();
            // Closes the panel once the result has been committed.
            Hide(false);
        }
    }

    /// <summary>
    /// Resets the panel for a new result: zero-quantity gold and hero exp items, the waiting state,
    /// both resend flags, the timeout and the raid boss.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        goldObject.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID, 0));
        expObject.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_HERO_EXP_ID, 0));
        state = "WaitingForResponse";
        firstResend = false;
        secondResend = false;
        responseTimeOut = 0;
        raidBoss = null;
    }

    /// <summary>
    /// Stores normal fight data and mode, checks whether a retry is possible, and marks the fight
    /// as non-coop.
    /// </summary>
    public void setData(Dorvimex.Game.IngameData.NormalFightData data, BattleContorller.GameMode mode)
    {
        m_ingameMode = mode;
        m_normalFightData = data;
        examineRetryButton(data, mode);
        joinHeroChecked = true;
        isCoop = false;
        isHostClient = false;
    }

    /// <summary>
    /// Coop data is stored both as coop data and as normal fight data, so the normal-mode code
    /// paths also work for coop fights.
    /// </summary>
    public void setData(Dorvimex.Game.IngameData.CoopFightData data, BattleContorller.GameMode mode)
    {
        m_ingameMode = mode;
        m_normalFightData = data;
        m_coopFightData = data;
        examineRetryButton(data, mode);
        joinHeroChecked = true;
        isCoop = true;
        isHostClient = data.isHostClient;
    }

    /// <summary>
    /// Far quest data is stored on its own; m_normalFightData keeps whatever an earlier setData
    /// call left in it.
    /// </summary>
    public void setData(Dorvimex.Game.IngameData.FarQuestFightData data, BattleContorller.GameMode mode)
    {
        m_ingameMode = mode;
        m_farQuestFightData = data;
        joinHeroChecked = true;
        examineRetryButton(data, mode);
        isCoop = false;
        isHostClient = false;
    }

    /// <summary>
    /// Arena data is stored on its own; like the far quest overload it marks the fight as non-coop.
    /// </summary>
    public void setData(Dorvimex.Game.IngameData.ArenaFightData data, BattleContorller.GameMode mode)
    {
        m_ingameMode = mode;
        m_arenaFightData = data;
        joinHeroChecked = true;
        examineRetryButton(data, mode);
        isCoop = false;
        isHostClient = false;
    }    

    /// <summary>
    /// Decides whether a retry may be offered by building an enter-stage operation for the same
    /// stage and team and checking it against the player data. Only normal and coop modes can
    /// qualify.
    /// </summary>
    public virtual void examineRetryButton(Dorvimex.Game.IngameData.FightDataBase fightData, BattleContorller.GameMode mode)
    {
        if (mode == BattleContorller.GameMode.NormalFight || mode == BattleContorller.GameMode.CoopFight)
        {
            try
            {
                Dorvimex.Game.IngameData.NormalFightData normalFight = null;
                if (mode == BattleContorller.GameMode.NormalFight)
                {
                    // If the data is not a NormalFightData, the as-cast yields null, the next line
                    // throws, and the catch leaves retry disabled.
                    normalFight = (fightData as Dorvimex.Game.IngameData.NormalFightData);
                    enterStageGOP = new Dorvimex.Game.Entity.EnterCampaignStageGOP(normalFight.id, normalFight.playerHeroTeam, true, true);
                }
                else if (mode == BattleContorller.GameMode.CoopFight)
                {
                    var coopFight = (fightData as Dorvimex.Game.IngameData.CoopFightData);
                    normalFight = coopFight;
                    // The coop version of the enter-stage operation also takes the coop flag and
                    // whether this client is the host.
                    enterStageGOP = new Dorvimex.Game.Entity.EnterCampaignStageGOP(normalFight.id, normalFight.playerHeroTeam, true, true, true, coopFight.isHostClient);
                }

                GameOPResultCode gopResult = enterStageGOP.checkChapterAndStage(DataManager.Instance.GetPlayerData);

                // The retry flag follows the general success of the chapter and stage check.
                shouldRetryButtonActive = gopResult.IsGeneralSuccsess();
                // Fights against a raid boss never offer a retry, even if the stage check
                // succeeds.
                if (normalFight.raidBoss != null)
                {
                    shouldRetryButtonActive = false;
                }
            }
            catch (System.Exception)
            {
                shouldRetryButtonActive = false;
            }
        }
        else
        {
            shouldRetryButtonActive = false;
        }

    }

    /// <summary>
    /// Called every frame while waiting. It polls DataManager for the mode's response and, once one
    /// is present, logs analytics and moves the panel out of the waiting state.
    /// </summary>
    private void switchFunctions()
    {
        // The groups are hidden on every call, so nothing shows until the response has been
        // handled.
        heroGroup.SetActive(false);
        dataGroup.SetActive(false);
        continueText.SetActive(false);

        if (m_ingameMode == BattleContorller.GameMode.NormalFight || m_ingameMode == BattleContorller.GameMode.CoopFight)
        {
            UI_MainUIManager.Instance.uiManagerState = UIManagerState.AvoidTutorial;
            // If the response is still null, or joinHeroChecked is false, nothing else runs and
            // the state stays waiting for the next frame.
            normalModeResponse = DataManager.Instance.victoryCampaignResponse;
            if (normalModeResponse != null && joinHeroChecked)
            {
                string heroIDArray = string.Empty;

                // Builds a comma-separated id list: team heroes 101, 205 and 330 give
                // "101,205,330".
                foreach (var hero in m_normalFightData.playerHeroTeam.getHeroExcelList())
                {
                    if (heroIDArray != string.Empty)
                    {
                        heroIDArray += ",";
                    }
                    heroIDArray += hero.id;
                }

                Dictionary<DimensionName, string> dimensions = DataManager.Instance.GetDimensionDic();
                dimensions.Add(DimensionName.Value1, m_normalFightData.stageData.ID);

                switch (m_normalFightData.episodeId)
                {
                    case "Normal":
                        dimensions.Add(DimensionName.Path, PathName.PVE_Normal.ToString());
                        break;
                    case "Elite":
                        dimensions.Add(DimensionName.Path, PathName.PVE_Elite.ToString());
                        break;
                    case "GoldOrExp":
                        dimensions.Add(DimensionName.Path, PathName.PVE_GoldorExp.ToString());
                        break;
                    case "GuildDungeon":
                        dimensions.Add(DimensionName.Path, PathName.PVE_Guild.ToString());
                        break;
                    case "RaidBoss":
                        dimensions.Add(DimensionName.Path, PathName.PVE_RaidBoss.ToString());
                        break;
                    case "Weekday":
                        dimensions.Add(DimensionName.Path, PathName.Weekday.ToString());
                        break;
                    case "ExtraCampaign":
                        dimensions.Add(DimensionName.Path, PathName.ExtraCampaign.ToString());
                        break;
                    default: //unknow scenario
                        break;
                }

                dimensions.Add(DimensionName.Method, "VictoryCampaignStageOperation");

                // The loss dimensions are copied before Action is added, so the gain set and the
                // loss set differ only in their Action value.
                Dictionary<DimensionName, string> dimensionsLose = new Dictionary<DimensionName, string>(dimensions);

                dimensions.Add(DimensionName.Action, "Gain");
                dimensionsLose.Add(DimensionName.Action, "Delete");
                foreach (var item in normalModeResponse.gainItemList)
                {
                    // Full-hero and hero soul gem rewards each get their own event, built on a
                    // copy of the gain dimensions with the hero id in Value9.
                    if (item.excelData.itemType == ItemType.FullHero)
                    {
                        //FullHeroDelete
                        Dictionary<DimensionName, string> dimensionsHeroDelete = new Dictionary<DimensionName, string>(dimensions);
                        var baseId = item.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                        dimensionsHeroDelete.Add(DimensionName.Value9, baseId.ToString());

                        Dictionary<MetricName, string> metricsPopStar = new Dictionary<MetricName, string>();

                        var heroData = HeroExcelManager.Instance.GetDataByID(baseId);
                        // A full-hero reward is valued at the summon price of the hero's starting
                        // star.
                        var starData = HeroStarPriceExcelManager.Instance.GetDataByID(heroData.startingStar);
                        metricsPopStar.Add(MetricName.Value13, starData.summonPrice.ToString());

                        GoogleAnalyticsV4.instance.LogEvent("BattleResultDelete", m_normalFightData.isWin ? "Win" : "Lose", m_normalFightData.stageData.ID, (long)m_normalFightData.star, dimensionsHeroDelete, metricsPopStar);
                    }
                    else if (item.excelData.itemType == ItemType.HeroSoulGem)
                    {
                        //Hero souls
                        Dictionary<DimensionName, string> dimensionsHeroSoulGemDelete = new Dictionary<DimensionName, string>(dimensions);
                        dimensionsHeroSoulGemDelete.Add(DimensionName.Value9, item.excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue.ToString());
                        Dictionary<MetricName, string> metricsItem = new Dictionary<MetricName, string>();
                        // For soul gems the metric holds the quantity received rather than a
                        // price.
                        metricsItem.Add(MetricName.Value13, item.quantity.ToString());

                        GoogleAnalyticsV4.instance.LogEvent("BattleResultDelete", m_normalFightData.isWin ? "Win" : "Lose", m_normalFightData.stageData.ID, (long)m_normalFightData.star, dimensionsHeroSoulGemDelete, metricsItem);
                    }
                }
                // Value9 is added only after the loop; if it were added before, the per-item
                // copies would already contain it and their own Add of Value9 would throw.
                dimensions.Add(DimensionName.Value9, heroIDArray);

                // Reward metrics are built from the whole gain list, including the hero items
                // logged above.
                var metricsRewards = Utility.GetMetricDicByItemList(normalModeResponse.gainItemList, true);

                Dictionary<MetricName, string> metricsStamina = new Dictionary<MetricName, string>();
                // Stamina is logged as a negative cost: a stage with total energy 6 gives "-6".
                metricsStamina.Add(MetricName.Value7, (-1 * m_normalFightData.stageData.totalEnergy).ToString());

                GoogleAnalyticsV4.instance.LogEvent("BattleResultGain", m_normalFightData.isWin ? "Win" : "Lose", m_normalFightData.stageData.ID, (long)m_normalFightData.star, dimensions, metricsRewards);
                GoogleAnalyticsV4.instance.LogEvent("BattleResultDelete", m_normalFightData.isWin ? "Win" : "Lose", m_normalFightData.stageData.ID, (long)m_normalFightData.star, dimensionsLose, metricsStamina);

                merchantList = normalModeResponse.merchantList;
                raidBoss = normalModeResponse.raidBoss;
                // Clearing state ends the waiting loop in Update. The raid branch or showHeroData
                // below then sets the next state.
                state = string.Empty;

                // Raid boss fights show the raid result panel instead of the hero view. Their
                // state "RaidResult" lets the next tap on this panel commit the result.
                if (m_normalFightData.raidBoss != null)
                {
                    state = "RaidResult";
                    UI_RaidBossResult.Instance.setData(m_normalFightData, false);
                    UI_RaidBossResult.Instance.Show(true);
                    UI_RaidBossResult.Instance.playAnimation();
                }
                else
                {
                    showHeroData();
                }

                //update mission count
                if (normalModeResponse.raidBoss != null)
                {
                    // The mission credited depends on whose raid boss it was: the player's own
                    // boss counts toward its level and activity, another player's counts one
                    // victory.
                    if (raidBoss.playerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
                    {
                        DataManager.Instance.GetPlayerData.missionController.addMissionCount(MissionRequireType.TargetRaidBossLevel, raidBoss.level, raidBoss.activityId);
                    }
                    else
                    {
                        DataManager.Instance.GetPlayerData.missionController.addMissionCount(MissionRequireType.VictoryOtherPlayerRaidboss, 1, string.Empty);
                    }

                }
            }
        }
        else if (m_ingameMode == BattleContorller.GameMode.FarQuest)
        {
            // When the far quest response arrives, state is cleared but no hero view is opened, so
            // the next tap commits the result directly.
            farQuestResponse = DataManager.Instance.finishFarQuestResponse;
            if (farQuestResponse != null)
            {
                string heroIDArray = string.Empty;

                foreach (var hero in m_farQuestFightData.playerHeroTeam.getHeroExcelList())
                {
                    if (heroIDArray != string.Empty)
                    {
                        heroIDArray += ",";
                    }
                    heroIDArray += hero.id;
                }

                Dictionary<DimensionName, string> dimensions = DataManager.Instance.GetDimensionDic();
                dimensions.Add(DimensionName.Value9, heroIDArray);
                dimensions.Add(DimensionName.Path, PathName.BattleResultFarQuest.ToString());

                dimensions.Add(DimensionName.Method, "FinishFarQuestOperation");
                // The far quest progress value is sent as the event value.
                GoogleAnalyticsV4.instance.LogEvent("FarQuestBattleResult", m_farQuestFightData.isWin ? "Win" : "Lose", "FarQuest", (long)m_farQuestFightData.farQuestProgress, dimensions);
                state = string.Empty;
            }
        }
        else if(m_ingameMode == BattleContorller.GameMode.PVP)
        {
            // Arena works like far quest: state is cleared once the response is present, the next
            // tap commits, and the event value is always 0.
            arenaResponse = DataManager.Instance.finishArenaResponse;
            if (arenaResponse != null)
            {
                state = string.Empty;
                string heroIDArray = string.Empty;

                foreach (var hero in m_arenaFightData.playerHeroTeam.getHeroExcelList())
                {
                    if (heroIDArray != string.Empty)
                    {
                        heroIDArray += ",";
                    }
                    heroIDArray += hero.id;
                }

                Dictionary<DimensionName, string> dimensions = DataManager.Instance.GetDimensionDic();
                dimensions.Add(DimensionName.Value9, heroIDArray);
                dimensions.Add(DimensionName.Path, PathName.BattleResultArena.ToString());

                dimensions.Add(DimensionName.Method, "FinishArenaOperation");
                GoogleAnalyticsV4.instance.LogEvent("ArenaBattleResult", m_arenaFightData.isAttackerWin ? "Win" : "Lose", "Arena", 0, dimensions);
            }
        }
    }
    /// <summary>
    /// Shows the team heroes before the battle result is applied. It copies each hero's id, exp,
    /// rank and star into new objects and feeds them to the display slots, then starts the 2-second
    /// hero view.
    /// </summary>
    public void showHeroData()
    {
        perfectText.SetActive(false);
        heroGroup.SetActive(true);

        List<HeroDBEntity> previousHeroList = new List<HeroDBEntity>();
        heroList.Clear();

        // GuildDungeon reads its team from the normal fight data, as normal and coop fights do.
        if (m_ingameMode == BattleContorller.GameMode.NormalFight || m_ingameMode == BattleContorller.GameMode.CoopFight || m_ingameMode == BattleContorller.GameMode.GuildDungeon)
        {
            previousHeroList = m_normalFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, true);
        }
        else if (m_ingameMode == BattleContorller.GameMode.FarQuest)
        {
            previousHeroList = m_farQuestFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, true);
        }
        else if (m_ingameMode == BattleContorller.GameMode.PVP)
        {
            previousHeroList = m_arenaFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, true);
        }

        // Copies are separate objects, so later changes to the team's hero entities, such as the
        // victory operation run on a tap, do not alter this snapshot.
        for (int i = 0; i < previousHeroList.Count; i++)
        {
            HeroDBEntity hero = new HeroDBEntity();
            hero.heroId = previousHeroList[i].heroId;
            hero.exp = previousHeroList[i].exp;
            hero.rank = previousHeroList[i].rank;
            hero.star = previousHeroList[i].star;
            heroList.Add(hero);
        }

        // Slots beyond the team size are deactivated; if the team were larger than the slot array,
        // the extra heroes would not be shown.
        for (int i = 0; i < heroObject.Length; i++)
        {
            if (i < heroList.Count)
            {
                Sprite spriteFull;
                Sprite iconPic;

                ImageLoader.LoadHeroIconAndFrame(heroList[i].rankEntity.heroIcon, heroList[i].rankDataEntity.framePic, out spriteFull, out iconPic);
                heroObject[i].init(heroList[i]);                

                heroObject[i].setIcon(spriteFull, iconPic);
                
                // Exp bars are computed only for non-coop fights or the coop host, always from
                // m_normalFightData.
                if (isCoop == false || ( isCoop && isHostClient))
                {
                    heroObject[i].calcExpAndFillAmount(m_normalFightData, heroList[i]);
                }
            }
            else
            {
                heroObject[i].gameObject.SetActive(false);
            }
        }

        // The hero view stays for 2 seconds unless a tap ends it sooner; Update counts this down.
        state = "ShowHero";
        showHeroTime = 2f;
    }

    /// <summary>
    /// Switches from the hero view to the data view and fills it with the fight data of the current
    /// mode, then sets the reward title and stars.
    /// </summary>
    public void showData()
    {
        heroGroup.SetActive(false);
        dataGroup.SetActive(true);
        if (m_ingameMode == BattleContorller.GameMode.NormalFight)
        {
            winData.init(m_normalFightData, m_ingameMode);
        }
        else if (m_ingameMode == BattleContorller.GameMode.CoopFight)
        {
            winData.init(m_coopFightData, m_ingameMode);
        }
        else if (m_ingameMode == BattleContorller.GameMode.FarQuest)
        {
            winData.init(m_farQuestFightData, m_ingameMode);
        }
        else if (m_ingameMode == BattleContorller.GameMode.PVP)
        {
            winData.init(m_arenaFightData, m_ingameMode);
        }
        title.text = PanelContentExcelManager.GetContentText("BattleResult_TitleReward");
        showStar();
    }

    /// <summary>
    /// Shows the three stars and rule texts, always from m_normalFightData. isPerfect starts true
    /// and becomes false at the first empty star.
    /// </summary>
    public void showStar()
    {
        isPerfect = true; 
        List<bool> starStatus = new List<bool>();
        starStatus.Add(m_normalFightData.star1);
        starStatus.Add(m_normalFightData.star2);
        starStatus.Add(m_normalFightData.star3);

        // Example: flags true, false, true give fill, empty, fill; isPerfect ends false, so the
        // perfect text stays hidden.
        for (int i = 0; i < starStatus.Count; i++)
        {
            if (starStatus[i])
            {
                stars[i].GetComponent<Image>().sprite = starFill;
            }
            else
            {
                stars[i].GetComponent<Image>().sprite = starEmpty;
                isPerfect = false;
            }
        }

        if (isPerfect)
        {
            perfectText.SetActive(true);
        }

        conditionString[0].text = m_normalFightData.stageData.campaignStarRule1.getDisplayString;
        conditionString[1].text = m_normalFightData.stageData.campaignStarRule2.getDisplayString;
        conditionString[2].text = m_normalFightData.stageData.campaignStarRule3.getDisplayString;
    }

    /// <summary>
    /// For normal and coop fights, builds one hidden item slot per displayed reward except gold,
    /// then reveals them after a short delay. It may show the level-up popup and offers to add the
    /// helping player as a friend before marking the panel done.
    /// </summary>
    public void showItem()
    {
        if (m_ingameMode == BattleContorller.GameMode.NormalFight || m_ingameMode == BattleContorller.GameMode.CoopFight)
        {
            ListTool.resetList(itemObject);
            itemList = UtilitiesFunctions.getDisplayItemList(normalModeResponse.gainItemList, DataManager.Instance.GetPlayerData);

            ItemDBEntity gold = null;
            // If the display list held more than one gold entry, only the last one found would be
            // removed.
            foreach (var item in itemList)
            {
                if (item.itemId == GameDefinitions.Instance.ITEM_GOLD_ID)
                {
                    gold = item;
                }
            }
            if (gold != null) { itemList.Remove(gold); }

            for (int i = 0; i < itemList.Count; i++)
            {
                // Each item is created inactive so the whole set is revealed together by
                // DelayShowItem.
                GameObject item = UI_PrefabLoader.Load(PrefabName.BattleResultItem, itemArea, this.GetType());
                item.SetActive(false);
                itemObject.Add(item);

                ItemObject itemObj = item.GetComponent<ItemObject>();

                itemObj.setItem(itemList[i]);
                itemObj.setDisplayParameter(true, true, true, true);
                itemObj.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);

                // Full-hero rewards also push a bare hero holding the reward's hero id onto
                // newHeroList.
                if (itemList[i].excelData.itemType == ItemType.FullHero)
                {
                    ItemAttribute attribute = itemList[i].excelData.itemAttributes[AttributeType.ItemHero];
                    HeroDBEntity hero = new HeroDBEntity();
                    hero.heroId = attribute.baseValue;
                    newHeroList.Push(hero);
                }
            }

            StartCoroutine(DelayShowItem());

            //check level up
            if (isCoop == false || (isCoop && isHostClient))
            {
                // Level-up check: with current exp 80, stage player exp 30 and next-level exp 100,
                // the sum 110 reaches 100, so on a win the level-up popup opens.
                if (m_normalFightData != null && DataManager.Instance.GetPlayerData.playerDBEntity.levelData.currentExp + m_normalFightData.stageData.playerExp >= DataManager.Instance.GetPlayerData.playerDBEntity.levelData.nextLevelExp && m_normalFightData.isWin)
                {
                    PlayerDBEntity playerLevelUp = new PlayerDBEntity();
                    // A temporary player entity with the summed total exp supplies the new level,
                    // so the popup can show old and new level data.
                    playerLevelUp.exp = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.totalExp + m_normalFightData.stageData.playerExp;

                    dataObject.GetComponent<UI_BattleWinData>().resetLevel(playerLevelUp.levelData.level.ToString());

                    DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData> data = new DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>();
                    data.item1 = DataManager.Instance.GetPlayerData.playerDBEntity.levelData;
                    data.item2 = playerLevelUp.levelData;
                    UI_PlayerLevelUpPopUp.Instance.Show(data);
                }
            }
            UI_MainUIManager.Instance.uiManagerState = UIManagerState.Done;
        }

        // A positive friendId that is not among the current friend keys triggers a yes/no prompt
        // to send a friend request.
        if (m_normalFightData != null && m_normalFightData.friendId > 0)
        {
            List<int> playerKeyList = new List<int>();
            foreach (var friend in DataManager.Instance.friendList)
            {
                playerKeyList.Add(friend.Key.playerKey);
            }
            if (!playerKeyList.Contains(m_normalFightData.friendId))
            {
                UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo, onClickAddFriendConfirm, onClickAddFriendCancel, "AddFriend_AfterBattle");
            }
        }

        continueText.SetActive(true);
        // "Done" is neither waiting nor "ShowHero", so the next tap commits the result and closes
        // the panel.
        state = "Done";
    }

    /// <summary>
    /// Waits two end-of-frame points, then activates every child of the item area, including any
    /// children already there.
    /// </summary>
    IEnumerator DelayShowItem()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        foreach (Transform trs in itemArea.transform)
        {
            trs.gameObject.SetActive(true); ;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While waiting, one resend is made after 2.5 seconds and another after 5 seconds. At 10
        // seconds the timer resets and the UI manager's time-out handler runs. The resend flags
        // are not cleared, so later waiting cycles only repeat the time-out.
        if (state == "WaitingForResponse")
        {
            responseTimeOut += Time.deltaTime;
            if (responseTimeOut > 2.5f && !firstResend)
            {
                firstResend = true;
                resendRequest();
            }
            if (responseTimeOut > 5f && !secondResend)
            {
                secondResend = true;
                resendRequest();
            }
            if (responseTimeOut >= 10f)
            {
                responseTimeOut = 0;

                UI_MainUIManager.Instance.LoadingTimeOutFunc();
            }

            // switchFunctions runs on every waiting frame, so the view changes on the first frame
            // the response appears in DataManager.
            switchFunctions();
        }
        else if (state == "ShowHero")
        {
            // Counts the hero view down each frame and moves to the data view once the time is
            // used up.
            if (showHeroTime > 0)
            {
                showHeroTime -= Time.deltaTime;
            }
            else
            {
                showData();
                state = "ShowData";
            }
        }
    }

    /// <summary>
    /// Re-sends the stored finish request for the current mode if one exists. No branch exists for
    /// arena mode, so arena fights are never re-sent.
    /// </summary>
    private void resendRequest()
    {
        if (m_ingameMode == BattleContorller.GameMode.NormalFight || m_ingameMode == BattleContorller.GameMode.CoopFight)
        {
            if (DataManager.Instance.victoryCampaignRequest != null)
            {
                DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.victoryCampaignRequest, false);
            }
        }
        else if (m_ingameMode == BattleContorller.GameMode.FarQuest)
        {
            if (DataManager.Instance.finishFarQuestRequest != null)
            {
                // Far quest and guild dungeon register the campaign callback before sending again;
                // normal and coop resends send without it.
                DataManager.Instance.registerCampaignCallback();
                DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.finishFarQuestRequest, false);
            }
        }
        else if (m_ingameMode == BattleContorller.GameMode.GuildDungeon)
        {
            if (DataManager.Instance.setGuildDungeonCheckPointRequest != null)
            {
                DataManager.Instance.registerCampaignCallback();
                DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.setGuildDungeonCheckPointRequest, false);
            }
        }
    }

    #region IBlackGroundOnClick
    /// <summary>
    /// A background click only hides the panel; the commit steps in OnPointerDown do not run on
    /// this path.
    /// </summary>
    public void BlackBackground_OnClick()
    {
        Hide(true);
    }
    #endregion

    #region Item OnPointer
    /// <summary>
    /// Opens an item tooltip at the pressed item, trying the sides in order: top, right, left,
    /// centre of the item, then centre of the screen.
    /// </summary>
    public void DropItem_OnPointerDown(ItemObject itemObj)
    {
        RectTransform rtfItemObj = itemObj.GetComponent<RectTransform>();
        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = itemObj.item;
        NewToolTip.instance.Show(rtfItemObj, content, new List<ToolTipSide>() { ToolTipSide.Top, ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
    }

    /// <summary>
    /// Releasing the pointer closes every open tooltip.
    /// </summary>
    public void DropItem_OnPointerUp(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }
    #endregion

    /// <summary>
    /// Sends a friend request to the fight's friend id, with clickAddFriendCallback handling the
    /// reply, and closes the prompt.
    /// </summary>
    public void onClickAddFriendConfirm()
    {
        AddFriendClientRequest addFriendRequest = new AddFriendClientRequest(null, m_normalFightData.friendId, clickAddFriendCallback);
        addFriendRequest.doGopSendRequest();

        UI_YesOrNoPopUp.Instance.Hide(false);
    }

    public void onClickAddFriendCancel()
    {
        UI_YesOrNoPopUp.Instance.Hide(false);
    }

    /// <summary>
    /// Shows the server's result for the friend request as alert text for 1.5 seconds.
    /// </summary>
    public void clickAddFriendCallback(AddFriendResponse response)
    {
        TextAlertSystem.Instance.Show(response.result, 1.5f);
    }
}
