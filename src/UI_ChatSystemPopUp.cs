/*
 * Runs the chat popup, which shows one chat channel at a time in a scroll grid, sends the player's
 * messages and shows incoming ones. A tab click goes to handleShowChatData, which clears the grid,
 * picks the message types for that channel and rebuilds the list from DataManager's stored chat
 * data in time order. Incoming messages come through the chat data callback into newMessageQueue.
 * Update handles one queued message per frame: it strips any special prefix, may raise an alert,
 * then adds the message to the top of the grid if its type is in the current channel. Outgoing
 * text goes through the forbidden-word filter before it is sent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using Dorvimex.SevenSouls.Utilities.Localization;
using System.Text.RegularExpressions;
using System;
using System.Linq;



/// <summary>
/// A generic scroll-view popup base plus a black-background click handler. The list overrides near
/// the end return nothing, because chat rows are built by hand in addSingleChatToFirst.
/// </summary>
public class UI_ChatSystemPopUp :
    UI_RefreshScrollView_PopUpPanel<ChatMessage>,
    IBlackGroundOnClick
{
    #region members

    /// <summary>
    /// Tab indices passed to ActiveTabButton and stored in targetTabId. The System and Coop tabs
    /// also store WorldTabIndex, so reopening the popup after those tabs lands on World.
    /// </summary>
    public const int WorldTabIndex = 0;
    public const int WhisperTabIndex = 1;
    public const int GuildTabIndex = 2;


    public Button btnGoToGuild;

    public Text errorMessage;

    /// <summary>
    /// Used by getTextModifier: each full block of this many characters adds
    /// ChatTextResizedModifierBase to a base factor of 1.
    /// </summary>
    public int ChatTextResizedEveryStringLength = 20;
    public float ChatTextResizedModifierBase = 0.1f;
    public float SendMessageFullLength = 670;
    public float SendMessageTruncateLength = 470;
    public GameObject ServerArea;
    public GameObject GuildArea;
    public GameObject WhisperArea;
    public GameObject CoopArea;

    public InputField serverInputField;
    public InputField guildInputField;
    public InputField whisperInputField;
    public InputField coopInputField;

    public GameObject serverFreeObj;
    public GameObject serverCostBbj;
    public Text txtServerChatCost;
    public Image imgServerChatCost;
    public Text txtServerdiamondCost;


    public Sprite systemTag;
    public Sprite worldTag;
    public Sprite whisperTag;
    public Sprite guildTag;
    public InputField targetPlayerName;

    public int ActiveDefaultTabButtonIndex;

    /// <summary>
    /// Set in Awake, or fetched lazily from the UI manager by Instance if accessed earlier.
    /// </summary>
    private static UI_ChatSystemPopUp m_instance;


    /// <summary>
    /// Channel currently shown. It starts as None, so calling handleShowChatData(None) first does
    /// nothing, while any other type triggers a rebuild.
    /// </summary>
    private ChatMessageType m_chatType = ChatMessageType.None;

    /// <summary>
    /// Message types listed by the current channel. Update uses it to decide whether an incoming
    /// message becomes a row.
    /// </summary>
    private List<ChatMessageType> chatTypeList = new List<ChatMessageType>();

    /// <summary>
    /// Cleared together with the grid whenever the channel changes.
    /// </summary>
    private Dictionary<int, ChatSystem_PopUpPanel_SItem> chatButtonTable = new Dictionary<int, ChatSystem_PopUpPanel_SItem>();

    /// <summary>
    /// Filled by onChatCallback and drained one item per frame by Update. It is emptied after a
    /// channel rebuild, so pending items are dropped rather than processed.
    /// </summary>
    private Queue<ChatMessage> newMessageQueue = new Queue<ChatMessage>();

    /// <summary>
    /// Tab that joinChatSuccessAction re-activates when the popup is shown.
    /// </summary>
    public int targetTabId;

    /// <summary>
    /// Whisper recipient. ShowWhisperTab sets it, SendButton_OnClick replaces it when a name is
    /// typed, and HideAction clears it.
    /// </summary>
    public PlayerPartialData m_targetPlayerData;

    public Text tagWorld;
    public Text tagWhisper;
    public Text tagGuild;

    #endregion


    #region properties

    public static UI_ChatSystemPopUp Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ChatSystemPopUp>();

            return m_instance;
        }
    }

    #endregion


    #region methods

    /// <summary>
    /// Hides every input area, then enables only what the chosen tab needs. The System tab enables
    /// no input area, so announcements are read-only. An unknown tab name leaves all areas hidden.
    /// </summary>
    public override void TabButton_OnClick(string typeName)
    {

        ServerArea.SetActive(false);
        GuildArea.SetActive(false);
        WhisperArea.SetActive(false);
        CoopArea.SetActive(false);

        switch (typeName)
        {
            case "World":
                targetTabId = WorldTabIndex;

                ServerArea.SetActive(true);
                btnGoToGuild.gameObject.SetActive(false);
                targetPlayerName.gameObject.SetActive(false);

                handleShowChatData(ChatMessageType.ServerWide);
                break;

            case "Whisper":
                targetTabId = WhisperTabIndex;

                WhisperArea.SetActive(true);
                btnGoToGuild.gameObject.SetActive(false);
                targetPlayerName.gameObject.SetActive(true);

                handleShowChatData(ChatMessageType.WhisperSend);
                break;

            case "Guild":
                targetTabId = GuildTabIndex;


                // A null guildData means the player has no guild. The tab then shows the
                // go-to-guild button instead of the guild input.
                if (DataManager.Instance.GetPlayerData.guildContainer.guildData == null)
                {
                    GuildArea.SetActive(false);
                    btnGoToGuild.gameObject.SetActive(true);

                    // Switching to None empties chatTypeList. showAllChatData would show
                    // "Chat_NoMessage", and the next line overwrites that with the no-guild text.
                    handleShowChatData(ChatMessageType.None);
                    errorMessage.text = PanelContentExcelManager.GetContentText("Chat_NoGuild");
                }
                else
                {
                    GuildArea.SetActive(true);
                    btnGoToGuild.gameObject.SetActive(false);
                    targetPlayerName.gameObject.SetActive(false);

                    handleShowChatData(ChatMessageType.Guild);
                }

                break;

            case "System":
                targetTabId = WorldTabIndex;

                CoopArea.SetActive(false);
                btnGoToGuild.gameObject.SetActive(false);
                targetPlayerName.gameObject.SetActive(false);

                handleShowChatData(ChatMessageType.SystemAnnouncement);

                break;

            case "Coop":
                // Coop chat needs a live Photon room. Otherwise only an alert shows, and the areas
                // stay hidden from the reset above.
                if (PhotonNetwork.connectedAndReady && PhotonNetwork.inRoom)
                {
                    targetTabId = WorldTabIndex;
                    CoopArea.SetActive(true);
                    btnGoToGuild.gameObject.SetActive(false);
                    targetPlayerName.gameObject.SetActive(false);

                    handleShowChatData(ChatMessageType.Coop);
                }
                else
                {
                    TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, PanelContentExcelManager.GetContentText("Chat_NotInCoop"), 1.5f);
                }

                break;
        }
    }

    #region chat system


    /// <summary>
    /// Builds one row for a message and inserts it at the top of the grid. It trims the oldest row
    /// when the room maximum is exceeded, then resizes the grid.
    /// </summary>
    protected void addSingleChatToFirst(ChatMessage chatMessage)
    {
        GameObject resObj = null;

        // Announcements use a dedicated prefab. All other types share the general row prefab.
        if (chatMessage.chatMessageType == ChatMessageType.SystemAnnouncement)
            resObj = UI_PrefabLoader.Load(PrefabName.ChatSystem_PopUpPanel_SItem, Grid, this.GetType());
        else
            resObj = UI_PrefabLoader.Load(PrefabName.ChatSystem_PopUpPanelGeneral_SItem, Grid, this.GetType());

        ChatSystem_PopUpPanel_SItem chatItem = resObj.GetComponent<ChatSystem_PopUpPanel_SItem>();

        // The translated text is written back into the message object itself, so later readers of
        // this same object see the localized text.
        string templte = getTranslateString(chatMessage.messageContent);
        chatMessage.messageContent = templte;

        chatItem.chatMessage = chatMessage;

        if (chatMessage.chatMessageType == ChatMessageType.SystemAnnouncement)
        {
            chatItem.chatType.sprite = systemTag;
            chatItem.playerName.text = PanelContentExcelManager.GetContentText("Chat_Announce");
        }
        else if (chatMessage.chatMessageType == ChatMessageType.ServerWide)
        {
            chatItem.chatType.sprite = worldTag;
        }
        else if (chatMessage.chatMessageType == ChatMessageType.WhisperRecieve)
        {
            chatItem.chatType.sprite = whisperTag;
        }
        else if (chatMessage.chatMessageType == ChatMessageType.WhisperSend)
        {
            // A sent whisper keeps the prefab's type sprite and labels the row with the
            // recipient's nickname.
            chatItem.playerName.text = "to : " + chatMessage.targetPlayerData.nickName;
        }
        else if (chatMessage.chatMessageType == ChatMessageType.Guild)
        {
            chatItem.chatType.sprite = guildTag;

            if (FloatingChatIconController.Instance != null)
                FloatingChatIconController.Instance.SetRedSpotActive();
        }
        else if (chatMessage.chatMessageType == ChatMessageType.Coop)
        {
            chatItem.chatType.sprite = systemTag;
            chatItem.playerName.text = chatMessage.targetPlayerData.nickName;
        }

        // The enum name, such as "Guild", is used directly as the localization key for the type
        // label.
        chatItem.chatTypeText.text = PanelContentExcelManager.GetContentText(chatMessage.chatMessageType.ToString());


        // Icon
        if (chatItem.PlayerIcon != null)
        {
            // For a sent whisper, targetPlayerData is the recipient, so the row shows the local
            // player's own icon instead.
            if (chatMessage.chatMessageType == ChatMessageType.WhisperSend)
            {
                chatItem.PlayerIcon.sprite = ImageLoader.LoadPlayerIcon(DataManager.Instance.GetPlayerData.playerDBEntity.picName);
            }
            else if (chatMessage.targetPlayerData != null)
            {
                chatItem.PlayerIcon.sprite = ImageLoader.LoadPlayerIcon(chatMessage.targetPlayerData.picName);
            }
        }

        // Each new row goes on top. showAllChatData adds messages oldest first, so the newest ends
        // up first in the grid.
        chatItem.transform.SetAsFirstSibling();

        chatItem.onClickCallback = onClick_ChatMessageItem;

        errorMessage.text = string.Empty;

        // Past the limit, the last child, which is the oldest row, is destroyed. setGridSize also
        // clamps to the same maximum.
        if (Grid.transform.childCount > GameDefinitions.Instance.MAXIMUM_CHAT_MESSAGE_IN_ONE_ROOM)
        {
            Transform sending = Grid.transform.GetChild(Grid.transform.childCount - 1);

            UI_PrefabLoader.DestroyGameObject(sending.gameObject);
        }

        setGridSize();
    }

    /// <summary>
    /// Clicking another player's row searches that player by nickname and opens their detail popup.
    /// Clicking one of your own messages does nothing.
    /// </summary>
    private void onClick_ChatMessageItem(ChatSystem_PopUpPanel_SItem msgItem)
    {
        if (msgItem.chatMessage.targetPlayerData.playerKey != DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
        {
            SearchPlayerClientRequest request = new SearchPlayerClientRequest(null, msgItem.chatMessage.targetPlayerData.nickName, clickSearchCallback);
            request.doGopSendRequest();
        }
    }

    public void clickSearchCallback(SearchPlayerResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            UI_FriendDetailPopUp.Instance.Show(response.player, AddFriendState.Other, response.hero, null, response.arenaData, response.hyperArenaData);
        }
        else
            TextAlertSystem.Instance.Show(response.result, 1.5f);
    }

    /// <summary>
    /// Collects stored messages for every type in chatTypeList and sorts them ascending by
    /// messageTime. Each one is stripped of special prefixes without raising popups, then added.
    /// For times 10, 20 and 30 they are added in that order, leaving 30 on top.
    /// </summary>
    public void showAllChatData()
    {
        List<ChatMessage> allMessage = new List<ChatMessage>();

        foreach (ChatMessageType mtype in chatTypeList)
        {
            Queue<ChatMessage> queueByType = DataManager.Instance.chatData.getMessageByType(mtype);
            allMessage.AddRange(queueByType);
        }

        if (allMessage.Count > 0)
        {
            allMessage.Sort((x, y) => x.messageTime.CompareTo(y.messageTime));

            foreach(ChatMessage message in allMessage)
            {
                UpdateChatMessgaeForPopUp(message);
                addSingleChatToFirst(message);
            }
            errorMessage.text = string.Empty;
        }
        else
            errorMessage.text = PanelContentExcelManager.GetContentText("Chat_NoMessage");

    }

    /// <summary>
    /// Rebuilds the grid only when the channel actually changes. Re-clicking the active tab keeps
    /// the existing rows.
    /// </summary>
    private void handleShowChatData(ChatMessageType chatMessageType)
    {
        if(m_chatType != chatMessageType)
        {
            // Children are collected first and destroyed afterwards, so the loop never walks a
            // hierarchy it is changing.
            List<Transform> transList = new List<Transform>();

            for (int i = 0; i < Grid.transform.childCount; ++i)
                transList.Add(Grid.transform.GetChild(i));

            foreach (Transform child in transList)//clear all message
            {
                UI_PrefabLoader.DestroyGameObject(child.gameObject);
            }
            chatButtonTable.Clear();

            m_chatType = chatMessageType;

            if (m_chatType == ChatMessageType.Guild)
            {
                chatTypeList = new List<ChatMessageType>() { ChatMessageType.Guild };
            }
            else if (m_chatType == ChatMessageType.ServerWide)
            {
                chatTypeList = new List<ChatMessageType>() { ChatMessageType.ServerWide };
            }
            else if (m_chatType == ChatMessageType.WhisperSend)
            {
                // The whisper channel lists both sent and received whispers together.
                chatTypeList = new List<ChatMessageType>() { ChatMessageType.WhisperSend, ChatMessageType.WhisperRecieve};
            }
            else if (m_chatType == ChatMessageType.SystemAnnouncement)
            {
                chatTypeList = new List<ChatMessageType>() { ChatMessageType.SystemAnnouncement };
            }
            else if (m_chatType == ChatMessageType.Coop)
            {
                chatTypeList = new List<ChatMessageType>() { ChatMessageType.Coop };
            }
            else
            {
                chatTypeList = new List<ChatMessageType>();
            }

            showAllChatData();

            // Stops any scroll motion and moves the grid back to the top, where the newest rows
            // are.
            MultiUIPanelBase.StopScrollView(MainScrollView.GetComponent<ScrollRect>());
            Grid.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            newMessageQueue.Clear();

            showServerWideCost();
        }        
    }

    /// <summary>
    /// Refuses to whisper to yourself. Otherwise it stores the target, pre-fills the name field and
    /// activates the whisper tab.
    /// </summary>
    public void ShowWhisperTab(PlayerPartialData playerData)
    {
        if (playerData.playerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.YouCannotWhisperYourself, 1.5f);
        }
        else
        {
            m_targetPlayerData = playerData;
            targetPlayerName.text = playerData.nickName;
            ActiveTabButton(WhisperTabIndex);
        }
    }

    /// <summary>
    /// The grid height equals the count clamped to the room maximum times (cell height + vertical
    /// spacing). For example, a cell of 100, spacing of 10, 25 rows and a maximum of 20 give 110 ×
    /// 20 = 2200.
    /// </summary>
    private void setGridSize()
    {
        int childCount = Grid.transform.childCount;

        childCount = childCount < GameDefinitions.Instance.MAXIMUM_CHAT_MESSAGE_IN_ONE_ROOM ? childCount : GameDefinitions.Instance.MAXIMUM_CHAT_MESSAGE_IN_ONE_ROOM;

        GridLayoutGroup theGrid = Grid.GetComponent<GridLayoutGroup>();
        RectTransform gridRectTransform = Grid.GetComponent<RectTransform>();

        float width = theGrid.cellSize.x;
        float height = theGrid.cellSize.y + theGrid.spacing.y;

        gridRectTransform.sizeDelta = new Vector2(width, height * childCount);
    }

    /// <summary>
    /// Integer division means only full blocks count. A 45-character text with a block of 20 gives
    /// 45/20 = 2, so the factor is 0.1 × 2 + 1 = 1.2. A null or empty text returns 1.
    /// </summary>
    private float getTextModifier(string text)
    {
        if (text == null || text == string.Empty)
            return 1f;

        int textResizeTime = text.Length / ChatTextResizedEveryStringLength;

        float modifier = ChatTextResizedModifierBase * textResizeTime + 1;

        return modifier;
    }

    #endregion

    #region request

    /// <summary>
    /// Resets the target tab to World and sends the join request. It asks for all server ids only
    /// in Debugging mode, and on success it activates the World tab.
    /// </summary>
    public void joinChatRoom()
    {
        targetTabId = WorldTabIndex;

        JoinChatRoom_ClientRequest request = new JoinChatRoom_ClientRequest(joinChatSuccessAction);

        bool isGetServerId = false;
        if(UI_MainUIManager.Instance.Mode == UI_Mode.Debugging)//only get all serverId when in Debug mode
        {
            isGetServerId = true;
        }
        request.SendRequest(isGetServerId);
    }


    private void joinChatSuccessAction()
    {
        ActiveTabButton(targetTabId);
    }

    private void leaveChatRoom()
    {
        LeaveChatRoom_ClientRequest request = new LeaveChatRoom_ClientRequest();

        request.SendRequest();
    }

    #endregion


    #region override
    /// <summary>
    /// Subscribes to incoming chat events. The handler only queues messages, so processing happens
    /// later in Update.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        DataManager.Instance.chatData.recieveChatCallback += onChatCallback;
    }

    /// <summary>
    /// Re-activates the last target tab directly, without sending a join request.
    /// </summary>
    public override void Show(bool playAnimation = false)
    {
        base.Show(playAnimation);
        joinChatSuccessAction();
    }

    /// <summary>
    /// Moves the popup to the last sibling so it draws above other popups, and refreshes the shared
    /// black background. Stale input text is also cleared.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();

        MultiUIPopUpPanel.ShowPopUpAsLastSibling(transform);
        MultiUIPopUpPanel.UpdateBlackBackground();

        clearInputMessageText();

        setText();
    }


    /// <summary>
    /// Moves the popup back to the first sibling so the black background is recomputed without it
    /// on top.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();


        MultiUIPopUpPanel.ShowPopUpAsFirstSibling(transform);
        MultiUIPopUpPanel.UpdateBlackBackground();
    }

    #endregion

    public void setText()
    {
        tagWorld.text = PanelContentExcelManager.GetContentText("Chat_TagWorld");
        tagWhisper.text = PanelContentExcelManager.GetContentText("Chat_TagWhisper");
        tagGuild.text = PanelContentExcelManager.GetContentText("Chat_TagGuild");
    }


    private void clearInputMessageText()
    {
        serverInputField.text = string.Empty;
        guildInputField.text = string.Empty;
        whisperInputField.text = string.Empty;
        coopInputField.text = string.Empty;
    }

    /// <summary>
    /// What recieverKey holds depends on the channel. A whisper to a typed name gets -1, a whisper
    /// to a stored target gets that player's key, guild chat gets the guild key and world chat gets
    /// the server id. For any other channel, messageContent stays empty and the "no chat message"
    /// alert shows.
    /// </summary>
    public void SendButton_OnClick()
    {

        bool isSuccess = true;
        int recieverKey = 0; // it depends on chat type
        string messageContent = string.Empty;

        switch (m_chatType)
        {
            case ChatMessageType.WhisperSend:
                // A typed name wins over any stored target. It replaces m_targetPlayerData with a
                // new object that holds only the nickname.
                if (targetPlayerName.text != string.Empty)
                {
                    recieverKey = -1;
                    messageContent = whisperInputField.text;

                    m_targetPlayerData = new PlayerPartialData();
                    m_targetPlayerData.nickName = targetPlayerName.text;
                }
                else
                {
                    // With no typed name and no stored target, isSuccess turns false and nothing
                    // is sent.
                    if (m_targetPlayerData == null)
                        isSuccess = false;
                    else
                        recieverKey = m_targetPlayerData.playerKey;
                    messageContent = whisperInputField.text;
                }
                break;

            case ChatMessageType.Guild:

                if (DataManager.Instance.GetPlayerData.guildContainer.guildData == null)
                {
                    TextAlertSystem.Instance.Show(GameOPResultCode.YouAreNotInGuild, 1.5f);
                    isSuccess = false;
                }
                else
                {
                    recieverKey = DataManager.Instance.GetPlayerData.guildContainer.guildData.guildKey;
                    messageContent = guildInputField.text;
                }

                break;

            case ChatMessageType.ServerWide:
                recieverKey = DataManager.Instance.GetPlayerData.playerDBEntity.serverId;
                messageContent = serverInputField.text;
                break;
        }

        // The empty check runs first, so blank or whitespace-only text always gives the alert,
        // whatever isSuccess is.
        if (messageContent.Trim() == string.Empty)
            TextAlertSystem.Instance.Show(GameOPResultCode.NoChatMessage, 1.5f);
        else if (isSuccess)
        {
            messageContent = translateForbidden(messageContent);

            // The timestamp comes from the player's synchronized time, which is the value
            // showAllChatData sorts by.
            ChatMessage message = new ChatMessage()
            {
                chatMessageType = m_chatType,
                senderKey = DataManager.Instance.GetPlayerData.playerDBEntity.playerKey,
                recieverkey = recieverKey,
                messageContent = messageContent,
                targetPlayerData = m_targetPlayerData,
                messageTime = DataManager.Instance.GetPlayerData.synchronizedNowTime,
            };

            SendChatMessage_ClientRequest request = new SendChatMessage_ClientRequest(message, chatRequestCallback);

            request.SendRequest();

            // Inputs are cleared as soon as the request is sent, before any response arrives.
            clearInputMessageText();
        }
    }

    /// <summary>
    /// Coop messages skip the server request and go through CoopDelegateManager after the same
    /// empty check and filter.
    /// </summary>
    public void SendButtonCoop_OnClick()
    {
        string messageContent = coopInputField.text;

        if (messageContent.Trim() == string.Empty)
            TextAlertSystem.Instance.Show(GameOPResultCode.NoChatMessage, 1.5f);
        else
        {
            messageContent = translateForbidden(messageContent);

            CoopDelegateManager.Instance.sendCoopChatMessage(messageContent);
        }
    }

    /// <summary>
    /// Reads the result from the request class's static response. The resources panel and
    /// world-chat cost display refresh whether the send succeeded or not.
    /// </summary>
    private void chatRequestCallback()
    {
        if (!SendChatMessage_ClientRequest.response.result.IsGeneralSuccsess())
            TextAlertSystem.Instance.Show(SendChatMessage_ClientRequest.response.result, 1.5f);

        UI_MainUIManager.Instance.RenewResourcesPanelAction();
        showServerWideCost();
    }

    /// <summary>
    /// Compares serverWideChatTimes with the free count. For example, with a free count of 5 and 3
    /// sends, the free panel shows 2 remaining plus "/" and the configured free total. At 5 or more
    /// sends, the diamond cost panel shows instead.
    /// </summary>
    public void showServerWideCost()
    {
        int currentChatCount = DataManager.Instance.GetPlayerData.playerDBEntity.serverWideChatTimes;
        if (currentChatCount >= GameDefinitions.Instance.FREE_SERVER_WIDE_CHAT_COUNT)
        {
            serverFreeObj.SetActive(false);
            serverCostBbj.SetActive(true);

            txtServerdiamondCost.text = GameDefinitions.Instance.SERVER_WIDE_CHAT_DIAMOND_COST.ToString();
        }
        else
        {
            serverFreeObj.SetActive(true);
            serverCostBbj.SetActive(false);

            int count = GameDefinitions.Instance.FREE_SERVER_WIDE_CHAT_COUNT - currentChatCount;
            string desc = string.Format(PanelContentExcelManager.GetContentText("ChatServer_Free"), count.ToString());

            txtServerChatCost.text = desc + "/" + DataWithIDManager<ParamExcelEntity, string>.Instance.GetDataByID("FREE_SERVER_WIDE_CHAT_COUNT").paramValue;
        }
    }

    #endregion

    #region event

    /// <summary>
    /// Dropping the whisper target means a reopened popup won't whisper the previous recipient.
    /// </summary>
    public void HideAction()
    {
        m_targetPlayerData = null;
        Hide(true);
    }

    public void BlackBackground_OnClick()
    {
        HideAction();
    }


    private void onChatCallback(SendChatMessageEvent theEvent)
    {
        newMessageQueue.Enqueue(theEvent.chatMessage);
    }
    #endregion


    #region unity function

    private void Awake()
    {
        m_instance = this;
    }

    private void Start()
    {
    }

    /// <summary>
    /// Processes at most one incoming message per frame. It raises the floating icon's red spot for
    /// guild messages and received whispers even when that channel isn't shown.
    /// </summary>
    void Update()
    {
        if (newMessageQueue.Count > 0)
        {
            ChatMessage chatMsg = newMessageQueue.Dequeue();
            UpdateChatMessgaeForPopUp(chatMsg, true);

            if (chatMsg.chatMessageType == ChatMessageType.Guild || chatMsg.chatMessageType == ChatMessageType.WhisperRecieve)
            {
                if (FloatingChatIconController.Instance != null)
                    FloatingChatIconController.Instance.SetRedSpotActive();
            }

            if (chatTypeList.Contains(chatMsg.chatMessageType))
                addSingleChatToFirst(chatMsg);
        }
    }

    #endregion

    /// <summary>
    /// Handles content beginning "##ShowPopUp" or "##ShowTextAlert". The content is split on
    /// MAIL_SPECIAL_SPLIT_MARK, the header segment is dropped, and the rest is rejoined with "##".
    /// If only the header existed, the content becomes empty. The header's part after the first
    /// '&amp;' names the popup or alert type.
    /// </summary>
    private void UpdateChatMessgaeForPopUp(ChatMessage message, bool isShowPopUp = false)
    {
        if (message.messageContent.StartsWith("##ShowPopUp"))
        {
            string[] sps = (message.messageContent).Split(new string[] { GameDefinitions.Instance.MAIL_SPECIAL_SPLIT_MARK }, System.StringSplitOptions.RemoveEmptyEntries);
            string[] ssps = new string[sps.Length - 1];
            for (int i = 1; i < sps.Length; i++)
            {
                ssps[i - 1] = sps[i];
            }
            message.messageContent = string.Join("##", ssps);

            if (isShowPopUp)
            {
                string[] spss = sps[0].Split('&');
                switch (spss[1])
                {
                    case "UI_RaidBossAlertPopUp":
                        // The raid boss popup shows only if it isn't already showing.
                        if (UI_RaidBossAlertPopUp.Instance.m_isShow == false)
                            UI_RaidBossAlertPopUp.Instance.Show(getTranslateString(message.messageContent));
                        break;
                    case "UI_CoopAlertPopUp":
                        // The coop alert is skipped for the player's own messages and while the
                        // player is already in a Photon room.
                        if (message.senderKey != DataManager.Instance.GetPlayerData.playerDBEntity.playerKey && !PhotonNetwork.inRoom)
                            TextAlertSystem.Instance.Show(TextAlertMessageType.Coop, getTranslateString(message.messageContent), 5f);
                        break;
                }
            }
        }
        else if (message.messageContent.StartsWith("##ShowTextAlert"))
        {
            string[] sps = (message.messageContent).Split(new string[] { GameDefinitions.Instance.MAIL_SPECIAL_SPLIT_MARK }, System.StringSplitOptions.RemoveEmptyEntries);
            string[] ssps = new string[sps.Length - 1];
            for (int i = 1; i < sps.Length; i++)
            {
                ssps[i - 1] = sps[i];
            }
            message.messageContent = string.Join("##", ssps);

            if (isShowPopUp)
            {
                string[] spss = sps[0].Split('&');
                // Enum.Parse throws if the header's alert name isn't a TextAlertMessageType
                // member.
                TextAlertMessageType type = (TextAlertMessageType)Enum.Parse(typeof(TextAlertMessageType), spss[1]);

                if (message.senderKey != DataManager.Instance.GetPlayerData.playerDBEntity.playerKey && !PhotonNetwork.inRoom)
                    TextAlertSystem.Instance.Show(type, getTranslateString(message.messageContent), 5f);
            }
        }
    }

    public override void Item_OnClick(int index, GameObject item)
    {
    }

    protected override void setScrollViewItemData()
    {
    }

    /// <summary>
    /// Always empty, because chat rows are created directly by addSingleChatToFirst.
    /// </summary>
    protected override List<ChatMessage> getItemDataList()
    {
        return new List<ChatMessage>();
    }


    public void onClickCloseChat()
    {
        Hide(playAnimation: true);
    }



    /// <summary>
    /// Text without "##" returns unchanged. Otherwise the first split segment is a key in
    /// "CategoryBoardcastText", and the rest are string.Format arguments, where an argument shaped
    /// "category&amp;key" is localized first. For example, segments K, Item&amp;Sword and 3 format
    /// K's template with the localized Sword and "3".
    /// </summary>
    public string getTranslateString(string str)
    {
        if (str.Contains("##"))
        {
            string[] result = (str).Split(new string[] { GameDefinitions.Instance.MAIL_SPECIAL_SPLIT_MARK }, System.StringSplitOptions.RemoveEmptyEntries);
            if (result.Length > 0)
            {
                string args = Localizer.GetLocalization("CategoryBoardcastText", result[0].ToString(), true);
                if (result.Length > 1)
                {
                    string[] sps = new string[result.Length - 1];
                    for (int i = 1; i < result.Length; i++)
                    {
                        if (result[i].Contains('&'))
                        {
                            string[] defaultStringSplitContent = result[i].Split(new char[] { '&' });
                            result[i] = Localizer.GetLocalization(defaultStringSplitContent[0], defaultStringSplitContent[1], true);
                        }
                        sps[i - 1] = result[i];
                    }

                    args = string.Format(args, sps);
                }
                return args;

            }
            return str;
        }
        return str;
    }


    /// <summary>
    /// Each forbidden entry's ID is used as a case-insensitive regex pattern, and every match
    /// becomes "**". Entries run in list order, so earlier replacements change what later patterns
    /// can match.
    /// </summary>
    public string translateForbidden(string str)
    {
        List<ForbiddenWordExcelEntity> lists = ForbiddenWordExcelManager.Instance.GetList;
        for (int i = 0; i < lists.Count; i++)
        {
            str = Regex.Replace(str, lists[i].ID, "**", RegexOptions.IgnoreCase);
        }
        return str;
    }

}
