/*
 * Turns Photon room events during co-op play into a move to the disconnect scene. Start hooks the
 * handlers onto CoopPhotonManager. Outside the GameHall scene, a leave, a master switch or a
 * disconnect calls changeToCoopDisconnectScene, which stores a reason key, changes scene and
 * leaves the room, unless victoryFlag is set. leftForDisconnect is shared between that method and
 * OnLeftRoom_Callback. Every event is also pushed onto an on-screen debug list, and co-op chat
 * goes out and comes back through one RPC.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Dorvimex.Game;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using UnityEngine.SceneManagement;
using Dorvimex.Game.Utilities;


//O:需要誰處理    X:異常下沒人可以處理
public class CoopDelegateManager : MonoBehaviour
{
    static CoopDelegateManager m_instance;
    public static CoopDelegateManager Instance { get { return m_instance; } }

    //test
    private const int COOP_DEBUG_LOG_COUNT = 7;
    private Stack<string> strStack = new Stack<string>();

    public bool victoryFlag = false;

    private bool leftForDisconnect = false;

    void Awake()
    {
        m_instance = this;
    }

    void Start()
    {
        CoopPhotonManager.Instance.onJoinedRoomCallback += OnJoinRoom_Callback;
        CoopPhotonManager.Instance.onMasterSwitchCallback += OnMasterSwitch_Callback;

        CoopPhotonManager.Instance.onLeftRoomCallback += OnLeftRoom_Callback;
        CoopPhotonManager.Instance.onOtherLeftRoomCallback += OnOtherLeaveRoom_Callback;

        CoopPhotonManager.Instance.onDisconnectedFromPhoton += OnDisconnectedFromPhoton_Callback;
    }

    //參與房間
    //O  需要切換進房間的人
    //X  其他Client
    public void OnJoinRoom_Callback()
    {
        // A fixed viewID gives this PhotonView the same id on every client, which the chat RPC
        // needs to reach the matching component.
        this.GetComponent<PhotonView>().viewID = 666;
        // Each new room starts with the victory flag off, so disconnect handling is active again,
        // and with no leftover reason or co-op chat.
        setVictoryFlag(false);
        leftForDisconnect = false;

        if (DataManager.Instance.chatData.chatMessageDictionary.ContainsKey(ChatMessageType.Coop))
        {
            DataManager.Instance.chatData.chatMessageDictionary[ChatMessageType.Coop].Clear();
        }
        DataPass.ClearParameter(SceneLoadingSystem.COOP_DISCONNECT_REASON);

        COOP_DEBUG_LOG("OnJoinRoom", true); //O

    }

    //其他人離開房間
    //O  原生Client   還沒進入Coop Scene
    //O  其他Client   還未進入Coop Scene
    //X  其他Client   已經進入Coop Scene
    public void OnOtherLeaveRoom_Callback(PhotonPlayer player)
    {
        bool isHandle = false;

        if (SceneManager.GetActiveScene().name != SceneName.GameHall.ToString())
        {
            // If the minimum were 2, a room dropping to 1 player sends the remaining player to the
            // disconnect scene.
            if (PhotonNetwork.room.PlayerCount < GameDefinitions.Instance.MINIMUM_COOP_PLAYER)
            {
                changeToCoopDisconnectScene("CoopDis_OtherLeaveRoomNotEnough");
                PhotonNetwork.LeaveRoom();
                isHandle = true; //O
            }
        }

        COOP_DEBUG_LOG("OnOtherLeaveRoom", isHandle);
    }

    //切換Master
    //O  原生Master
    //X  群體Client
    public void OnMasterSwitch_Callback(PhotonPlayer player)
    {
        bool isHandle = false;

        if (SceneManager.GetActiveScene().name != SceneName.GameHall.ToString())
        {
            changeToCoopDisconnectScene("CoopDis_MasterSwitch");
            isHandle = true;//O
        }

        COOP_DEBUG_LOG("OnOtherLeaveRoom", isHandle);
    }

    //原生Client離開房間(可能自己切場景或中途被踢)
    //O  原生CLient
    //X  群體Client
    public void OnLeftRoom_Callback()
    {
        bool isHandle = false;

        // A leave that changeToCoopDisconnectScene started only clears the flag here, so a later
        // leave with no flag is treated as the player's own.
        if (leftForDisconnect)
        {
            leftForDisconnect = false;
        }
        else if (SceneManager.GetActiveScene().name != SceneName.GameHall.ToString())
        {
            changeToCoopDisconnectScene("CoopDis_YouLeaveRoom");  //O isHandle
            isHandle = true;
        }
        COOP_DEBUG_LOG("OnLeftRoom", isHandle); //O
    }

    //跳離Photon(因為網路等因素與Server中斷)
    //O  原生Client             還沒進入Coop Scene
    //O  其他Client             還沒進入Coop Scene
    //O  全體Client             已經進入Coop Scene
    public void OnDisconnectedFromPhoton_Callback()
    {
        bool isHandle = false;

        if (SceneManager.GetActiveScene().name != SceneName.GameHall.ToString())
        {
            changeToCoopDisconnectScene("CoopDis_YouLeaveRoom");
            isHandle = true;  //O
        }

        COOP_DEBUG_LOG("OnDisconnectedFromPhoton", isHandle);
    }

    public void changeToCoopDisconnectScene(string reason)
    {
        bool isHandle = false;

        // With the victory flag set, nothing is stored, no scene changes and the room is not left;
        // only the log entry is written.
        if (!getVictoryFlag())
        {
            DataPass.SetParameter(SceneLoadingSystem.COOP_DISCONNECT_REASON, reason, false);
            // The reason is stored even when the disconnect scene is already active; only the
            // scene load is skipped.
            if (SceneManager.GetActiveScene().name != SceneName.CoopDisconnect.ToString())
            {
                ChangeSceneHelper.gotoCoopDisconnectScene(SceneName.GameHall);
            }
            if (SceneLoadingSystem.Instance != null)
            {
                SceneLoadingSystem.Instance.coopDisconnectFunc();
            }

            // Leaving here raises OnLeftRoom again; the flag makes that call keep the stored
            // reason.
            leftForDisconnect = true;
            PhotonNetwork.LeaveRoom();
            isHandle = true;  //O
        }

        COOP_DEBUG_LOG("changeToCoopDisconnectScene", isHandle);
    }


    //test
    public void setVictoryFlag(bool isCheck)
    {
        COOP_DEBUG_LOG_COLOR("V_FLAG " + isCheck);

        victoryFlag = isCheck;
    }
    public bool getVictoryFlag()
    {
        return victoryFlag;
    }

    public void COOP_DEBUG_LOG(string text, bool isHandle)
    {
        // For example "OnDisconnectedFromPhoton" (24 characters) is cut to "OnDisconnectedF".
        if (text.Length > 15)
        {
            text = text.Substring(0, 15);
        }

        // Minute and second are not zero-padded, for example "OnLeftRoom 5:7 True".
        string push = text + " " + System.DateTime.Now.Minute + ":" + System.DateTime.Now.Second + " " + isHandle;
        strStack.Push(push);

        string final = string.Empty;
        // Stack enumeration runs from the top, so index 0 is the newest entry and the text lists
        // the newest first; the whole text is rebuilt from every entry on each call.
        for (int i = 0; i < strStack.Count; i++)
        {
            final += strStack.ElementAt(i) + "\n";
        }

        DontDestroy.Instance.setText(final);
    }

    public void COOP_DEBUG_LOG_COLOR(string text)
    {
        // Unity rich-text colour tags make the victory-flag changes show in red in the list.
        string push = "<color=#FF0000>" + text + "</color>";
        strStack.Push(push);

        string final = string.Empty;
        for (int i = 0; i < strStack.Count; i++)
        {
            final += strStack.ElementAt(i) + "\n";
        }

        DontDestroy.Instance.setText(final);
    }

    //傳送合作遊戲聊天室消息
    public void sendCoopChatMessage(string content)
    {
        ChatMessage chatMessage;

        // recieverkey 0 and the Coop type mark a room-wide message, not a private one.
        ChatMessage newMessage = new ChatMessage();
        newMessage.chatMessageType = ChatMessageType.Coop;
        newMessage.senderKey = DataManager.Instance.GetPlayerData.playerDBEntity.playerKey;
        newMessage.recieverkey = 0;
        newMessage.messageContent = content;
        newMessage.targetPlayerData = new PlayerPartialData(DataManager.Instance.GetPlayerData.playerDBEntity);
        newMessage.messageTime = DataManager.Instance.GetPlayerData.synchronizedNowTime;
        chatMessage = newMessage;

        string serialChatMessage = OperationBase.Serialize(chatMessage);

        // PhotonTargets.All includes the sender, so the sender's own message also arrives through
        // recieveCoopChatMessage and is not added locally here.
        this.GetComponent<PhotonView>().RPC("recieveCoopChatMessage", PhotonTargets.All
            , serialChatMessage);
    }

    //成功傳送的RPC，client必需當做message處理並播給UI更新聊天紀錄
    [PunRPC]
    public void recieveCoopChatMessage(string serialChatMessage)
    {
        // The string must come from OperationBase.Serialize of a ChatMessage, as
        // sendCoopChatMessage produces.
        ChatMessage chatMessage = OperationBase.Deserialize<ChatMessage>(serialChatMessage);
        DataManager.Instance.chatData.onRecieveCoopMessage(chatMessage);
    }
}
