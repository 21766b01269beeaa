/*
 * Runs a Photon co-op room from connecting through to entering battle. Show registers the Photon
 * callbacks and connects, then OnJoinLobby_Callback either creates a room from the stored options
 * or joins the stored room name. On joining, the master gives each player a join-order property
 * "o", and UpdateRoomInfo_Callback sorts the players by it to fill the info panels. Players
 * publish their hero and ready state as player properties. The master starts a game by setting
 * room property "b" to true, and Update on every client sees this and calls GameStart, which sends
 * the stage-entry request. Hide and OnDestroy remove the callbacks.
 */
using UnityEngine;
using System.Collections;
using Dorvimex.Game.Entity;
using Dorvimex.Game.UI;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System;
using Dorvimex.Game.IngameData;
using System.Linq;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Dorvimex.Game.Photon.Operations;


public class UI_CoopRoomPanel : MultiUIPanelBase
{
    #region Variables
    private static UI_CoopRoomPanel m_instance = null;
    public static UI_CoopRoomPanel Instance
    {
        // If Awake has not run yet, the panel is looked up through the UI manager.
        get
        {
            if (m_instance == null)
            {
                 m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_CoopRoomPanel>();
            }
            return m_instance;
        }
    }
    /// <summary>
    /// 房间名Text
    /// </summary>
    public Text roomNameText;
    /// <summary>
    /// 副本名Text
    /// </summary>
    public Text stageNameText;
    /// <summary>
    /// 开始游戏按钮
    /// </summary>
    public GameObject startButton;
    /// <summary>
    /// 准备按钮的文本组件
    /// </summary>
    public Text readyButtonText;
    /// <summary>
    /// 准备人数的文本组件
    /// </summary>
    public Text progressText;
    /// <summary>
    /// 额外条件区域
    /// </summary>
    public GameObject conditionArea;
    /// <summary>
    /// 额外条件文本
    /// </summary>
    public Text conditionText;
    /// <summary>
    /// 额外条件图标
    /// </summary>
    public Image conditionIcon;
    /// <summary>
    /// 招募广播冷却倒数文本
    /// </summary>
    public Text inviteBroadcastText;
    /// <summary>
    /// 招募广播按钮
    /// </summary>
    public Button inviteBroadcastButton;

    /// <summary>
    /// 玩家信息板列表
    /// </summary>
    public List<CoopPlayerInfoPanelController> coopPlayerInfoPanel = new List<CoopPlayerInfoPanelController>();
    /// <summary>
    /// 当前创建房间的副本数据
    /// </summary>
    private CampaignStageExcelEntity m_stageData = null;
    /// <summary>
    /// 当前玩家数，用于给 Index
    /// </summary>
    private int nowRoomPlayerCount = 1;
    /// <summary>
    /// 房间名称
    /// </summary>
    private string mRoomName = string.Empty;
    /// <summary>
    /// PVE战斗数据
    /// </summary>
    private CoopFightData m_fightData = null;
    /// <summary>
    /// 是否正在进入战斗
    /// </summary>
    private bool isGoingToBattle = false;
    /// <summary>
    /// 配置
    /// </summary>
    private RoomOptions m_roomOptions = null;
    /// <summary>
    /// 玩家自己的信息板
    /// </summary>
    private CoopPlayerInfoPanelController myInfoPanel = null;
    /// <summary>
    /// Show 后、进入房间或 Hide 前为 true
    /// </summary>
    private bool isConnectingRoom = false;

