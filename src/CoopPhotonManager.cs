/*
 * Connects the client to Photon for co-op play, creates, checks and joins rooms, and passes
 * Photon's callbacks on to whatever listeners are assigned to the public delegate fields.
 * ConnectToMasterServer first publishes the local player's custom properties. It then either
 * reuses a live connection or connects with a game version built from Version and the active scene
 * index, and the lobby callback fires two frames later. CreateRoom and JoinRoom open the same
 * JoinRoom loading key, which OnJoinedRoom or the failure handlers close.
 */
using Dorvimex.Game.Client.LoadingSystem;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// 用來管理共鬥的photon機制
/// 共鬥需要funfia版本號來分別
/// 需要控制玩家上下線
/// </summary>
public class CoopPhotonManager : Photon.MonoBehaviour
{
    /// <summary>
    /// Each event holds one delegate and is raised only when the field is non-null. Plain
    /// assignment replaces any earlier listener.
    /// </summary>
    public CoopPhotonDelegate onJoinedLobbyCallback;
    public CoopPhotonDelegate onJoinedRoomCallback;
    public CoopPhotonDelegate onLeftRoomCallback;
    public CoopPhotonPlayerDelegate onOtherJoinedRoomCallback;
    public CoopPhotonPlayerDelegate onOtherLeftRoomCallback;
    public CoopPhotonPlayerDelegate onMasterSwitchCallback;
    public CoopPhotonDelegate onPlayerPropertiesChange;
    public CoopPhotonDelegate onDisconnectedFromPhoton;

    public delegate void CoopPhotonDelegate();
    public delegate void CoopPhotonPlayerDelegate(PhotonPlayer player);

    private static CoopPhotonManager m_instance;

