/*
 * Lets the player build a battle team from their heroes and submits it before a fight starts. A
 * loaded config gives the fight data, and the battle type derived from it picks the button, the
 * friend option, the saved team slot and the entry request. RenewData loads the saved team into
 * currentTeam and draws it in the lower slots, then rebuilds the upper grid of owned heroes,
 * filtered by attribute tab and stage rules and sorted. Clicks in either list edit currentTeam and
 * redraw, and upperHeroTable keeps the grid's selection hints matched to currentTeam. Go stores
 * the team locally and on the server, then sends the battle-specific request whose callback enters
 * the scene or shows the error.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon;
using Dorvimex.Game.Photon.Operations;

public class UI_TeamArrangePanel : MultiUIPanelBase {
    //=========================================================
    //static member
    //---------------------------------------------------------
    static UI_TeamArrangePanel m_instance;
    /// <summary>
    /// Awake sets the cached instance and OnDestroy clears it; while it is unset, the first access
    /// asks the main UI manager for the panel.
    /// </summary>
    public static UI_TeamArrangePanel Instance {//instance는 여전히 MainUI에서 찾아오는게 맞다. 왜냐면 MainUI 에서 instance를 찾아오는게 맞다.
        get {
            if (null == m_instance) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_TeamArrangePanel>();
            }
            return m_instance;
        }
    }
    void Awake() {
        m_instance = this;
    }
    void OnDestroy() {
        m_instance = null;
    }
    //=========================================================
    //Unity native function
    //---------------------------------------------------------
    public override void Initialize() {
        base.Initialize();
    }
    //=========================================================
    //public member
    //---------------------------------------------------------
    public Text BattlePoint;

    public GameObject OKButton;
    public GameObject GoButton;
    //=========================================================
    //member
    //---------------------------------------------------------
    public NewTabGroup tabGroup;
    public Text txt_SortButton;
    public GridLayoutGroup heroGrid;
    public Color HeroIsSelectColor = Color.grey;
    public Color HeroIsDeadColor = Color.grey;

    public FightDataBase m_fightData;
    public HeroSortCategory m_sortType;
    public BattleType m_battleType;
    
    /// <summary>
    /// Chosen in OnLoadConfig: FarQuest only for FarQuest_Normal battles, Common for every other
    /// type; passed to each hero item when it is drawn.
    /// </summary>
    TeamArrangePanel_SItem.ShowType sItemShowType;

    /// <summary>
    /// Set in OnLoadConfig, and true only for the four normal stage battle types when the stage
    /// allows friends. It decides whether storeHeroList attaches a mercenary and whether the
    /// leader-list button opens friend selection instead of starting the battle.
    /// </summary>
    public bool shouldInviteFriend;

    /// <summary>
    /// OnLoadConfig reads these parameters by index, sort type at 0 and fight data at 1, so the
    /// order here and there must change together.
    /// </summary>
    public UIWidgetConfig CreateConfig(HeroSortCategory sortType, FightDataBase fightData) {
        UIWidgetConfig config = new UIWidgetConfig(this);

        config.paramList.Add(sortType);
        config.paramList.Add(fightData);

        return config;
    }
    protected override void OnLoadConfig(UIWidgetConfig config) {
        base.OnLoadConfig(config);

        HeroSortCategory sortType = config.GetParamter<HeroSortCategory>(0);
        FightDataBase fightData = config.GetParamter<FightDataBase>(1);

        m_fightData = fightData;
        // Every later branch in this class keys off this value: button choice, friend option,
        // saved team type and which entry request is sent.
        m_battleType = UI_FightDataConverter.GetBattleType(m_fightData);

        sItemShowType = TeamArrangePanel_SItem.ShowType.Common;
        if (m_battleType == BattleType.FarQuest_Normal) {
            sItemShowType = TeamArrangePanel_SItem.ShowType.FarQuest;
        }

        //Check Button
        if (m_battleType == BattleType.PVP_TeamArrange) {
            // Only arranging the arena defence team shows OK; every other battle type shows Go.
            OKButton.SetActive(true);
            GoButton.SetActive(false);
        } else {
            OKButton.SetActive(false);
            GoButton.SetActive(true);
        }
        
        shouldInviteFriend = false;
        //should invite friend?
        switch (m_battleType) {
            case BattleType.PVE_Normal:
            case BattleType.PVE_Elite:
            case BattleType.GoldOrExp:
            case BattleType.WeekDay:
                // A failed conversion returns null here, which leaves shouldInviteFriend false.
                NormalFightData normalData = UI_FightDataConverter.ForceToNormalFightData(m_fightData);
                if (null != normalData) {
                    shouldInviteFriend = normalData.stageData.isAbleToUseFriend;
                }
                break;
        }

        // The tab group is wired before RenewData so tab clicks reach onClick_TabFunctionClick.
        tabGroup.init(onClick_TabFunctionClick);
        RenewData();
    }
    public override UIWidgetConfig SaveConfig() {
        UIWidgetConfig config = CreateConfig(m_sortType, m_fightData);
        return config;
    }

    /// <summary>
    /// The lower data goes first because it loads currentTeam, which the upper grid needs to mark
    /// selected heroes.
    /// </summary>
    public override void RenewData() {
        base.RenewData();
        startLowerData();
        renewUpperData();

        renewSelectionOfUpperHero();
    }

    public void renewUpperData() {
        // The label shows the sorting order kept in client cache data, which is separate from
        // m_sortType, the attribute filter set by the tabs.
        txt_SortButton.text = PanelContentExcelManager.GetContentText(DataManager.Instance.clientPlayerData.heroSortType.ToString());

        Dictionary<int, HeroDBEntity> heroDictionary = DataManager.Instance.GetPlayerData.heroDictionary;

        HashSet<AttributeType> typeContainer = new HashSet<AttributeType>();
        CampaignStageExcelEntity stageExcelEntity = null;
        NormalFightData normalFightData = null;
        FarQuestFightData farQuestFightData = null;
        // Stage entry rules apply only to the four normal stage types; for the rest
        // stageExcelEntity stays null and every hero of the filtered attributes is listed.
        if (m_battleType == BattleType.PVE_Normal || m_battleType == BattleType.PVE_Elite || m_battleType == BattleType.GoldOrExp || m_battleType == BattleType.WeekDay) {
            normalFightData = (NormalFightData)m_fightData;
            stageExcelEntity = normalFightData.stageData;
        }

        AttributeType convertedType;
        try {
            // The sort category is matched to an attribute by enum name. A category with no
            // attribute of the same name makes Parse throw, and the catch then admits all five
            // attributes, so such a tab shows every hero.
            convertedType = (AttributeType)Enum.Parse(typeof(AttributeType), m_sortType.ToString());
            typeContainer.Add(convertedType);
        } catch (Exception) {
            typeContainer.Add(AttributeType.Warrior);
            typeContainer.Add(AttributeType.Tank);
            typeContainer.Add(AttributeType.Ranger);
            typeContainer.Add(AttributeType.Mage);
            typeContainer.Add(AttributeType.Healer);
        }

        List<HeroDBEntity> sortedList = new List<HeroDBEntity>();

        //necessary to check validation
        foreach (KeyValuePair<int, HeroDBEntity> oneHero in heroDictionary) {
            if (typeContainer.Contains(oneHero.Value.heroExcelEntity.heroType)) {
                if (null == stageExcelEntity) {
                    sortedList.Add(oneHero.Value);
                } else if(true == stageExcelEntity.isAllowToEnter(oneHero.Value.heroExcelEntity)){
                    sortedList.Add(oneHero.Value);
                }
            }
        }
        // The comparer takes the client's heroSortType, so cycling it in onClick_SortingType
        // reorders this grid.
        sortedList.Sort(
            (x, y) => x.CompareTo(DataManager.Instance.GetPlayerData, y, DataManager.Instance.clientPlayerData.heroSortType));

        // The table and the grid children are both emptied so a rebuild never leaves stale items
        // or keys; the table is keyed by heroId.
        upperHeroTable.Clear();
        
        DestroyAllChildGameObject(heroGrid.gameObject);

        foreach (HeroDBEntity oneHero in sortedList) {
            GameObject newItem = UI_PrefabLoader.Load(PrefabName.TeamArrangePanel_SItem, heroGrid.gameObject, this.GetType());
            TeamArrangePanel_SItem sitem = newItem.GetComponent<TeamArrangePanel_SItem>();
            sitem.SetInformation(oneHero, sItemShowType, oneHero.farQuestFightData);
            sitem.ActiveSelectHint(false);
            sitem.setCallback(onClick_UpperHero);

            upperHeroTable.Add(oneHero.heroId, sitem);
        }
        
        renewSelectionOfUpperHero();
    }

    /// <summary>
    /// Clears every hint, then lights those heroes in currentTeam that have an item in the grid.
    /// Team members hidden by the current tab have no table entry and are skipped.
    /// </summary>
    public void renewSelectionOfUpperHero() {
        foreach (KeyValuePair<int, TeamArrangePanel_SItem> pair in upperHeroTable) {
            pair.Value.ActiveSelectHint(false);
        }
        
        foreach (HeroDBEntity entity in currentTeam) {
            if (null == entity) continue;
            if (upperHeroTable.ContainsKey(entity.heroId)) {
                upperHeroTable[entity.heroId].ActiveSelectHint(true);
            }
        }
    }


    private Dictionary<int, TeamArrangePanel_SItem> upperHeroTable = new Dictionary<int, TeamArrangePanel_SItem>();

    /////////////////////////////////
    /// Below is about construction of current team
    public List<Transform> currentTeamItemParentList = new List<Transform>();
    /// <summary>
    /// Slot list that may hold null gaps; entry ii is drawn under currentTeamItemParentList[ii].
    /// Removals write null so other heroes keep their slots, and additions fill the first gap.
    /// </summary>
    public List<HeroDBEntity> currentTeam = new List<HeroDBEntity>();

    public void startLowerData() {
        currentTeam = getHeroList(m_battleType);
        renewLowerData();
    }
    /// <summary>
    /// Maps a battle type to its saved team slot type; None, DefaultTeamArrange and any unlisted
    /// type give HeroTeamType.None.
    /// </summary>
    private HeroTeamType getHeroTeamType(BattleType battleType) {
        HeroTeamType heroTeamType = HeroTeamType.None;

        switch (battleType) {
            case BattleType.PVE_Normal:
                heroTeamType = HeroTeamType.CampaignNormal;
                break;
            case BattleType.PVE_Elite:
                heroTeamType = HeroTeamType.CampaignElite;
                break;
            case BattleType.PVP:
                heroTeamType = HeroTeamType.ArenaAttack;
                break;
            case BattleType.PVP_TeamArrange:
                heroTeamType = HeroTeamType.ArenaDefence;
                break;
            case BattleType.FarQuest_Normal:
                heroTeamType = HeroTeamType.FarQuestTeam;
                break;
            case BattleType.GoldOrExp:
                heroTeamType = HeroTeamType.GoldOrExp;
                break;
            case BattleType.WeekDay:
                heroTeamType = HeroTeamType.Weekday;
                break;
        }

        return heroTeamType;
    }

    /// <summary>
    /// Always reads team index 0 of the mapped type, and returns an empty list when the player has
    /// no such team.
    /// </summary>
    private List<HeroDBEntity> getHeroList(BattleType battleType) {
        int teamIndex = 0;
        HeroTeamType teamType = getHeroTeamType(battleType);

        List<HeroDBEntity> retList = new List<HeroDBEntity>();

        HeroTeamDBEntity targetData = null;
        DataManager.Instance.GetPlayerData.getHeroTeam(out targetData, teamType, teamIndex);

        if (null != targetData) {
            retList = targetData.getHeroList(DataManager.Instance.GetPlayerData, true);
        }

        return retList;
    }
    /// <summary>
    /// Builds a new team entity from the non-null heroes only, so gaps are dropped, saves it on the
    /// player data at index 0, sends it to the server and puts it in the fight data. It does
    /// nothing without fight data.
    /// </summary>
    private void storeHeroList() {
        if (null == m_fightData)
            return;

        HeroTeamType teamType = getHeroTeamType(m_battleType);

        PlayerData playerData = DataManager.Instance.GetPlayerData;
        HeroTeamDBEntity entity = new HeroTeamDBEntity();

        foreach (HeroDBEntity hero in currentTeam) {
            if (null == hero) continue;

            // Keyed by heroId together with the hero's far-quest data; onClick_UpperHero never
            // puts one hero into currentTeam twice.
            entity.heroList.Add(hero.heroId, hero.farQuestFightData);
        }
        entity.heroTeamName = teamType.ToString();
        entity.heroTeamIndex = 0;
        entity.heroTeamType = teamType;

        playerData.setHeroTeam(teamType, entity, 0);

        if (shouldInviteFriend) {
            // The mercenary comes from the friend popup's current selection: its player data, its
            // hero, and a new fight-data object for that hero built with the values 100 and 0.
            entity.mercenaryData = new DorvimexTuple<PlayerPartialData, HeroDBEntity, SingleHeroFightData>(
                                UI_SelectFriendPopUp.Instance.currentSelectPlayerData.item1,
                                UI_SelectFriendPopUp.Instance.currentSelectPlayerData.item2,
                                new SingleHeroFightData(UI_SelectFriendPopUp.Instance.currentSelectPlayerData.item2.heroId,
                                                100, 
                                                0)
                        );

            entity.mercenaryData.item3.isFriendCharater = true;
        }

        SetHeroTeam_ClientRequest request = new SetHeroTeam_ClientRequest(
            entity
            );
        request.DoGOP_SendRequest();

        // The arena request reads arenaData.playerHeroTeam, so this assignment has to happen
        // before onClick_GO_or_GO sends it.
        m_fightData.playerHeroTeam = entity;
    }

    /// <summary>
    /// Empties every slot, draws each non-null hero in the slot of its own index, and sums power
    /// rounded per hero: powers 1200.4 and 850.6 give 1200 + 851 = 2051 on the label.
    /// </summary>
    public void renewLowerData() {
        int heroSum = 0;

        foreach (Transform t in currentTeamItemParentList) {
            DestroyAllChildGameObject(t.gameObject);
        }

        for (int ii = 0; ii < currentTeam.Count; ii++) {
            if (null == currentTeam[ii]) continue;

            HeroDBEntity oneHero = currentTeam[ii];

            GameObject newItem = UI_PrefabLoader.Load(PrefabName.TeamArrangePanel_SItem, currentTeamItemParentList[ii].gameObject, this.GetType());
            TeamArrangePanel_SItem sitem = newItem.GetComponent<TeamArrangePanel_SItem>();
            sitem.SetInformation(oneHero, sItemShowType, oneHero.farQuestFightData);
            sitem.ActiveSelectHint(false);
            sitem.setCallback(onClick_LowerHero);

            heroSum += Mathf.RoundToInt(oneHero.getFightPower(DataManager.Instance.GetPlayerData));
        }
        BattlePoint.text = heroSum.ToString();
    }





    //=========================================================
    //Unity UI event function
    //---------------------------------------------------------
    
    public void onClick_TabFunctionClick(string tabParameter) {
        // An unknown tab parameter makes Parse throw; the empty catch then leaves the default, so
        // the tab acts as All.
        HeroSortCategory parsed = HeroSortCategory.All;
        try {
            parsed = (HeroSortCategory)Enum.Parse(typeof(HeroSortCategory), tabParameter);
        }
        catch { }

        m_sortType = parsed;
        renewUpperData();
    }
    public void onClick_SortingType() {
        int enumCount = Enum.GetValues(typeof(HeroSortingType)).Length;

        int currentValue = (int) DataManager.Instance.clientPlayerData.heroSortType;
        // Steps to the next sorting type and wraps at the end: with 3 values, current 2 gives (2 +
        // 1 + 3) % 3 = 0.
        currentValue = (currentValue + 1 + enumCount) % enumCount;//mod enum count to data

        DataManager.Instance.clientPlayerData.heroSortType = (HeroSortingType) currentValue;
        renewUpperData();
        // Saving after the redraw keeps the chosen order in the client cache data.
        DataManager.Instance.saveClientCacheData();
    }

    /// <summary>
    /// Each battle case stores the team before sending its entry request, so the server holds the
    /// current arrangement first.
    /// </summary>
    public void onClick_GO_or_GO() {
        PlayerData playerData = DataManager.Instance.GetPlayerData;

        //클라 측 필터링은 이미 실패. 왜냐하면 서버와의 동일한 기준을 만드는 것은 시간비용이 너무 크다.

        switch (m_battleType) {
            case BattleType.None:
                break;
            case BattleType.PVE_Normal:
            case BattleType.PVE_Elite:
            case BattleType.GoldOrExp:
            case BattleType.WeekDay:
                NormalFightData normalData = UI_FightDataConverter.ForceToNormalFightData(m_fightData);
                if (null != normalData) {
                    storeHeroList();

                    if (shouldInviteFriend) {
                        // The selected friend's player key is sent with the stage entry so the
                        // server knows which friend was chosen.
                        normalData.friendId = UI_SelectFriendPopUp.Instance.currentSelectPlayerData.item1.playerKey;
                    }

                    EnterCampaignStage_ClientRequest request = new EnterCampaignStage_ClientRequest(
                        normalData,
                        enterPVE_Action
                        );
                    request.DoGOP_SendRequest(false);
                }
                break;
            case BattleType.PVP:
                ArenaFightData arenaData = UI_FightDataConverter.ForceToArenaFightData(m_fightData);
                if (null != arenaData) {
                    storeHeroList();//arena 일때도 팀을 저장한다.

                    ArenaStartFight_ClientRequest request = new ArenaStartFight_ClientRequest(
                        arenaData.playerHeroTeam, arenaData.enemyData,
                        enterArena_Action
                        );
                    request.DoGOP_SendRequest(false);
                }
                break;
            case BattleType.PVP_TeamArrange:
                storeHeroList();//arena 일때도 팀을 저장한다.
                // The defence team needs no battle; once saved, the panel returns to the previous
                // config.
                UI_MainUIManager.Instance.GoBackPreviousConfig();
                break;
            case BattleType.FarQuest_Normal:
                FarQuestFightData farQuestData = UI_FightDataConverter.ForceToFarQuestFightData(m_fightData);
                if (null != farQuestData) {
                    storeHeroList();

                    StartCheckFarQuest_ClientRequest request = new StartCheckFarQuest_ClientRequest(
                        farQuestData,
                        enterFarQuest_Action
                        );
                    // Starts the far quest from the converted fight data; its result arrives in
                    // enterFarQuest_Action.
                    request.DoGop_AndSendRequest(false);
                }
                break;
            case BattleType.DefaultTeamArrange:
                break;
        }
    }
    /// <summary>
    /// On success, stages of the three listed episode ids keep the last config stack entry, and
    /// every other stage drops it before the scene switch. On failure the result code shows for 1.5
    /// seconds.
    /// </summary>
    void enterPVE_Action(EnterCampaignStageResponse response) {
        if (response.resultCode.IsGeneralSuccsess()) {
            CampaignStageExcelEntity stageExcelEntity = CampaignStageExcelManager.Instance.GetDataByID(response.id);
            if (stageExcelEntity.episodeId == "GuildDungeon" 
                || stageExcelEntity.episodeId == "ServerExtraStage" 
                || stageExcelEntity.episodeId == "RaidBoss") {
                //NOTE 조심합시다. 이 아래의 로직으로 연결되지 않습니다. 
            } else {
                UI_MainUIManager.Instance.DeleteLastConfigStack();
            }
            UI_MainUIManager.Instance.SwitchToInGameScene(m_fightData, response.raidBoss);
        } else {
            TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
        }
    }

    void enterFarQuest_Action(StartCheckFarQuestResponse response) {
        if (response.result.IsGeneralSuccsess()) {
            // Enters the scene with the fight data from the response rather than m_fightData, then
            // drops the last config entry.
            UI_MainUIManager.Instance.SwitchToInGameScene(response.fightData, null);
            UI_MainUIManager.Instance.DeleteLastConfigStack();
        } else {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
        }
    }

    void enterArena_Action(ArenaStartFightResponse response) {
        if (response.result.IsGeneralSuccsess()) {
            UI_MainUIManager.Instance.SwitchToInGameScene(m_fightData, null);
            UI_MainUIManager.Instance.DeleteLastConfigStack();
        } else {
            TextAlertSystem.Instance.Show(response.result, 1.5f);

            //시즌이 바뀌어 시간이 지나있음.
            if (response.result == GameOPResultCode.ArenaIsNotAvalibleForSeaonUpdate) {
                UI_MainUIManager.Instance.DeleteLastConfigStack();
                UI_MainUIManager.Instance.GoBackPreviousConfig();
            }
        }
    }
    /// <summary>
    /// Toggles the clicked hero. Removing one leaves a null gap; adding one fills the first gap or
    /// appends, unless the team is full, when an alert shows instead. The clicked item's hint is
    /// set here directly, and the lower slots are redrawn in every case.
    /// </summary>
    public void onClick_UpperHero(TeamArrangePanel_SItem btnObj) {
        HeroDBEntity entity = DataManager.Instance.GetPlayerData.getOneHero(btnObj.heroId);
        bool isIn = checkInTeam(entity);
        if (isIn) {
            currentTeam[currentTeam.IndexOf(entity)] = null;
            btnObj.ActiveSelectHint(false);
        }
        else if(false == this.CheckTemplateTeamIsFullUp()) { 
            bool isAdded = false;
            for (int ii=0; ii<currentTeam.Count; ii++) {
                if (null == currentTeam[ii]) {
                    currentTeam[ii] = entity;
                    isAdded = true;
                    break;
                }
            }
            if (false == isAdded) {
                currentTeam.Add(entity);
            }

            btnObj.ActiveSelectHint(true);
        } else {
            //team full up!
            TextAlertSystem.Instance.Show(GameOPResultCode.HeroTeamIsFull, 1.5f);
        }

        renewLowerData();
    }

    /// <summary>
    /// Lower items can only remove heroes; the upper hints are refreshed from currentTeam because
    /// the matching grid item was not touched directly.
    /// </summary>
    public void onClick_LowerHero(TeamArrangePanel_SItem btnObj) {
        HeroDBEntity entity = DataManager.Instance.GetPlayerData.getOneHero(btnObj.heroId);
        bool isIn = checkInTeam(entity);
        if (isIn) {
            currentTeam[currentTeam.IndexOf(entity)] = null;
        }

        renewLowerData();
        renewSelectionOfUpperHero();
    }

    //=========================================================
    //Functional method
    //---------------------------------------------------------
    public bool checkInTeam(HeroDBEntity hero) {
        // Matching is by heroId, so any entity with the same id counts as in the team.
        return checkInTeam(hero.heroId);
    }
    public bool checkInTeam(int heroId) {
        foreach (HeroDBEntity tempHero in currentTeam) {
            if (null == tempHero) continue;
            if (heroId == tempHero.heroId) {
                return true;
            }
        }
        return false;
    }
    public bool CheckTemplateTeamIsFullUp() {
        // Only non-null entries count; if HEROES_PER_TEAM were 4, a team of [A, null, B, C] counts
        // 3 and is not full.
        if (currentTeam.Where(c => (null != c)).Count() >= GameDefinitions.Instance.HEROES_PER_TEAM) {
            return true;
        }
        return false;
    }


    //=========================================================
    //get leader friend
    //---------------------------------------------------------
    public void onClickGetLeaderListButton() {
        // A full team is required. With the friend option on, the leader list is fetched for
        // friend selection; otherwise the battle starts at once through the cached instance.
        if (false == CheckTemplateTeamIsFullUp()) {
            TextAlertSystem.Instance.Show(GameOPResultCode.HeroPerTeamNotMatched, 1.5f);
            return;
        }

        if (shouldInviteFriend) {
            //only invite friend
            int friendCount = 0;
            if (null != DataManager.Instance.friendList) {
                friendCount = DataManager.Instance.friendList.Count;
            }

            // Asks for 10 more entries than the friend count, or just 10 when the friend list is
            // null; the reply goes to getLeaderListCallback.
            GetLeaderListClientRequest request = new GetLeaderListClientRequest(10 + friendCount, getLeaderListCallback);
            request.doGopSendRequest();
        } else {
            //not invite friend
            Instance.onClick_GO_or_GO();
        }
    }

    //=========================================================
    //action after callback about gop_server
    //---------------------------------------------------------
    public void getLeaderListCallback(GetLeaderListResponse response) {
        int levelSum = 0;
        for (int ii=0; ii<currentTeam.Count; ii++) {
            if (null != currentTeam[ii]) {
                levelSum += currentTeam[ii].levelData.level;
            }
        }

        // Integer average over the non-null heroes only: levels 30, 31 and 33 sum to 94, and 94 /
        // 3 gives 31.
        int averageLevel = levelSum/currentTeam.Where(c=>(null != c)).Count();

        // The popup gets the leader list and the average level; the selection made there is later
        // read by storeHeroList and onClick_GO_or_GO.
        UI_SelectFriendPopUp.Instance.Show(response, averageLevel);
    }



}