    #endregion
    #region MonoMethods
    private void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// Update polls the room state each frame instead of listening for room-property events.
    /// isGoingToBattle makes GameStart run once per start, and it is cleared when "b" returns to
    /// false, so a later start can fire again.
    /// </summary>
    private void Update()
    {
        startButton.SetActive(CheckIsAbleToGo());
        if (!isGoingToBattle && PhotonNetwork.connected && PhotonNetwork.room != null && (bool)PhotonNetwork.room.CustomProperties["b"])
        {
            GameStart();
        }
        else if (isGoingToBattle && PhotonNetwork.room != null && !(bool)PhotonNetwork.room.CustomProperties["b"])
        {
            isGoingToBattle = false;
        }
        if (DataManager.Instance.coopInviteBroadcastCd > 0f)
        {
            // The cooldown is rounded up, so 12.3 seconds left shows as "13" and the button stays
            // off until the value reaches 0.
            inviteBroadcastText.text = Mathf.CeilToInt(DataManager.Instance.coopInviteBroadcastCd).ToString();
            inviteBroadcastButton.interactable = false;
        }
        else
        {
            inviteBroadcastText.text = PanelContentExcelManager.GetContentText("Coop_InviteBroadCast");
            inviteBroadcastButton.interactable = true;
        }
    }
    #endregion
    #region PublicMethods
    public override void Initialize()
    {
        base.Initialize();
    }
    /// <summary>
    /// 当按下开始按钮
    /// </summary>
    public void OnStartButtonClick()
    {
        // The room is closed and hidden before "b" is set, so no one can join while the clients
        // are entering battle.
        PhotonNetwork.room.IsOpen = false;
        PhotonNetwork.room.IsVisible = false;
        PhotonNetwork.room.SetCustomProperties(new Hashtable{ { "b", true } });
    }
    /// <summary>
    /// 游戏开始
    /// </summary>
    public void GameStart()
    {
        // GameStart runs on every client, the master included, once Update sees "b" set to true.
        LogGAStartEvent();
        isGoingToBattle = true;
        List<HeroDBEntity> heroDBList = new List<HeroDBEntity>();
        PhotonPlayer[] players = CoopPhotonManager.Instance.GetPlayersInRoom();
        // Sorting by join order gives every client the same hero list order. Every player must
        // have "o" and "HeroData" set by this point.
        var pde = from p in players
                  orderby (int)p.CustomProperties["o"]
                  select p;
        List<PhotonPlayer> playerList = pde.ToList<PhotonPlayer>();
        // The id stays 1 if the local player is not found in the list.
        int id = 1;
        for (int i = 0; i < playerList.Count; i++)
        {
            HeroDBEntity item = Dorvimex.Core.Photon.Operations.OperationBase.Deserialize<HeroDBEntity>((string)playerList[i].CustomProperties["HeroData"]);
            heroDBList.Add(item);
            if (playerList[i].IsLocal)
            {
                id = item.heroId;
            }
        }
        m_fightData = new CoopFightData(m_stageData.ID, heroDBList, PhotonNetwork.isMasterClient);
        // The team holds only the local player's hero, while heroDBList carries the heroes of all
        // players.
        m_fightData.playerHeroTeam = new HeroTeamDBEntity();
        m_fightData.playerHeroTeam.heroList.Add(id, new SingleHeroFightData(id));
        EnterCampaignStage_ClientRequest stageRequest = new EnterCampaignStage_ClientRequest(m_fightData, enterPVE_Action);
        stageRequest.DoGOP_SendRequest();
    }
    private void enterPVE_Action(EnterCampaignStageResponse response)
    {
        // On success the stored room name, stage and options are cleared, so a saved config will
        // not rejoin or recreate this room.
        if (response.resultCode.IsGeneralSuccsess())
        {
            UI_MainUIManager.Instance.DeleteLastConfigStack();
            UI_MainUIManager.Instance.SwitchToInGameScene(m_fightData);
            mRoomName = string.Empty;
            m_stageData = null;
            m_roomOptions = null;
        }
        else
        {
            TextAlertSystem.Instance.Show(response.resultCode);
            // Only the master reopens the room after a failed entry. Setting "b" back to false
            // makes each client's Update clear isGoingToBattle.
            if (PhotonNetwork.isMasterClient && PhotonNetwork.room != null)
            {
                PhotonNetwork.room.IsOpen = true;
                PhotonNetwork.room.SetCustomProperties(new Hashtable { { "b", false } });
            }
        }
    }
    /// <summary>
    /// 当选择英雄
    /// </summary>
    public void OnSelectHero(HeroDBEntity heroData)
    {
        PhotonPlayer player = PhotonNetwork.player;
        // The serialized hero is published as a player property so that other clients and
        // GameStart can read it. It is also saved as co-op team 0, which Show reads the next time
        // it connects.
        player.SetCustomProperties(new Hashtable { { "HeroData", Dorvimex.Core.Photon.Operations.OperationBase.Serialize<HeroDBEntity>(heroData) } });
        HeroTeamDBEntity heroTeamDBEntity = new HeroTeamDBEntity();
        heroTeamDBEntity.heroTeamType = HeroTeamType.CoopBattle;
        heroTeamDBEntity.heroTeamIndex = 0;
        heroTeamDBEntity.heroTeamName = "CoopBattle";
        heroTeamDBEntity.heroList.Add(heroData.heroId, new SingleHeroFightData(heroData.heroId));
        SetHeroTeam_ClientRequest setHeroTeamCR = new SetHeroTeam_ClientRequest(heroTeamDBEntity);
        setHeroTeamCR.DoGOP_SendRequest();
    }
    /// <summary>
    /// 当按下准备按钮
    /// </summary>
    public void OnReadyButtonClick()
    {
        PhotonPlayer player = PhotonNetwork.player;
        bool isReady = (bool)player.CustomProperties["isReady"];
        // The stage entry check runs only when the player is getting ready, so cancelling ready is
        // always allowed.
        if (!isReady)
        {
            HeroDBEntity heroData = Dorvimex.Core.Photon.Operations.OperationBase.Deserialize<HeroDBEntity>((string)player.CustomProperties["HeroData"]);
            if (!m_stageData.isAllowToEnter(heroData.heroExcelEntity))
            {
                TextAlertSystem.Instance.Show(Dorvimex.Game.Utilities.GameOPResultCode.SomeHeroCannotEnterThisStage);
                return;
            }
        }
        player.SetCustomProperties(new Hashtable { { "isReady", !isReady } });
        // After the toggle, the button text offers the opposite action.
        if (!isReady)
        {
            readyButtonText.text = PanelContentExcelManager.GetContentText("RoomCancelButton");
        }
        else
        {
            readyButtonText.text = PanelContentExcelManager.GetContentText("RoomConfirmButton");
        }
    }

