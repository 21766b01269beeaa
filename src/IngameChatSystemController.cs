/*
 * Drives the tabbed chat popup for world, whisper, guild, system and co-op messages. A tab click
 * hides every input area, shows the area for that tab and calls handleShowChatData. When the
 * message type changes, that method clears the grid, picks the message types to show and rebuilds
 * the grid from the stored chat data, sorted by time. Live messages come through the chat data
 * callback subscribed in Initialize. They are queued, and Update takes one per frame, adding it
 * only if its type is in the current filter. SendButton_OnClick builds the outgoing message from
 * the current type, while co-op text goes through CoopDelegateManager instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using UnityEngine;
using UnityEngine.UI;

public class IngameChatSystemController  :UI_RefreshScrollView_PopUpPanel<ChatMessage>
{
    public const int WorldTabIndex = 0;
    public const int WhisperTabIndex = 1;
    public const int GuildTabIndex = 2;
    /// <summary>
    /// Used with the next field by getTextModifier. Each full block of this many characters adds
    /// ChatTextResizedModifierBase to a base scale of 1.
    /// </summary>
    public int ChatTextResizedEveryStringLength = 20;
    public float ChatTextResizedModifierBase = .1f;

    public Button btnGoToGuild;
    public Text errorMessage;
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

    public float SendMessageFullLength = 670f;
    public float SendMessageTruncateLength = 470f;

    //whisper tab
    public InputField targetPlayerName; 
    /// <summary>
    /// The type currently shown in the grid. It starts as None, so the first switch to any real
    /// type rebuilds the grid. SendButton_OnClick also uses it to decide where a message goes.
    /// </summary>
    private ChatMessageType m_chatType = ChatMessageType.None;

    /// <summary>
    /// The filter for which message types appear, used both when the grid is rebuilt and when live
    /// messages arrive in Update.
    /// </summary>
    private List<ChatMessageType> chatTypeList = new List<ChatMessageType>();
    public int ActiveDefaultTabButtonIndex = 0;
    /// <summary>
    /// The tab that joinChatSuccessAction activates. joinChatRoom resets it to 0, and the World,
    /// System and Coop tabs also set it to 0.
    /// </summary>
    public int targetTabId;

    public PlayerPartialData m_targetPlayerData;

    public Text tagWorld;
    public Text tagWhisper;
    public Text tagGuild;

    Dictionary<int,ChatSystem_PopUpPanel_SItem> chatButtonTable= new Dictionary<int, ChatSystem_PopUpPanel_SItem>();

    /// <summary>
    /// Filled from the network callback and drained in Update. It is cleared on each rebuild, so
    /// pending messages are not added on top of the reloaded list.
    /// </summary>
    Queue<ChatMessage> newMessageQueue = new Queue<ChatMessage>();

    /// <summary>
    /// typeName must match one of the case labels. Any other value leaves every area hidden and
    /// keeps the grid as it is.
    /// </summary>
    public override void TabButton_OnClick(string typeName)
    {
        // 탭 닫기 / 하이드
        ServerArea.SetActive(false);
        GuildArea.SetActive(false);
        WhisperArea.SetActive(false);
        CoopArea.SetActive(false);

        // 탭 버튼 인덱스: 0 서버 채팅 / 1 귓속말 / 2 길드 채팅 / 3 시스템 / 4 코옵
        switch (typeName)
        {
            case "World":
                this.targetTabId = 0;
                ServerArea.SetActive(true);
                btnGoToGuild.gameObject.SetActive(false);
                targetPlayerName.gameObject.SetActive(false);

                handleShowChatData(ChatMessageType.ServerWide);
                break;
            case "Whisper":
                this.targetTabId = 1;
                WhisperArea.SetActive(true);
                btnGoToGuild.gameObject.SetActive(false);
                targetPlayerName.gameObject.SetActive(true);

                handleShowChatData(ChatMessageType.WhisperSend);
                break;
            case "Guild":
                this.targetTabId = 2;
                // Without a guild, the type switches to None, which empties the grid and shows a
                // shortcut to the guild screen.
                if (DataManager.Instance.GetPlayerData.guildContainer.guildData == null)
                {
                    GuildArea.SetActive(false);
                    btnGoToGuild.gameObject.SetActive(true);
                    handleShowChatData(ChatMessageType.None);
                    // This is set after handleShowChatData, so the no-guild text replaces the
                    // Chat_NoMessage text that the empty rebuild just wrote.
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
                this.targetTabId = 0;
                // The System tab is read-only, so no input area is shown.
                ServerArea.SetActive(false);
                btnGoToGuild.gameObject.SetActive(false);
                targetPlayerName.gameObject.SetActive(false);

                handleShowChatData(ChatMessageType.SystemAnnouncement);
                break;
            case "Coop":
                // Outside a connected Photon room the click changes nothing: all areas stay hidden
                // and the previous grid remains.
                if (PhotonNetwork.connectedAndReady && PhotonNetwork.inRoom)
                {
                    this.targetTabId = 0;
                    CoopArea.SetActive(true);
                    btnGoToGuild.gameObject.SetActive(false);
                    targetPlayerName.gameObject.SetActive(false);

                    handleShowChatData(ChatMessageType.Coop);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Builds one item and puts it at the top of the grid, so the newest message comes first. For
    /// system announcements it overwrites messageContent with the translated text, so the stored
    /// message is changed too.
    /// </summary>
    protected void addSingleChatToFirst(ChatMessage chatMessage)
    {
        GameObject itemObj = null;

        // System announcements use their own item prefab. All other types share the general
        // prefab.
        if (chatMessage.chatMessageType == ChatMessageType.SystemAnnouncement)
        {
            var loadedPrefabSystem = Resources.Load<GameObject>("PrefabLoader/ChatSystem_PopUpPanel_SItem");
            itemObj = (GameObject)GameObject.Instantiate(loadedPrefabSystem, this.Grid.transform);
            itemObj.transform.localScale = Vector3.one;
        }
        else
        {
            var loadedPrefab = Resources.Load<GameObject>("PrefabLoader/ChatSystem_PopUpPanelGeneral_SItem");
            itemObj = (GameObject)GameObject.Instantiate(loadedPrefab, this.Grid.transform);
            itemObj.transform.localScale = Vector3.one;
        }

        ChatSystem_PopUpPanel_SItem msgItem = itemObj.GetComponent<ChatSystem_PopUpPanel_SItem>();

        if (chatMessage.chatMessageType == ChatMessageType.SystemAnnouncement)
        {
            string translateStr = this.getTranslateString(chatMessage.messageContent);
            chatMessage.messageContent = translateStr;
        }

        msgItem.chatMessage = chatMessage;
        if (chatMessage.chatMessageType == ChatMessageType.SystemAnnouncement)
        {
            msgItem.chatType.sprite = systemTag;
            msgItem.playerName.text = PanelContentExcelManager.GetContentText("Chat_Announce");
        }
        else if (chatMessage.chatMessageType == ChatMessageType.ServerWide)
        {
            msgItem.chatType.sprite = worldTag;
        }
        else if (chatMessage.chatMessageType == ChatMessageType.WhisperRecieve)
        {
            msgItem.chatType.sprite = whisperTag;
        }
        else if (chatMessage.chatMessageType == ChatMessageType.WhisperSend)
        {
            // A sent whisper shows its recipient's name. Its tag sprite is not set here, so it
            // keeps whatever the prefab has.
            msgItem.playerName.text = "to : " + chatMessage.targetPlayerData.nickName;
        }
        else if (chatMessage.chatMessageType == ChatMessageType.Guild)
        {
            msgItem.chatType.sprite = guildTag;
        }

        // The label text key is the enum name, so for example ChatMessageType.Guild looks up the
        // "Guild" entry.
        msgItem.chatTypeText.text = PanelContentExcelManager.GetContentText(chatMessage.chatMessageType.ToString());

        if (msgItem.PlayerIcon != null)
        {
            // Sent whispers show the local player's own icon. Other messages show the target
            // player's icon only when targetPlayerData is present.
            if(chatMessage.chatMessageType == ChatMessageType.WhisperSend)
                msgItem.PlayerIcon.sprite = ImageLoader.LoadPlayerIcon(DataManager.Instance.GetPlayerData.playerDBEntity.picName);
            else if (chatMessage.targetPlayerData != null)
            msgItem.PlayerIcon.sprite = ImageLoader.LoadPlayerIcon(chatMessage.targetPlayerData.picName);
        }

        msgItem.transform.SetAsFirstSibling();
        msgItem.onClickCallback = onClick_ChatMessageItem;

        errorMessage.text = string.Empty;

        // The new item was just placed first, so the last child is the oldest one. With a cap of
        // 50, adding the 51st item removes one item from the bottom.
        if (this.Grid.transform.childCount > GameDefinitions.Instance.MAXIMUM_CHAT_MESSAGE_IN_ONE_ROOM)
        {
            Transform lastItemTransmform = this.Grid.transform.GetChild(this.Grid.transform.childCount - 1);
            UI_PrefabLoader.DestroyGameObject(lastItemTransmform.gameObject);
        }

        setGridSize();
    }

    private void onClick_ChatMessageItem(ChatSystem_PopUpPanel_SItem msgItem)
    {
    }

    /// <summary>
    /// Collects the stored queue for every type in chatTypeList and sorts the result by ascending
    /// messageTime. Each message is then inserted at the top, so messages with times 1, 2, 3 end up
    /// ordered 3, 2, 1, newest first. If nothing is found, the Chat_NoMessage text is shown.
    /// </summary>
    public void showAllChatData()
    {
        List<ChatMessage> chatMessageList = new List<ChatMessage>();
        foreach (ChatMessageType type in this.chatTypeList)
        {
            Queue<ChatMessage> curQueue = DataManager.Instance.chatData.getMessageByType(type);
            chatMessageList.AddRange(curQueue);
        }

        if (chatMessageList.Count > 0)
        {
            chatMessageList.Sort((x, y) =>
            {
                return x.messageTime.CompareTo(y.messageTime);
            });

            foreach (ChatMessage message in chatMessageList)
            {
                // Strips the popup marker before display. The popup flag stays false here, unlike
                // in the live path in Update.
                UpdateChatMessgaeForPopUp(message);
                this.addSingleChatToFirst(message);
            }

            errorMessage.text = string.Empty;
        }
        else
        {
            errorMessage.text = PanelContentExcelManager.GetContentText("Chat_NoMessage");
        }
    }

    private void handleShowChatData(ChatMessageType chatMessageType)
    {
        // Choosing the type already shown does nothing, so reopening the same tab neither reloads
        // nor resets the scroll position.
        if (this.m_chatType != chatMessageType)
        {
            // The children are copied into a list first, so that destroying them does not upset
            // the index loop over the grid.
            List<Transform> destroyChatItemTransformList = new List<Transform>();

            for (int i = 0; i < this.Grid.transform.childCount; i++)
            {
                destroyChatItemTransformList.Add(this.Grid.transform.GetChild(i));
            }

            foreach (Transform objTransform in destroyChatItemTransformList)
            {
                UI_PrefabLoader.DestroyGameObject(objTransform.gameObject);
            }

            chatButtonTable.Clear();

            this.m_chatType = chatMessageType;

            if (this.m_chatType == ChatMessageType.Guild)
            {
                this.chatTypeList = new List<ChatMessageType>() { ChatMessageType.Guild };
            }
            else if (this.m_chatType == ChatMessageType.ServerWide)
            {
                this.chatTypeList = new List<ChatMessageType>() { ChatMessageType.ServerWide };
            }
            else if (this.m_chatType == ChatMessageType.WhisperSend)
            {
                // The whisper view shows sent and received whispers together.
                this.chatTypeList = new List<ChatMessageType>() { ChatMessageType.WhisperSend, ChatMessageType.WhisperRecieve };
            }
            else if (this.m_chatType == ChatMessageType.SystemAnnouncement)
            {
                this.chatTypeList = new List<ChatMessageType>() { ChatMessageType.SystemAnnouncement };
            }
            else if (this.m_chatType == ChatMessageType.Coop)
            {
                this.chatTypeList = new List<ChatMessageType>() { ChatMessageType.Coop };
            }
            else
            {
                this.chatTypeList = new List<ChatMessageType>();
            }

            showAllChatData();

            // Stops scrolling momentum and moves the grid back to the top, where the newest
            // message is.
            MultiUIPanelBase.StopScrollView(MainScrollView.GetComponent<ScrollRect>());
            Grid.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;

            newMessageQueue.Clear();

            showServerWideCost();
        }
    }

    /// <summary>
    /// Refuses to whisper to the local player's own key. Otherwise it stores the target, fills the
    /// name field and activates tab 1, the whisper tab.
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
            ActiveTabButton(1);
        }
    }

    /// <summary>
    /// Height equals the visible row count times the cell height plus spacing, with the row count
    /// capped at the maximum. With a cell height of 100, spacing of 10 and 7 children, the height
    /// is 770. Width is one cell wide.
    /// </summary>
    private void setGridSize()
    {
        int childCount = Grid.transform.childCount;

        childCount = childCount < GameDefinitions.Instance.MAXIMUM_CHAT_MESSAGE_IN_ONE_ROOM ? childCount : GameDefinitions.Instance.MAXIMUM_CHAT_MESSAGE_IN_ONE_ROOM;

        GridLayoutGroup group = Grid.GetComponent<GridLayoutGroup>();
        RectTransform rectTransform = Grid.GetComponent<RectTransform>();

        float sizeX = group.cellSize.x, sizeY = group.cellSize.y + group.spacing.y;
        rectTransform.sizeDelta = new Vector2(sizeX, sizeY * childCount);
    }

    private float getTextModifier(string text)
    {
        if (text == null || text == string.Empty)
        {
            return 1;
        }

        // Integer division drops partial blocks. A 45-character text with a block size of 20 and a
        // base of .1 gives 45 / 20 = 2, so the modifier is 1.2. Null or empty text gives 1.
        int multiplyer = (text.Length / this.ChatTextResizedEveryStringLength);
        float modifier = (this.ChatTextResizedModifierBase * multiplyer) + 1f;

        return modifier;
    }

    #region Join & Leave Chat Room
    /// <summary>
    /// Sends the join request, flagged for debug when the UI is in Debugging mode. On success, tab
    /// 0 is activated.
    /// </summary>
    public void joinChatRoom()
    {
        targetTabId = 0;
        JoinChatRoom_ClientRequest joinRequest = new JoinChatRoom_ClientRequest(joinChatSuccessAction);
        bool isDebug = false;
        if (UI_MainUIManager.Instance.Mode == UI_Mode.Debugging)
        {
            isDebug = true;
        }

        joinRequest.SendRequest(isDebug);
    }

	private void joinChatSuccessAction()
    {
        ActiveTabButton(targetTabId);
    }

    private void leaveChatRoom()
    {
        LeaveChatRoom_ClientRequest leaveRequest = new LeaveChatRoom_ClientRequest();
        leaveRequest.SendRequest();
    }
    #endregion //Join & Leave Chat Room

    #region Open & Close UI
    public override void Initialize()
    {
        base.Initialize();

        // Show calls this only while m_isInitialized is false, so the callback is subscribed once
        // through that path.
        DataManager.Instance.chatData.recieveChatCallback += onChatCallback;
    }

    /// <summary>
    /// playAnimation is not read here: the Show trigger always fires. Showing also reactivates the
    /// tab in targetTabId directly, without a new join request.
    /// </summary>
    public override void Show(bool playAnimation = true)
    {
        if (!m_isShow)
        {
            if (!m_isInitialized)
            {
                Initialize();
            }

            m_isShow = true;
            container.GetComponent<Animator>().SetTrigger("Show");

            joinChatSuccessAction();
        }
    }

    public override void Hide(bool playAnimation = true)
    {
        if (m_isShow)
        {
            m_isShow = false;
            container.GetComponent<Animator>().SetTrigger("Hide");
        }
    }

    public void OnShowButtonClick()
    {
        if (!m_isShow)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public void setText()
    {
        tagWorld.text = PanelContentExcelManager.GetContentText("Chat_TagWorld");
        tagWhisper.text = PanelContentExcelManager.GetContentText("Chat_TagWhisper");
        tagGuild.text = PanelContentExcelManager.GetContentText("Chat_TagGuild");
    }

    #endregion //Open & Close UI

    #region Send message
    /// <summary>
    /// The co-op field is not cleared here, and SendButtonCoop_OnClick leaves its own text in
    /// place.
    /// </summary>
    private void clearInputMessageText()
    {
        this.serverInputField.text = string.Empty;
        this.guildInputField.text = string.Empty;
        this.whisperInputField.text = string.Empty;
    }

    /// <summary>
    /// Picks the recipient id and text for the current type. For any type not listed (System, Coop,
    /// None), the message stays empty and the empty-text alert fires.
    /// </summary>
    public void SendButton_OnClick()
    {
        bool bSend = true;
        int targetID = 0;
        string message = string.Empty;

        switch(m_chatType)
        {
            case ChatMessageType.WhisperSend:
                // When a name is typed, the recipient id is -1 and a new PlayerPartialData
                // carrying only that nickname replaces the stored target. Only with an empty name
                // field is the stored target's playerKey used.
                if (targetPlayerName.text != string.Empty)
                {
                    targetID = -1;
                    message = whisperInputField.text;
                    m_targetPlayerData = new PlayerPartialData();
                    m_targetPlayerData.nickName = targetPlayerName.text;
                }
                else
                {
                    targetID = m_targetPlayerData.playerKey;
                    message = whisperInputField.text;
                }
                break;
            case ChatMessageType.Guild:
                if (DataManager.Instance.GetPlayerData.guildContainer.guildData == null)
                {
                    TextAlertSystem.Instance.Show(GameOPResultCode.YouAreNotInGuild, 1.5f);
                    bSend = false;
                }
                else
                {
                    targetID = DataManager.Instance.GetPlayerData.guildContainer.guildData.guildKey;
                    message = guildInputField.text;
                }
                break;
            case ChatMessageType.ServerWide:
                // Server-wide messages are addressed by the sender's own server id.
                targetID = DataManager.Instance.GetPlayerData.playerDBEntity.serverId; ;
                message = this.serverInputField.text;
                break;
        }

        if (message.Trim() == string.Empty)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.NoChatMessage, 1.5f);
        }
        else if(bSend)
        {
        
            // Forbidden words are masked before the message is built and sent.
            message = translateForbidden(message);
            ChatMessage chatMessage = new ChatMessage();
            chatMessage.chatMessageType = m_chatType;
            chatMessage.senderKey = DataManager.Instance.GetPlayerData.playerDBEntity.playerKey;
            chatMessage.recieverkey = targetID;
            chatMessage.messageContent = message;
            chatMessage.targetPlayerData = m_targetPlayerData;
            chatMessage.messageTime = DataManager.Instance.GetPlayerData.synchronizedNowTime;
            SendChatMessage_ClientRequest request = new SendChatMessage_ClientRequest(chatMessage, chatRequestCallback);
            request.SendRequest();

            // The inputs are cleared as soon as the request is sent, before the response arrives.
            this.clearInputMessageText();
        }
    }

    public void SendButtonCoop_OnClick()
    {
        string message = coopInputField.text;

        if (message.Trim() == string.Empty)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.NoChatMessage, 1.5f);
        }
        else
        {
            message = translateForbidden(message);
            CoopDelegateManager.Instance.sendCoopChatMessage(message);
        }
    }

    private void chatRequestCallback()
    {
        // The result is read from the request's static response. The cost display is refreshed
        // whether or not the send succeeded.
        if (!SendChatMessage_ClientRequest.response.result.IsGeneralSuccsess())
        {
            TextAlertSystem.Instance.Show(SendChatMessage_ClientRequest.response.result, 1.5f);
        }
        showServerWideCost();
    }

    public void showServerWideCost()
    {
        // serverWideChatTimes counts the server-wide messages already used. When it reaches the
        // free count, the diamond cost is shown instead.
        int serverCount = DataManager.Instance.GetPlayerData.playerDBEntity.serverWideChatTimes;
        if (serverCount >= GameDefinitions.Instance.FREE_SERVER_WIDE_CHAT_COUNT)
        {
            this.serverFreeObj.SetActive(false);
            this.serverCostBbj.SetActive(true);
            this.txtServerdiamondCost.text = GameDefinitions.Instance.SERVER_WIDE_CHAT_DIAMOND_COST.ToString();
        }
        else
        {
            this.serverFreeObj.SetActive(true);
            this.serverCostBbj.SetActive(false);
            
            // If 3 sends are free and 1 is used, the formatted text gets 2. The total after the
            // slash comes from the param table entry, not from GameDefinitions.
            int temp = GameDefinitions.Instance.FREE_SERVER_WIDE_CHAT_COUNT - serverCount;
            string str = string.Format(PanelContentExcelManager.GetContentText("ChatServer_Free"), temp.ToString());
            txtServerChatCost.text = str + "/" + DataWithIDManager<ParamExcelEntity, string>.Instance.GetDataByID("FREE_SERVER_WIDE_CHAT_COUNT").paramValue;
        }
    }
    #endregion //Send message

    #region Receive message
    /// <summary>
    /// The callback only queues the message. All grid changes happen in Update.
    /// </summary>
    private void onChatCallback(SendChatMessageEvent theEvent)
    {
        newMessageQueue.Enqueue(theEvent.chatMessage);
    }
    #endregion //Receive message

    /// <summary>
    /// Handles at most one incoming message per frame. The popup marker is stripped even from
    /// messages that the current filter then leaves out of the grid.
    /// </summary>
    private void Update()
    {
        if (newMessageQueue.Count > 0)
        {
            ChatMessage message = newMessageQueue.Dequeue();

            UpdateChatMessgaeForPopUp(message, true);
            if (this.chatTypeList.Contains(message.chatMessageType))
            {
                addSingleChatToFirst(message);
            }
        }
    }

    private void UpdateChatMessgaeForPopUp(ChatMessage message, bool isShowPopUp = false)
    {
        // For messages starting with "##ShowPopUp", the content is split on the mail split mark
        // with empty pieces dropped. The first piece is discarded and the rest are rejoined with
        // "##". This changes the message object itself.
        if (message.messageContent.StartsWith("##ShowPopUp"))
        {
            string[] strArray = message.messageContent.Split(new string[] { GameDefinitions.Instance.MAIL_SPECIAL_SPLIT_MARK }, System.StringSplitOptions.RemoveEmptyEntries);
            string[] strNew = new string[strArray.Length - 1];

            for (int i = 1; i < strArray.Length; i++)
            {
                strNew[i - 1] = strArray[i];
            }

            message.messageContent = string.Join("##", strNew);
        }
    }

    // 로컬라이징 번역 파트
    public string getTranslateString(string str)
    {
        // Text without the split mark is returned unchanged. Otherwise the first piece is a key in
        // CategoryBoardcastText, and the remaining pieces become format arguments. Any piece
        // containing "&" is read as category&key and localized first. For example, pieces K,
        // Item&Sword and 5 give Format(localized K, localized Sword from Item, "5").
        if (str.Contains(GameDefinitions.Instance.MAIL_SPECIAL_SPLIT_MARK))
        {
            string[] strArray = str.Split(new string[] { GameDefinitions.Instance.MAIL_SPECIAL_SPLIT_MARK }, System.StringSplitOptions.RemoveEmptyEntries);
            if (strArray.Length > 0)
            {
                string temp = Localizer.GetLocalization("CategoryBoardcastText", strArray[0].ToString(), true);
                if (strArray.Length > 1)
                {
                    string[] args = new string[strArray.Length - 1];
                    for (int i = 1; i < strArray.Length; ++i)
                    {
                        if (strArray[i].Contains("&"))
                        {
                            string[] sarray = strArray[i].Split('&');
                            strArray[i] = Localizer.GetLocalization(sarray[0], sarray[1], true);
                        }
                        args[i - 1] = strArray[i];
                    }
                    temp = string.Format(temp, args);
                }

                return temp;
            }
            return str;
        }
        return str;
    }

    // 금칙단어 번역 파트
    public string translateForbidden(string str)
    {
        // Each entry's ID is used as a case-insensitive regex pattern, and every match becomes
        // "**" whatever its length. Entries run in list order, so later patterns see the earlier
        // replacements.
        var removeWordExel = ForbiddenWordExcelManager.Instance.GetList;
        for(int i = 0; i<removeWordExel.Count;i++)
        {
            str = Regex.Replace(str, removeWordExel[i].ID, "**", RegexOptions.IgnoreCase);
        }
        return str;
    }

    /// <summary>
    /// The base scroll-view filling is skipped. Items are built one at a time by
    /// addSingleChatToFirst instead.
    /// </summary>
    protected override void setScrollViewItemData()
    {
        return;
    }

    /// <summary>
    /// Returns an empty list, so the base class has no items of its own to manage.
    /// </summary>
    protected override List<ChatMessage> getItemDataList()
    {
        return new List<ChatMessage>();
    }

    public override void Item_OnClick(int index, GameObject item)
    {
    }

}