    public static CoopPhotonManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        // The static reference is overwritten by every Awake, so the newest component wins.
        // Nothing in this class clears it.
        m_instance = this;
    }

    /// <summary>
    /// First part of the Photon game version string. Photon matches only clients with identical
    /// version strings, so changing this separates players into different pools.
    /// </summary>
    public byte Version = 1;

    void Start()
    {
        // PUN keeps the connection for this many seconds after the app goes to the background
        // before dropping it.
        PhotonNetwork.BackgroundTimeout = 2f;
    }

    public void OnApplicationPause(bool isPause)
    {
    }

    #region 進共鬥場景，在一開始的連線

    /// <summary>
    /// 在進入共鬥場景後會先預檢是否有連上photonserver
    ///     有的話，直接取得大廳資訊
    ///     沒有的話，就進行連線
    /// </summary>
    public void ConnectToMasterServer(string nickName, HeroDBEntity heroData, int playerKey)
    {
        PhotonNetwork.player.NickName = nickName;
        // Properties are set before the connection branch, so they are in place whichever path
        // runs and travel with the player into any room. HeroData is stored in serialized form
        // rather than as the entity.
        Hashtable propertiesToSet = new Hashtable();
        propertiesToSet.Add("HeroData", Dorvimex.Core.Photon.Operations.OperationBase.Serialize<HeroDBEntity>(heroData));
        propertiesToSet.Add("isReady", false);
        propertiesToSet.Add("isInBattle", false);
        propertiesToSet.Add("pk", playerKey);
        PhotonNetwork.player.SetCustomProperties(propertiesToSet);

        if (PhotonNetwork.connected)
        {
            // Already connected: the lobby callback is still deferred, matching the timing of the
            // OnJoinedLobby path.
            StartCoroutine(LateCallback(this.JoinedLobbyCallback));
        }
        else
        {
            // The loading entry opened here is closed by OnJoinedLobby on success or by
            // OnFailedToConnectToPhoton on failure.
            ClientLoadingSystem.Instance.startUnitLoading_Specific(true, OPRequestDesc.ConnectToMasterServer.ToString(), null, null);
            // Version 1 in the scene with build index 3 gives "1.3", so players in different co-op
            // scenes never share a lobby.
            PhotonNetwork.ConnectUsingSettings(this.Version + "." + SceneManagerHelper.ActiveSceneBuildIndex);
        }
    }

    /// <summary>
    /// Runs the action after two end-of-frame waits instead of immediately. Listeners that are
    /// assigned in the same frame as the connect call still receive it.
    /// </summary>
    IEnumerator LateCallback(Action action)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        action();
    }


    public virtual void OnJoinedLobby()
    {
        //  do next regular connect
        ClientLoadingSystem.Instance.endUnitLoading(OPRequestDesc.ConnectToMasterServer.ToString());
        StartCoroutine(LateCallback(this.JoinedLobbyCallback));
    }


    /// <summary>
    /// Looks the room up in PUN's cached lobby list. Checks run in this order: player level,
    /// chapter and stage access, at least one hero allowed, then energy. The first failure is
    /// returned, and CoopRoomNotFound is returned when no name matches.
    /// </summary>
    public static GameOPResultCode CheckRoom(string roomName, int playerLv)
    {
        RoomInfo[] availableRooms = PhotonNetwork.GetRoomList();
        foreach (RoomInfo room in availableRooms)
        {
            if (room.Name == roomName)
            {
                //  check level is enough
                if (playerLv >= ((int)room.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.PlayerMinLevel.ToString()]))
                {
                    // The lobby copy of StageData holds only the stage ID, which is resolved to
                    // the full entity here.
                    string stageDataString = (string)room.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.StageData.ToString()];
                    CampaignStageExcelEntity stageData = CampaignStageExcelManager.Instance.GetDataByID(stageDataString);

                    //  check stage is allow to enter
                    EnterCampaignStageGOP gop = new EnterCampaignStageGOP(stageData.ID, null, false, true, true);
                    GameOPResultCode gopResultCode = gop.checkChapterAndStage(DataManager.Instance.GetPlayerData);
                    if (!gopResultCode.IsGeneralSuccsess())
                    {
                        return gopResultCode;
                    }

                    //  check at least one hero can enter
					if(DataManager.Instance.GetPlayerData.heroDictionary.Values.Any(h=>stageData.isAllowToEnter(h.heroExcelEntity)))
					{
						if(stageData.isCoopJoinNeedEnergy)
						{
							CheckEnergyGOP energyGOP = new CheckEnergyGOP();
							energyGOP.execute(DataManager.Instance.GetPlayerData);

							// Energy is floored before the comparison. For example, 9.7 energy
							// becomes 9, and a stage needing 10 returns EnergyIsNotEnough.
							int currentEnergyInt = Mathf.FloorToInt(energyGOP.currentTimeEnergy);
							if (currentEnergyInt < stageData.totalEnergy)
                            {
                                return GameOPResultCode.EnergyIsNotEnough;
                            }
                            return GameOPResultCode.Success;
							
						}
						else
						{
							return GameOPResultCode.Success;
						}

					}
					else
					{
						return GameOPResultCode.NoHeroCanEnterThisStage;
					}
                }
                else
                {
                    return GameOPResultCode.PlayerLevelIsNotEnough;
                }
            }
        }

        return GameOPResultCode.CoopRoomNotFound;
    }

    private void JoinedLobbyCallback()
    {
        if (onJoinedLobbyCallback != null)
        {
            onJoinedLobbyCallback();
        }
    }
    #endregion

    #region 開房間

    /// <summary>
    /// 建立房間，房間名稱包含玩家編號
    /// </summary>
    public void CreateRoom(RoomOptions roomOptions)
    {
        // Closed in OnJoinedRoom, OnPhotonJoinRoomFailed or OnPhotonCreateRoomFailed under the
        // JoinRoom key, shared with JoinRoom.
        ClientLoadingSystem.Instance.startUnitLoading_Specific(true, OPRequestDesc.JoinRoom.ToString(), null, null);
        // The room is named by getRoomKey. A name already in use ends in OnPhotonCreateRoomFailed.
        PhotonNetwork.CreateRoom(getRoomKey(), roomOptions, null);

    }
    #endregion

    #region 進房間

    //  用來隨機產生房號，先隨機產生兩碼前置碼，再接上玩家編號的五碼編號
    //  再把七碼數字透過randomPerm來排列
    public string getRoomKey()
    {
        // Example: prefix "07" and playerKey 1 give 1 + 13024 = "13025", so source is "0713025".
        // Taking positions 4,3,6,1,2,0,5 yields "0357102". The permutation reads only the first
        // seven characters of source.
        string prefixRandomString = UnityEngine.Random.Range(0, 100).ToString("D2");
        string playerKeyPart = (DataManager.Instance.GetPlayerData.playerDBEntity.playerKey + 13024).ToString("D5");

        string source = prefixRandomString + playerKeyPart;
        List<int> randomPerm = new List<int>(new int[] { 4, 3, 6, 1, 2, 0, 5 });

        string dest = string.Empty;
        for (int i = 0; i < randomPerm.Count; i++)
        {
            dest += source[randomPerm[i]];
        }

        return dest;
    }

    /// <summary>
    /// 當玩家選擇進房時進行連線
    /// </summary>
    public void JoinRoom(string roomName)
    {
        ClientLoadingSystem.Instance.startUnitLoading_Specific(true, OPRequestDesc.JoinRoom.ToString(), null, null);

        //  prepare player order
        PhotonPlayer player = PhotonNetwork.player;
        Hashtable propertiesToSet = new Hashtable();
        // SetNextPlayer orders players by "o". A joiner starts at 99999, so it sorts after players
        // holding smaller values.
        propertiesToSet.Add("o", 99999);
        player.SetCustomProperties(propertiesToSet, null, false);

        PhotonNetwork.JoinRoom(roomName);
    }
    #endregion

    #region 離開房間
    public void LeaveRoom()
    {
        if (PhotonNetwork.connected && PhotonNetwork.inRoom)
        {
            // Reuses the ConnectToMasterServer key, so it is ended by OnJoinedLobby or
            // OnFailedToConnectToPhoton, not by OnLeftRoom.
            ClientLoadingSystem.Instance.startUnitLoading_Specific(true, OPRequestDesc.ConnectToMasterServer.ToString(), null, null);
            PhotonNetwork.LeaveRoom();
        }
    }
    #endregion

    #region 一般共鬥事件

    #region 連線失敗

    /// <summary>
    /// 透過socket連線失敗不會call這個
    /// 當遇到異常情況(例如玩家端太久沒收到訊息)會call這個
    /// </summary>
    public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        // Panel callbacks are unregistered before the UI goes back, so the panel gets no further
        // room events while leaving.
        UI_CoopRoomPanel.Instance.UnregistCallbacks();
        ClientLoadingSystem.Instance.endUnitLoading(OPRequestDesc.ConnectToMasterServer.ToString());
        TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, cause.ToString(), 1.5f);
        UI_MainUIManager.Instance.GoBackPreviousConfig();
    }
    #endregion

    #region 加入房間成功
    public void OnJoinedRoom()
    {
        ClientLoadingSystem.Instance.endUnitLoading(OPRequestDesc.JoinRoom.ToString());

        if (onJoinedRoomCallback != null)
        {
            onJoinedRoomCallback();
        }
    }
    #endregion

    #region 其他玩家進出房間
    public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        if (onOtherJoinedRoomCallback != null)
        {
            onOtherJoinedRoomCallback(newPlayer);
        }
    }

    public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (onOtherLeftRoomCallback != null)
        {
            onOtherLeftRoomCallback(otherPlayer);
        }
    }

    public PhotonPlayer[] GetPlayersInRoom()
    {
        return PhotonNetwork.playerList;
    }

    //  返回值:當關卡開始後，其他人需透過返回值同步開啟
    public int SetNextPlayer()
    {
        //  determine next player
        PhotonPlayer[] playersInRoom = PhotonNetwork.playerList;
        // OrderBy is stable, so players with equal "o" values keep their playerList order.
        List<PhotonPlayer> playerList = playersInRoom.OrderBy(p => (int)p.CustomProperties["o"]).ToList();
        // The list wraps around. With three players and the local one at index 2, (2 + 1) % 3 = 0
        // picks the first player. If the local player is not found, FindIndex gives -1 and index 0
        // is chosen.
        int nextPlayerID = playerList[(playerList.FindIndex(p => p.ID == PhotonNetwork.player.ID) + 1) % playerList.Count].ID;

        //  set next player to room
        Room room = PhotonNetwork.room;
        Hashtable toSet = new Hashtable();
        toSet.Add("g", nextPlayerID);
        // Other clients read the chosen ID from room property "g". The same ID is also returned to
        // the caller.
        room.SetCustomProperties(toSet, null, false);

        return nextPlayerID;
    }
    #endregion

    #region 進入房間失敗
    /// <summary>
    /// 進入房間失敗
    /// 如果房間未開放，或是房間不存在的話會call這個
    /// </summary>
    public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        ClientLoadingSystem.Instance.endUnitLoading(OPRequestDesc.JoinRoom.ToString());
        UI_CoopRoomPanel.Instance.UnregistCallbacks();
        TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, PanelContentExcelManager.GetContentText("Coop_OnPhotonJoinRoomFailed"), 1.5f);
        UI_MainUIManager.Instance.GoBackPreviousConfig();
    }
    #endregion

    /// <summary>
    /// 建立房間失敗，處理方式與進入房間失敗相同
    /// </summary>
    public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        // CreateRoom opened the JoinRoom loading key, so the join-failure handler closes it the
        // same way.
        OnPhotonJoinRoomFailed(codeAndMsg);
    }

    #region 主機切換
    public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        if (onMasterSwitchCallback != null)
        {
            onMasterSwitchCallback(newMasterClient);
        }
    }
    #endregion

    #region 玩家屬性更換(開關麥克風，是否準備完成)

    /// <summary>
    /// 更換屬性call這個
    /// </summary>
    public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
        //  handle refresh room player status in room
        if (onPlayerPropertiesChange != null)
        {
            onPlayerPropertiesChange();
        }

    }

    #endregion

    #region 離開房間

    public virtual void OnLeftRoom()
    {
        if (onLeftRoomCallback != null)
        {
            onLeftRoomCallback();
        }
    }
    #endregion

    #region 離開連線(退出遊戲)

    public virtual void OnDisconnectedFromPhoton()
    {
        if (this.onDisconnectedFromPhoton != null)
        {
            this.onDisconnectedFromPhoton();
        }
    }
    #endregion
    #endregion
}