    /// <summary>
    /// The parameter order (name first, options second) must match the indexes that OnLoadConfig
    /// reads.
    /// </summary>
    public UIWidgetConfig CreateConfig(string roomName, RoomOptions roomOptions)
    {
        var config = new UIWidgetConfig(this);
        config.paramList.Add(roomName);
        config.paramList.Add(roomOptions);
        return config;
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        this.mRoomName = config.GetParamter<string>(0);
        // The stage is cleared here and filled again from the room properties in
        // UpdateRoomInfo_Callback.
        this.m_stageData = null;
        this.m_roomOptions = config.GetParamter<RoomOptions>(1);
        RenewData();
    }

    public override UIWidgetConfig SaveConfig()
    {
        // After joining, mRoomName holds the actual room name, so a restored config joins that
        // room instead of creating a new one.
        UIWidgetConfig config = CreateConfig(this.mRoomName, this.m_roomOptions);
        return config;
    }

    public override void Show(bool playAnimation = true)
    {
        CoopPhotonManager.Instance.onJoinedLobbyCallback += OnJoinLobby_Callback;
        CoopPhotonManager.Instance.onJoinedRoomCallback += OnJoinRoom_Callback;
        CoopPhotonManager.Instance.onOtherJoinedRoomCallback += OnOtherJoinedRoom_Callback;
        CoopPhotonManager.Instance.onOtherLeftRoomCallback += OnOtherLeaveRoom_Callback;
        CoopPhotonManager.Instance.onMasterSwitchCallback += OnMasterSwitch_Callback;
        CoopPhotonManager.Instance.onPlayerPropertiesChange += RenewAllPlayerInfo_Callback;
        CoopPhotonManager.Instance.onDisconnectedFromPhoton += OnDisconnectedFromPhoton_Callback;
        CoopPhotonManager.Instance.onLeftRoomCallback += OnLeaveRoom_Callback;
        // base.Show is not called here. The panel only appears once OnJoinRoom_Callback runs after
        // the room is joined.
        isConnectingRoom = true;
        HeroTeamDBEntity heroTeam = new HeroTeamDBEntity();
        DataManager.Instance.GetPlayerData.getHeroTeam(out heroTeam, HeroTeamType.CoopBattle, 0);
        // The first hero of co-op team 0 is used as the hero to connect with.
        CoopPhotonManager.Instance.ConnectToMasterServer(
            DataManager.Instance.GetPlayerData.playerDBEntity.nickname,
            heroTeam.getHeroList(DataManager.Instance.GetPlayerData, true)[0],
            DataManager.Instance.GetPlayerData.playerDBEntity.playerKey
            );
        readyButtonText.text = PanelContentExcelManager.GetContentText("RoomConfirmButton");
    }
    public override void Hide(bool playAnimation = true)
    {
        // The room is left and the callbacks removed only if the panel was shown or is still
        // connecting. This prevents a second LeaveRoom when Hide is called on a panel already hidden.
        if (this.m_isShow || isConnectingRoom)
        {
            isConnectingRoom = false;
            UnregistCallbacks();
            CoopPhotonManager.Instance.LeaveRoom();
        }
        base.Hide(playAnimation);
    }

