/*
 * Holds the client's player data and server results as a scene singleton, with a few client-only
 * values kept in PlayerPrefs. Awake publishes the instance, and Initialize registers login
 * handlers with the Photon wrapper. A LogInResponse triggers a GetAllDataRequest, and its response
 * replaces m_playerData and reruns the recompute step, which also hooks the level-up callback.
 * Fight-result handlers only park the latest response in public fields for other code to read.
 * Arena opponents are served from a list through a cursor, and Update ticks two cooldowns down
 * each frame.
 */
using UnityEngine;
using System.Collections;
using System.Net.Sockets;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

using Dorvimex.Core.DataStructures;
using Dorvimex.PhotonClient;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance is null until this component has awoken.
    /// </summary>
    static DataManager m_instance;
    private PlayerData m_playerData = null;
    private bool m_isDataReady = false;
    private bool m_isRegisterServerCallback = false;
    private bool m_isRegisterCamapginCallback = false;
    private bool m_isRegisterLevelUpCallback = false;
    public bool isDuplicatedDisconnet = false;
    public bool hasLoginEvrevio = false;
    public PlayerArenaData arenaGateKeeperData = null;
    List<ListOfPlayerArenaData> _arenaOpponentList = new List<ListOfPlayerArenaData>();
    int arenaOpponentCount = 0;
    List<PlayerArenaData> _HyperArenaOpponent = new List<PlayerArenaData>();
    public string evrevioID = string.Empty;

    bool fakeDataInitialized = false;


    public VictoryCampaignStageResponse victoryCampaignResponse = null;
    public FinishFarQuestResponse finishFarQuestResponse = null;
    public ArenaFinishFightResponse finishArenaResponse = null;
    public SetGuildDungeonCheckPointResponse setGuildDungeonCheckPointResponse = null;
    public HyperArenaFinishFightResponse finishHyperArenaResponse = null;
    public VictoryCampaignStageRequest victoryCampaignRequest = null;
    public FinishFarQuestRequest finishFarQuestRequest = null;
    public ArenaFinishFightRequest finishArenaRequest = null;
    public SetGuildDungeonCheckPointRequest setGuildDungeonCheckPointRequest = null;
    public HyperArenaFinishFightRequest finishHyperArenaRequest = null;
    /// <summary>
    /// Filled by the level-up callback with the queue PlayerData hands over, which is kept for
    /// other code to read.
    /// </summary>
    public Queue<DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>> levelQueue = null;

    public int fightStartWave = 0;
    /// <summary>
    /// Cooldown in seconds; Update lowers it by the frame time and clamps it at 0.
    /// </summary>
    public float summitPvPcd = 0;
    public float coopInviteBroadcastCd = 0f;

    public int inviteFriendCount = -1;
    public ChatData chatData = new ChatData();
    public Dictionary<PlayerPartialData, List<HeroDBEntity>> allMercenaryData = new Dictionary<PlayerPartialData, List<HeroDBEntity>>();
    public List<HeroExcelEntity> orderingHeroForHeroList = new List<HeroExcelEntity>(); 
	public Dictionary<PlayerPartialData, HeroDBEntity> friendList = new Dictionary<PlayerPartialData, HeroDBEntity>();
    public Dictionary<int, XOperation_Gift_ServerRecord> serverGiftRecordTable = new Dictionary<int, XOperation_Gift_ServerRecord>();

    [ProtoBuf.ProtoMember(10)]
    public Dictionary<int, bool> xOpBannerState = null;
    
    public static DataManager Instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// Returns the field as is, so callers get null until data has been set, received or faked.
    /// </summary>
    public PlayerData GetPlayerData 
    { 
        get 
        { 
            if (m_playerData != null)
            {
                return m_playerData;
            }
            return null;
        } 
    }

    /// <summary>
    /// Same path as HandleGetAllResponseEvents: store, then recompute, which also rebinds the
    /// level-up callback on the new object.
    /// </summary>
    public void setPlayerData(PlayerData playerData)
    {
        m_playerData = playerData;
        recomputeAllAfterGetDataFromServer();
    }

    public bool IsDataReady { get { return m_isDataReady; } }

    /// <summary>
    /// Each of these reads one TutorialHelpFlagType bit through getTutorialDisplayFlagSingle and
    /// throws if player data has not been set.
    /// </summary>
    public bool isShowFirstTutorial { get { return GetPlayerData.playerDBEntity.getTutorialDisplayFlagSingle((int)(TutorialHelpFlagType.FIRST_TIME)); ; } }
    public bool isShowBattleTutorial { get { return GetPlayerData.playerDBEntity.getTutorialDisplayFlagSingle((int)(TutorialHelpFlagType.BATTLE_TUTORIAL)); ; } }
    public bool isShowUITutorial { get { return GetPlayerData.playerDBEntity.getTutorialDisplayFlagSingle((int)(TutorialHelpFlagType.TUTORIAL)); ; } }
    public bool isShowStory { get { return GetPlayerData.playerDBEntity.getTutorialDisplayFlagSingle((int)(TutorialHelpFlagType.STORY)); ; } }

    /// <summary>
    /// Whole values of tutorialDisplayFlag, built from the TutorialHelpFlagType bits, that the
    /// tutorial mode switch steps through: the UI tutorial alone, the full tutorial, the battle
    /// tutorial alone, and END, a non-zero value with no tutorial bit set (0 would show them all).
    /// </summary>
    public enum Tutorial_Type
    {
        UI_TUTORIAL = 1 << (int)TutorialHelpFlagType.TUTORIAL,
        TUTORIAL = (1 << (int)TutorialHelpFlagType.FIRST_TIME) | (1 << (int)TutorialHelpFlagType.BATTLE_TUTORIAL) | (1 << (int)TutorialHelpFlagType.TUTORIAL) | (1 << (int)TutorialHelpFlagType.STORY),
        TUTORIAL_BAR = 1 << (int)TutorialHelpFlagType.BATTLE_TUTORIAL,
        END = 1 << ((int)TutorialHelpFlagType.STORY + 1)
    }


    /// <summary>
    /// Builds the decoration table first, then looks up the id stored on the player entity; any
    /// type other than Main_BG or Main_Char looks up id 0, and an id missing from the table gives
    /// null.
    /// </summary>
    public DecorationDBEntity getCurrentDecoration(DecorationType dType) 
    {
        m_playerData.tryToConstructDecorationTable();
        int dId = 0;
        if (dType == DecorationType.Main_BG)
        {
            dId = m_playerData.playerDBEntity.decorationBackground;
        }
        else if (dType == DecorationType.Main_Char)
        {
            dId = m_playerData.playerDBEntity.decorationCharacter;
        }

        if (m_playerData.decorationTable.ContainsKey(dId))
        {
            return m_playerData.decorationTable[dId];
        }
        return null;
    }

    /// <summary>
    /// Writes only to PlayerPrefs under "Decoration_" plus the enum name, and leaves the entity
    /// fields that getCurrentDecoration reads unchanged.
    /// </summary>
    public void setCurrentDecoration(DecorationType dType, int id) 
    {
        PlayerPrefs.SetInt("Decoration_" + dType.ToString(), id); 
    }

    public void recomputeAllAfterGetDataFromServer()
    {
        m_playerData.recomputeAllAfterGetDataFromServer();
        // The handler is attached after every recompute, so replacing m_playerData needs a call to
        // this to keep level-up handling.
        m_playerData.levelUpCallback = onPlayerDataLevelUpCallback;
    }

    private void onPlayerDataLevelUpCallback(Queue<DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>> levelQueue, Queue<LevelConstraintExcelEntity> unlockQueue, Queue<LevelConstraintExcelEntity> guideQueue)
    {
        // Turns on the guide flag for each unlocked guide in this player's client data, then saves
        // the whole cache so it persists.
        foreach (LevelConstraintExcelEntity e in guideQueue)
        {
            clientPlayerData.setGuideEnable(e.id, true);
        }
        ClientCacheData.saveData(clientCacheData);
        this.levelQueue = new Queue<DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>>();
        this.levelQueue = levelQueue;
        
    }
    
    ClientCacheData _clientCacheData = null;
    /// <summary>
    /// Creates a default cache lazily when none was loaded, with every chat channel, music and
    /// sound on and the language "zh-TW".
    /// </summary>
    public ClientCacheData clientCacheData
    {
        get 
        {
            if (_clientCacheData == null)
            {
                _clientCacheData = new ClientCacheData();
                _clientCacheData.language = "zh-TW";
                _clientCacheData.isSystemChannel = true;
                _clientCacheData.isWorldChannel = true;
                _clientCacheData.isGuildChannel = true;
                _clientCacheData.isWhisperChannel = true;
                _clientCacheData.isBGMOn = true;
                _clientCacheData.isSoundOn = true;
                
            }
            return _clientCacheData; 
        }
    }
    public ClientPlayerData clientPlayerData
    {
        get 
        {
            // Reads _clientCacheData directly, so the cache must already exist through
            // loadClientCacheData or the clientCacheData getter, and player data must be set; the
            // first access for a playerKey creates that player's entry.
            if (!_clientCacheData.clientPlayerTables.ContainsKey(m_playerData.playerDBEntity.playerKey))
            {
                ClientPlayerData cpd = new ClientPlayerData();
                _clientCacheData.clientPlayerTables.Add(m_playerData.playerDBEntity.playerKey, cpd);
            }
            return _clientCacheData.clientPlayerTables[m_playerData.playerDBEntity.playerKey];
        }
    }

    /// <summary>
    /// Stores the caller's list itself and resets the cursor to the first entry, so
    /// clearArenaOpponent later empties that same list object.
    /// </summary>
    public void setArenaOpponentList(List<ListOfPlayerArenaData> opponentList, PlayerArenaData gateKeeper)
    {
        string printString = "SIZE=" + opponentList.Count + ":";
        foreach (ListOfPlayerArenaData lk in opponentList)
        {
            printString += lk.list.Count + ",";
        }
        _arenaOpponentList = opponentList;
        arenaGateKeeperData = gateKeeper;
        arenaOpponentCount = 0;

    }

    /// <summary>
    /// Returns the entry at the cursor, or null once the cursor has passed the end or the list is
    /// empty.
    /// </summary>
    public ListOfPlayerArenaData getCurrentArenaOpponent()
    {
        if (arenaOpponentCount < _arenaOpponentList.Count)
        {
            ListOfPlayerArenaData currentOpponent = _arenaOpponentList[arenaOpponentCount];
            return currentOpponent;
        }
        return null;

    }
    public void clearArenaOpponent()
    {
        _arenaOpponentList.Clear();
    }

    /// <summary>
    /// Advances the cursor before reading, so with two entries the calls give entry 0, then entry
    /// 1, then null.
    /// </summary>
    public ListOfPlayerArenaData getNextArenaOpponent()
    {
        arenaOpponentCount++;
        ListOfPlayerArenaData nextOpponent = getCurrentArenaOpponent();
        return nextOpponent;

    }

    void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// Resets both registration flags so their register methods run again.
    /// </summary>
    public void Initialize()
    {
        m_isRegisterCamapginCallback = false;
        m_isRegisterServerCallback = false;
        chatData.initialize();
        registerServerLoginFunctions();
    }

    /// <summary>
    /// Builds offline player data once, runs the tutorial import on it and marks the data ready;
    /// later calls do nothing.
    /// </summary>
    public void fakeDataInitialize()
    {
        if (!fakeDataInitialized)
        {
            m_playerData = new PlayerData();
            m_playerData.init();
            m_isDataReady = true;
            ImportTutorialDataGOP GOP = new ImportTutorialDataGOP();
            GameOPResultCode result = GOP.execute(m_playerData);

            m_playerData.playerDBEntity.arenaExp = 1;
            fakeDataInitialized = true;
        }

    }


    /* store living data*/
    public void loadClientCacheData()
    {
        _clientCacheData = ClientCacheData.loadData();
    }

    public void saveClientCacheData()
    {
        ClientCacheData.saveData(_clientCacheData);
    }


    public static void recieveEventFromServerToUI(SendChatMessageEvent serverEvent)
    {
    }

    public void registerServerLoginFunctions()
    {

        // Registers four handlers; for example, a LogInResponse sends GetAllDataRequest, and the
        // GetAllDataResponse that follows reaches HandleGetAllResponseEvents.
        if (!m_isRegisterServerCallback)
        {
            DorvimexPhotonClientWrapper.Instance.registerCallback<DuplicatePlayerEvent>(HandleDuplicatePlayerEvent, true);
            DorvimexPhotonClientWrapper.Instance.registerCallback<LogInResponse>(HandleLogInResponseEvents, true);
            DorvimexPhotonClientWrapper.Instance.registerCallback<VersionCheckResponse>(HandleVersionCheckResponseEvents, true);
            DorvimexPhotonClientWrapper.Instance.registerCallback<GetAllDataResponse>(HandleGetAllResponseEvents, true);
        }
    }

    private  void HandleDuplicatePlayerEvent(DuplicatePlayerEvent dEvent)
    {
        // Records that this session was displaced and stops the client from reconnecting by
        // itself.
        isDuplicatedDisconnet = true;
        if(DorvimexPhotonClient.Instance != null)
        {
            DorvimexPhotonClient.Instance.clearAutoConnect();
        }
    }

    private  void HandleLogInResponseEvents(LogInResponse response)
    {
        // Sends the request with an empty type set.
        GetAllDataRequest request = new GetAllDataRequest(new HashSet<PlayerDataType>());
        DorvimexPhotonClient.Instance.SendRequest(request, false);
    }
    private  void HandleVersionCheckResponseEvents(VersionCheckResponse response)
    {
        if (response.Result == VersionCheckResultCode.MajorIncorrect)
        {
        }
        else if (response.Result == VersionCheckResultCode.MinorIncorrect)
        {
        }
    }

    public  void HandleGetAllResponseEvents(GetAllDataResponse response)
    {
        m_playerData = response.playerData;
        recomputeAllAfterGetDataFromServer();
    }

    public void registerCampaignCallback()
    {
        if (!m_isRegisterCamapginCallback)
        {
            // Only the first registration's result sets the flag, so the guard depends on that one
            // call alone.
            bool tempResult = DorvimexPhotonClientWrapper.Instance.registerCallback<VictoryCampaignStageResponse>(HandleVictoryCampaignStageResponseEvents, true);
            DorvimexPhotonClientWrapper.Instance.registerCallback<FinishFarQuestResponse>(HandleVFinishFarQuestResponseEvents, true);
            DorvimexPhotonClientWrapper.Instance.registerCallback<ArenaFinishFightResponse>(HandleArenaFinishFightResponseEvents, true);
            DorvimexPhotonClientWrapper.Instance.registerCallback<HyperArenaFinishFightResponse>(HandleHyperArenaFinishFightResponseEvents, true);
            DorvimexPhotonClientWrapper.Instance.registerCallback<SetGuildDungeonCheckPointResponse>(HandleSetGuildDungeonCheckPointResponseEvents, true);
            m_isRegisterCamapginCallback = tempResult;
        }
    }

    private void HandleVictoryCampaignStageResponseEvents(VictoryCampaignStageResponse response)
    {
        // Each of these handlers only keeps the latest response and overwrites the previous one;
        // reading and clearing it is left to other code.
        victoryCampaignResponse = response;
    }

    private void HandleSetGuildDungeonCheckPointResponseEvents(SetGuildDungeonCheckPointResponse response)
    {
        setGuildDungeonCheckPointResponse = response;
    }


    private void HandleVFinishFarQuestResponseEvents(FinishFarQuestResponse response)
    {
        finishFarQuestResponse = response;
    }

    private void HandleArenaFinishFightResponseEvents(ArenaFinishFightResponse response)
    {
        finishArenaResponse = response;
    }
    private void HandleHyperArenaFinishFightResponseEvents(HyperArenaFinishFightResponse response)
    {
        finishHyperArenaResponse = response;
    }



    public void recieveArenaResponse(ArenaFinishFightResponse response)
    {
        // Replaces the whole player entity with the server's copy and drops the opponent list
        // after an attacker win, then refreshes the PvP panel.
        m_playerData.playerDBEntity = response.yourNewData;

        if (response.record.winnerIsAttacker)
        {
            clearArenaOpponent();
        }
        UI_PvPPanel.Instance.refreshSelfData();
    }

    public Dictionary<DimensionName, string> GetDimensionDic()
    {
        if (m_playerData == null)
        {
            // With no player data a new empty dictionary is returned rather than null.
            return new Dictionary<DimensionName, string>();
        }


        Dictionary<DimensionName, string> dic = new Dictionary<DimensionName, string>();
        dic.Add(DimensionName.PaymentRange, GetRangeString(m_playerData.playerDBEntity.totalPurchaseDiamond));
        dic.Add(DimensionName.DiamondRange, GetRangeString(m_playerData.getItemQuantity(GameDefinitions.Instance.ITEM_DIAMOND_ID)));
        dic.Add(DimensionName.GoldRange, GetRangeString(m_playerData.getItemQuantity(GameDefinitions.Instance.ITEM_GOLD_ID)));
        int cardCount = 0;
        // Sums the quantities of item ids 4001 through 4006 that the player owns; ids not in the
        // dictionary add nothing.
        for (int i = 4001; i < 4007; i++)
        {
            if (m_playerData.itemDictionary.ContainsKey(i))
            {
                cardCount += m_playerData.itemDictionary[i].quantity;
            }
        }
        dic.Add(DimensionName.Card, GetRangeString(cardCount));
        dic.Add(DimensionName.ApRange, GetApRangeString());
        dic.Add(DimensionName.PlayerKey, m_playerData.playerDBEntity.playerKey.ToString());
        // Whole days between registration and synchronized server time, rounded down, e.g. 3.9
        // days gives "3".
        dic.Add(DimensionName.DayFromReg, System.Math.Floor((m_playerData.synchronizedNowTime - m_playerData.playerDBEntity.registerTime).TotalDays).ToString());
        dic.Add(DimensionName.PlayerLevel, m_playerData.playerDBEntity.levelData.level.ToString());
        // Gives "-1" unless the player is in a guild with a position value above
        // GuildPositionType.Member.
        if(m_playerData.guildContainer == null || m_playerData.guildContainer.guildData == null || (int)m_playerData.guildContainer.selfData.guildPosition <= (int)GuildPositionType.Member)
        {
            dic.Add(DimensionName.GuildId, "-1");
        }
        else
        {
            dic.Add(DimensionName.GuildId, m_playerData.guildContainer.guildData.guildKey.ToString());
        }
        return dic;
    }

    /// <summary>
    /// xOpBannerState stays null until getXopState loads it, so that call must come first; the
    /// whole map is then ProtoBuf-serialized and saved as Base64.
    /// </summary>
    public void modifyXopState(int xopId, bool hasSeen)
    {
        if (xOpBannerState.ContainsKey(xopId))
            xOpBannerState[xopId] = hasSeen;
        else
            xOpBannerState.Add(xopId, hasSeen);

        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        ProtoBuf.Serializer.Serialize(ms, xOpBannerState);

        string toSave = System.Convert.ToBase64String(ms.ToArray());
        PlayerPrefs.SetString("XopBannerState", toSave);
    }

    public Dictionary<int, bool> getXopState()
    {
        // Loads at most once: a missing or empty PlayerPrefs value leaves an empty dictionary,
        // otherwise the Base64 text is decoded and deserialized.
        if (xOpBannerState == null)
        {
            string toLoad = PlayerPrefs.GetString("XopBannerState");
            xOpBannerState = new Dictionary<int, bool>();
            if (toLoad != null && toLoad != string.Empty)
            {
                System.Byte[] bytes = System.Convert.FromBase64String(toLoad);
                System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes);

                xOpBannerState = ProtoBuf.Serializer.Deserialize<Dictionary<int, bool>>(ms);
            }
        }

        return xOpBannerState;
    }

    private string GetRangeString(int quantity)
    {
        string result = string.Empty;
        if (quantity == 0)
        {
            result = "0";
        }
        else if (quantity == 1)
        {
            result = "1";
        }
        else
        {
            // Buckets by the next power of ten: 250 gives Log10 of about 2.4, ceiling 3, upper
            // bound 1000, so "100~1000"; an exact 100 gives "10~100".
            long upperBound = (long)System.Math.Pow(10, System.Math.Ceiling(System.Math.Log10(quantity)));
            result = ((upperBound / 10).ToString() + "~" + upperBound.ToString());
        }
        return result;
    }

    private string GetApRangeString()
    {
        // Compares current energy with the level's maximum: 80 of 100 is "High", 50 of 120 (0.417)
        // is "Medium", and anything below a third is "Low".
        if ((float)m_playerData.playerDBEntity.currentEnergy/ (float)m_playerData.playerDBEntity.levelData.playerLevelData.maximumEnergy>= 0.666666666f)
        {
            return "High";
        }
        else if ((float)m_playerData.playerDBEntity.currentEnergy / (float)m_playerData.playerDBEntity.levelData.playerLevelData.maximumEnergy >= 0.333333333f)
        {
            return "Medium";
        }
        else
        {
            return "Low"; 
        }
    }

    private void Update()
    {
        // Both cooldowns count down in real frame time and stop at zero.
        if (summitPvPcd > 0)
        {
            summitPvPcd -= Time.deltaTime;
            if (summitPvPcd < 0)
            {
                summitPvPcd = 0;
            }
        }
        if (coopInviteBroadcastCd > 0.0f)
        {
            coopInviteBroadcastCd -= Time.deltaTime;
            if (coopInviteBroadcastCd < 0.0f)
            {
                coopInviteBroadcastCd = 0.0f;
            }
        }
    }



}