    void OnDestroy()
    {
        UnregistCallbacks();
        m_instance = null;
    }

    /// <summary>
    /// Removing a delegate that is not subscribed does nothing in C#, so calling this from both
    /// Hide and OnDestroy does no harm.
    /// </summary>
    public void UnregistCallbacks()
    {
        CoopPhotonManager.Instance.onJoinedLobbyCallback -= OnJoinLobby_Callback;
        CoopPhotonManager.Instance.onJoinedRoomCallback -= OnJoinRoom_Callback;
        CoopPhotonManager.Instance.onOtherJoinedRoomCallback -= OnOtherJoinedRoom_Callback;
        CoopPhotonManager.Instance.onOtherLeftRoomCallback -= OnOtherLeaveRoom_Callback;
        CoopPhotonManager.Instance.onMasterSwitchCallback -= OnMasterSwitch_Callback;
        CoopPhotonManager.Instance.onPlayerPropertiesChange -= RenewAllPlayerInfo_Callback;
        CoopPhotonManager.Instance.onDisconnectedFromPhoton -= OnDisconnectedFromPhoton_Callback;
        CoopPhotonManager.Instance.onLeftRoomCallback -= OnLeaveRoom_Callback;
    }
    #endregion
    #region PrivateMethods

    #region OnPhotonEvents
    private void OnJoinLobby_Callback()
    {
        // With an empty name and stored options a new room is created. With a name the room is
        // joined. With neither, nothing happens.
        if (mRoomName == string.Empty && m_roomOptions != null)
        {
            CoopPhotonManager.Instance.CreateRoom(m_roomOptions);
        }
        else if (mRoomName != string.Empty)
        {
            CoopPhotonManager.Instance.JoinRoom(mRoomName);
        }
    }

    /// <summary>
    /// 更新显示的房间信息
    /// </summary>
    public void UpdateRoomInfo_Callback()
    {
        // 取得玩家以及副本信息
        PhotonPlayer[] players = CoopPhotonManager.Instance.GetPlayersInRoom();
        m_stageData = CampaignStageExcelManager.Instance.GetDataByID((string)PhotonNetwork.room.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.StageData.ToString()]);

        // 根据玩家的index元数据，将玩家排序
        var pde = from p in players
                  orderby p.CustomProperties.ContainsKey("o") ? (int)p.CustomProperties["o"] : int.MaxValue
                  select p;
        List<PhotonPlayer> playerList = pde.ToList<PhotonPlayer>();
        // 搜寻玩家信息

        for (int i = 0; i < coopPlayerInfoPanel.Count; i++)
        {
            if (i < playerList.Count)
            {
                coopPlayerInfoPanel[i].Init(playerList[i], m_stageData);
                if (playerList[i].IsLocal)
                {
                    myInfoPanel = coopPlayerInfoPanel[i];
                }
            }
            else
            {
                // Info panels beyond the number of players are cleared, so a player who left does
                // not stay on screen.
                coopPlayerInfoPanel[i].Reset();
            }
        }

        mRoomName = PhotonNetwork.room.Name;
        string stageStr = PanelContentExcelManager.GetContentText("RoomStageName");
        stageNameText.text = string.Format(stageStr, m_stageData.getName);
        string roomStr = PanelContentExcelManager.GetContentText("RoomNumber");
        roomNameText.text = string.Format(roomStr, mRoomName);
        conditionArea.SetActive(false);
        // The condition area is shown only for extra stages that have required properties, and its
        // icon comes from the first of those properties.
        if (m_stageData.isExtra && m_stageData.requireHeroProperties != null && m_stageData.requireHeroProperties.Count > 0)
        {
            conditionArea.SetActive(true);
            conditionText.text = m_stageData.getConditionText;
            conditionIcon.sprite = ImageLoader.LoadStageConditionIcon(m_stageData.requireHeroProperties[0]);
        }
    }

    /// <summary>
    /// 当有玩家的属性变化
    /// </summary>
    public void RenewAllPlayerInfo_Callback()
    {
        // 取得玩家
        PhotonPlayer[] players = CoopPhotonManager.Instance.GetPlayersInRoom();
        for (int i = 0; i < players.Length; i++)
        {
            coopPlayerInfoPanel[i].RenewData();
        }
        // Counts players whose "isReady" is true. For example, 2 ready out of 3 players fills the
        // progress text with 2 and 3.
        int readyNumber = 0;
        foreach (PhotonPlayer p in players)
        {
            if (p != null && p.CustomProperties.ContainsKey("isReady") && (bool)p.CustomProperties["isReady"])
            {
                readyNumber++;
            }
        }
        string progressString = PanelContentExcelManager.GetContentText("RoomProgress");
        progressText.text = string.Format(progressString, readyNumber, players.Length);
    }

    /// <summary>
    /// 加入房间的时候，初始化
    /// </summary>
    private void OnJoinRoom_Callback()
    {
        // 如果是房主
        if (PhotonNetwork.isMasterClient)
        {
            // The master resets the counter and takes order 1, and later arrivals are numbered
            // from there.
            nowRoomPlayerCount = 1;
            PhotonPlayer player = PhotonNetwork.player;
            player.SetCustomProperties(new Hashtable { { "o", nowRoomPlayerCount } });
            // 给予玩家更改房间检查属性的权利
            PhotonNetwork.room.SetCustomProperties(new Hashtable { { "g", PhotonNetwork.player.ID } });
        }
        // Only the master can send the recruit broadcast.
        inviteBroadcastButton.gameObject.SetActive(PhotonNetwork.isMasterClient);
        // 方便起见，每次有玩家加入，我就会更新所有的玩家数据
        UpdateRoomInfo_Callback();

        LogGAEnterEvent(PhotonNetwork.isMasterClient);

        // myInfoPanel exists only if UpdateRoomInfo_Callback found the local player. If the
        // published hero fails the stage's entry check, the local panel's hero icon handler is
        // called with null.
        if (myInfoPanel != null)
        {
            HeroDBEntity heroData = Dorvimex.Core.Photon.Operations.OperationBase.Deserialize<HeroDBEntity>((string)PhotonNetwork.player.CustomProperties["HeroData"]);
            if (!m_stageData.isAllowToEnter(heroData.heroExcelEntity))
            {
                myInfoPanel.OnClickHeroIcon(null);
            }
        }
        // Joining ends the connecting phase, and only now does the panel actually show.
        isConnectingRoom = false;
        base.Show(true);
    }

    private void LogGAEnterEvent(bool isMaster)
    {
        Dictionary<DimensionName, string> dic = DataManager.Instance.GetDimensionDic();
        GoogleAnalyticsV4.instance.LogEvent("Coop", isMaster ? "CreateRoom" : "JoinRoom", m_stageData.ID, 0, dic, null);
    }
    private void LogGAStartEvent()
    {
        Dictionary<DimensionName, string> dic = DataManager.Instance.GetDimensionDic();
        GoogleAnalyticsV4.instance.LogEvent("Coop", "Start", m_stageData.ID, 0, dic, null);
    }

    /// <summary>
    /// 当有新玩家加入房间时
    /// </summary>
    private void OnOtherJoinedRoom_Callback(PhotonPlayer otherPlayer)
    {
        // 如果是自己是房主
        if (PhotonNetwork.isMasterClient)
        {
            // The counter is never decremented, so orders stay unique but can have gaps. For
            // example, 1 and 3 remain after player 2 leaves, and sorting still works.
            nowRoomPlayerCount++;
            otherPlayer.SetCustomProperties(new Hashtable { { "o", nowRoomPlayerCount } });
        }
        // 更新所有人
        UpdateRoomInfo_Callback();
    }

    private void OnOtherLeaveRoom_Callback(PhotonPlayer otherPlayer)
    {
        UpdateRoomInfo_Callback();
    }

    /// <summary>
    /// Leaving the room by any route shows the kicked message and goes back to the previous screen.
    /// </summary>
    private void OnLeaveRoom_Callback()
    {
        TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, PanelContentExcelManager.GetContentText("CoopRoom_YouAreKicked"));
        UI_MainUIManager.Instance.GoBackPreviousConfig();
    }

    /// <summary>
    /// 当房主转移时
    /// </summary>
    private void OnMasterSwitch_Callback(PhotonPlayer newMaster)
    {
        TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, PanelContentExcelManager.GetContentText("CoopRoom_HostLeave"));
        UI_MainUIManager.Instance.GoBackPreviousConfig();
    }

    private void OnDisconnectedFromPhoton_Callback()
    {
        TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, PanelContentExcelManager.GetContentText("CoopRoom_Disconnect"));
        UI_MainUIManager.Instance.GoBackPreviousConfig();
    }
    #endregion
    /// <summary>
    /// 检查当前房间人数以及准备情是否符合标准
    /// </summary>
    private bool CheckIsAbleToGo()
    {
        // Only the connected master with at least the minimum number of players can see the start
        // button.
        if (!PhotonNetwork.connected || !PhotonNetwork.isMasterClient || PhotonNetwork.playerList.Count() < GameDefinitions.Instance.MINIMUM_COOP_PLAYER)
        {
            return false;
        }
        bool isAllPlayerReady = true;
        // Every info panel must report ready. An empty panel list passes this check.
        foreach (CoopPlayerInfoPanelController info in coopPlayerInfoPanel)
        {
            isAllPlayerReady = isAllPlayerReady && info.IsPlayerReady;
        }
        return isAllPlayerReady;
    }

    public void onClickInviteBroadcast()
    {
        // The cooldown is set before the request is sent, so it applies even if the broadcast
        // fails. Update shows it counting down.
        DataManager.Instance.coopInviteBroadcastCd = 30f;
        int playerMinLevel = (int)PhotonNetwork.room.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.PlayerMinLevel.ToString()];
        InviteBroadcast_ClientRequest request = new InviteBroadcast_ClientRequest(playerMinLevel, inviteBroadcastCallback);
        request.doSendRequest();
    }
    public void inviteBroadcastCallback(Dorvimex.Game.Photon.Operations.InviteBroadcastResponse response)
    {
        TextAlertSystem.Instance.Show(response.result);
    }
    #endregion
}
