/*
 * Drives the guild panel for a player who already belongs to a guild. Showing it closes every
 * popup, refreshes localized labels and asks the server for the member list; the response is
 * merged into the shared guild container in DataManager, then fills the header labels, enables
 * controls by the player's position and builds the member grid. Click handlers open one popup at a
 * time, stage edits in private fields and send them on confirm. Server calls are asynchronous:
 * each builds a request with a callback, sends it, and updates the UI only inside that callback.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UI_GuildPanel_HasGuild : MultiUIPanelBase
{
    #region Singleton
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null before the panel wakes and after
    /// it is destroyed.
    /// </summary>
    private static UI_GuildPanel_HasGuild m_instance;
    public static UI_GuildPanel_HasGuild Instance { get { return m_instance; } }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
    #endregion

    #region Parameter

    /// <summary>
    /// 各個大區塊的元件
    /// </summary>
    public Text guildIdText;

    /// <summary>
    /// 各個Popup元件
    /// </summary>
    public GameObject PopUp_Manage;
    public GameObject PopUp_Diary;
    public GameObject PopUp_JoinManage;
    public GridLayoutGroup joinGrid;
    public GameObject joinNoMember;
    public GameObject PopUp_EditAnnoucement;
    public InputField EditAnnounce_AnnounceInput;
    public GameObject PopUp_GuildSetting;
    public Text GuildSetting_Name;
    public Image GuildSetting_Pic;
    public Text GuildSetting_GuildType;
    public Text GuildSetting_LevelLimit;
        /// <summary>
        /// Staged minimum level: loaded from guild data when the manage popup opens, cycled by
        /// onClick_Manage_Setting_ChangeLevel and written to the guild only by
        /// onClick_Manage_Setting_Confirm.
        /// </summary>
        private int currentLimitLevel;
    public GameObject PopUp_MailAll;
    public InputField GuildMail_Title;
    public InputField GuildMail_Content;
    public GameObject PopUp_EditPic;
    public GameObject PopUp_EditName;
    public InputField EditName_nameInput;
    public UI_GuildMemeberFunctionPopup PopUp_MemberFunction;
    public Text checkPointNumText;
    public Text personCheckPointNumText;
    public Text quotaText;
    public GameObject PopUp_Dungeon;
    public Transform dungeonGrid;
    public Button floorButtonPrefab;
    public GridLayoutGroup memberGrid;
    public GridLayoutGroup functionGrid;

    /// <summary>
    /// Cached from the last successful dungeon response with a non-empty list; OnStageButtonClick
    /// searches it by dungeon id.
    /// </summary>
    private List<GuildDungeonDBEntity> guildDungeon;
    private List<GuildDungeonPersonDBEntity> guildDungeonPerson;

    public List<Image> guildIcon = new List<Image>();
    public List<Text> guildName = new List<Text>();
    public List<Text> announceText = new List<Text>();
    public List<Text> memCountCurrent = new List<Text>();
    public List<Text> memCountMax = new List<Text>();

     /// <summary>
     /// Staged guild picture name, refreshed by setInfoData and the manage button and written to
     /// the guild on setting confirm.
     /// </summary>
     private string guildPicStr = string.Empty;
    /// <summary>
    /// Staged join type, cycled by onClick_Manage_Setting_ChangeType and sent on setting confirm.
    /// </summary>
    private GuildJoinType currentJoinType = GuildJoinType.AgreementRequire;
    /// <summary>
    /// Id of the dungeon whose floor buttons are shown; empty means none yet.
    /// DungeonFloorButtonInit rebuilds only when a different id arrives.
    /// </summary>
    private string nowDungeonId = string.Empty;
    /// <summary>
    /// Points at the container's member list after each member response; it holds applicants as
    /// well as members, and both grids filter it.
    /// </summary>
    private List<PlayerPartialData> memberList = new List<PlayerPartialData>();

    #endregion

    #region Function
    /// <summary>
    /// Order matters: popups are hidden and texts localized before the member request goes out, and
    /// the data-dependent UI is filled later in afterGettingResponse.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
        closeAllPopup();
        setMetaData();
        getMemberData();
    }

    public void getMemberData()
    {
        // The grid is emptied before the request so old entries are not shown while waiting;
        // showMemeberList clears it again before rebuilding.
        DestroyAllChildGameObject(memberGrid.gameObject);
        GetMemberClientRequest getMemReq = new GetMemberClientRequest(DataManager.Instance.GetPlayerData.guildContainer.guildData.guildKey, null, afterGettingResponse);
        getMemReq.doSendRequest();
    }

    public void afterGettingResponse(GetGuildMemebersResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            // After merging, a null guildData means the guild no longer exists, so an alert is
            // shown and the method stops before setInfoData reads the guild.
            DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildContainer);
            if (DataManager.Instance.GetPlayerData.guildContainer.guildData == null)
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.GuildNotFound);
                return;
            }
            memberList = DataManager.Instance.GetPlayerData.guildContainer.guildMemberList;
            // Header labels, permission checks and member grid are refreshed in this order from
            // the merged container.
            setInfoData();
            checkAvalible();
            showMemeberList();
        }
        else {
            TextAlertSystem.Instance.Show(response.resultCode);
        }
    }

    /// <summary>
    /// 設定裡面文字
    /// </summary>
    private void setMetaData()
    {
        // Passing true also reaches inactive children, so hidden popups are localized too.
        LocalizationText[] loctext = gameObject.GetComponentsInChildren<LocalizationText>(true);
        foreach (LocalizationText item in loctext)
        {
            if (item != null)
                item.replaceText();
        }
    }

    /// <summary>
    /// 設定外面資料
    /// </summary>
    public void setInfoData()
    {
        GuildDBEntity guild = DataManager.Instance.GetPlayerData.guildContainer.guildData;
        // Each list may hold several UI elements showing the same value; an empty list simply
        // updates nothing.
        guildIcon.ForEach(obj => obj.sprite = ImageLoader.LoadHeroIcon(guild.guildPicFrontName));
        guildName.ForEach(obj => obj.text = guild.guildName);
        announceText.ForEach(obj => obj.text = guild.guildAnnounce);
        guildIdText.text = guild.guildKey.ToString();
        memCountCurrent.ForEach(obj => obj.text = guild.currentMembers.ToString());
        // The maximum comes from the global GameDefinitions constant, not from the guild record.
        memCountMax.ForEach(obj => obj.text = GameDefinitions.Instance.MAXIMUM_MEMBERS_OF_GUILD.ToString());
        guildPicStr = guild.guildPicFrontName;
    }

    /// <summary>
    /// 依據玩家身份控制怎麼使用元件
    /// </summary>
    public void checkAvalible()
    {
        // Inactive children are included, so controls inside hidden popups are also enabled or
        // disabled by the player's own guild position.
        UI_GuildCheck[] guildCheckers = gameObject.GetComponentsInChildren<UI_GuildCheck>(true);
        foreach (UI_GuildCheck item in guildCheckers)
        {
            if (item != null)
                item.checkAvalible(DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition, DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition);
        }
    }

    /// <summary>
    /// Hides the nine popup objects; every click handler that opens a popup calls this first so
    /// only one is visible.
    /// </summary>
    public void closeAllPopup() {
        PopUp_Diary.SetActive(false);
        PopUp_Manage.SetActive(false);
        PopUp_JoinManage.SetActive(false);
        PopUp_EditAnnoucement.SetActive(false);
        PopUp_GuildSetting.SetActive(false);
        PopUp_MailAll.SetActive(false);
        PopUp_EditPic.SetActive(false);
        PopUp_EditName.SetActive(false);
        PopUp_Dungeon.SetActive(false);
    }

    #region Click Function

    /// <summary>
    /// 公會Page 3按扭點下顯示PopUp_Manage
    /// </summary>
    public void onClick_Info_ManageButton()
    {
        closeAllPopup();
        PopUp_Manage.SetActive(true);
        // Copies the current guild values into the staging fields, so reopening this popup
        // discards any unconfirmed setting edits.
        GuildDBEntity guildData = DataManager.Instance.GetPlayerData.guildContainer.guildData;
        GuildSetting_Name.text = guildData.guildName;
        guildPicStr = guildData.guildPicFrontName;
        GuildSetting_Pic.sprite = ImageLoader.LoadItemPic(guildPicStr);
        currentJoinType=guildData.guildJoinType;
        GuildSetting_GuildType.text = getGuildJoinTypeStr(guildData.guildJoinType);
        currentLimitLevel = guildData.minimumLevel;
        GuildSetting_LevelLimit.text = guildData.minimumLevel.ToString();
    }
    /// <summary>
    /// 公會Page 3按扭點下顯示PopUp_Diary
    /// </summary>
    public void onClick_Info_DiaryButton()
    {
        closeAllPopup();
        PopUp_Diary.SetActive(true);
    }

    /// <summary>
    /// PopUp_Manage第三個按鈕點下。顯示PopUp_Jointmanage並設定成員
    /// </summary>
    public void onClick_Manage_JoinManage()
    {
        closeAllPopup();
        PopUp_JoinManage.SetActive(true);
        DestroyAllChildGameObject(joinGrid.gameObject);
        

        //篩選成員
        List<PlayerPartialData> awaitList = new List<PlayerPartialData>();
        foreach (var mem in memberList)
        {
            if(mem.guildPosition == GuildPositionType.AwaitForJoin)
            {
                awaitList.Add(mem);
            }
        }
        //設定List
        foreach (var mem in awaitList)
        {
            GameObject guildMemberPre = UI_PrefabLoader.Load(PrefabName.GuildMember, joinGrid.gameObject, GetType());
            GuildMember guildMember = guildMemberPre.GetComponent<GuildMember>();
            // Only the last callback is supplied here, so applicant entries answer allow or
            // decline through onClick_AllowJoin.
            guildMember.init(mem, null, null, onClick_AllowJoin);
        }

        // The empty-list placeholder shows only when no applicant was found.
        joinNoMember.SetActive(awaitList.Count <= 0);
    }
    /// <summary>
    /// 傳入公會加入申請，點選後回覆同意或拒絕後刪除
    /// </summary>
    /// <param name="mem">申請加入的成員</param>
    /// <param name="allowJoin">同意/拒絕</param>
	public void onClick_AllowJoin(GuildMember mem, bool allowJoin)
    {
        if (allowJoin)
        {
            // Accepting sends the applicant's player key; the callback shows the result, rewrites
            // the member count from the returned guild data, and removes the entry only on
            // success.
            AcceptForJoinClientRequest acceptForJoinReq = new AcceptForJoinClientRequest(mem.playerPData.playerKey, null, (AcceptForJoinGuildResponse response) => {
                TextAlertSystem.Instance.Show(response.resultCode);
                memCountCurrent.ForEach(obj => obj.text = response.guildContainer.guildData.currentMembers.ToString());
                if (response.resultCode.IsGeneralSuccsess())
                {
                    UI_PrefabLoader.DestroyGameObject(mem.gameObject);
                }
            });
            acceptForJoinReq.doSendRequest();
        }
        else
        {
            // Declining an applicant is done with a kick request on the applicant's key.
            KickMemberClientRequest declineReq = new KickMemberClientRequest(mem.playerPData.playerKey, null, (KickMemberResponse response)=> {
                TextAlertSystem.Instance.Show(response.resultCode);
                if (response.resultCode.IsGeneralSuccsess())
                {
                    // Only the grid entry is destroyed; memberList is not edited here, so it
                    // changes only when new member data is merged.
                    UI_PrefabLoader.DestroyGameObject(mem.gameObject);
                }
            });
            declineReq.doSendRequest();
        }
    }

    /// <summary>
    /// 玩點下公會公告編輯所需要做動作
    /// </summary>
    public void onClick_Manage_EditAnnoucement()
    {
        closeAllPopup();
        PopUp_EditAnnoucement.SetActive(true);
        EditAnnounce_AnnounceInput.text = DataManager.Instance.GetPlayerData.guildContainer.guildData.guildAnnounce;
    }

    public void onClick_Manage_EditAnnounce_Confirm()
    {
        GuildDBEntity guild = DataManager.Instance.GetPlayerData.guildContainer.guildData;
        // Empty text, or text equal to the current announcement, raises the same PleaseEnterData
        // alert and sends nothing.
        if (string.Equals(EditAnnounce_AnnounceInput.text, string.Empty)){
            TextAlertSystem.Instance.Show(GameOPResultCode.PleaseEnterData);
        }
        else if(string.Equals(EditAnnounce_AnnounceInput.text,guild.guildAnnounce)){
            TextAlertSystem.Instance.Show(GameOPResultCode.PleaseEnterData);
        }
        else
        {
            // The local guild entity is changed before the request, and the whole entity is sent.
            guild.guildAnnounce = EditAnnounce_AnnounceInput.text;
            EditGuildAnnounceClientRequest editAnnounceReq = new EditGuildAnnounceClientRequest(guild, null, (EditGuildInfoResponse response) =>
            {
                TextAlertSystem.Instance.Show(response.resultCode);
                if (response.resultCode.IsGeneralSuccsess())
                {
                    // Announcement labels take the server's returned text; the popup is closed
                    // whether or not the edit succeeded.
                    announceText.ForEach(obj => obj.text = response.guildData.guildAnnounce);
                }
                closeAllPopup();
            });
            editAnnounceReq.doSendRequest();
        }
    }

    /// <summary>
    /// 點下編輯公會設定
    /// </summary>
    public void onClick_Manage_GuildSetting()
    {
        GuildDBEntity guild = DataManager.Instance.GetPlayerData.guildContainer.guildData;
        
        closeAllPopup();

        PopUp_GuildSetting.SetActive(true);
    }

    public void onClick_Manage_Setting_EditPic()
    {
        closeAllPopup();
        
        PopUp_EditPic.SetActive(true);
    }

    public void onClick_Manage_Setting_EditName()
    {
        closeAllPopup();

        PopUp_EditName.SetActive(true);
        // Prefills the input with the staged name so an untouched confirm is recognized as
        // unchanged.
        EditName_nameInput.text = GuildSetting_Name.text;
    }

    public void onClick_Setting_EditName_confirm() {
        string str = EditName_nameInput.text;
        // A null or unchanged name is rejected; otherwise the name is only staged in
        // GuildSetting_Name and the setting popup reopens, and the server sees it when
        // onClick_Manage_Setting_Confirm reads that label.
        if (str == null || str == GuildSetting_Name.text)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.PleaseEnterData);
            return;
        }
        GuildSetting_Name.text = str;
        onClick_Manage_GuildSetting();
    }

    public void onClick_Manage_Setting_ChangeType(bool isLeft) {
        // Cycles through the join types, treating their underlying values as 0 to count-1: with 3
        // names, left from 0 gives (0-1+3)%3 = 2 and right from 2 gives (2+1+3)%3 = 0.
        string[] enumName = System.Enum.GetNames(typeof(GuildJoinType));
        int nextType = (int)currentJoinType;
        if (isLeft)
        {
            nextType = (nextType - 1 + enumName.Length) % enumName.Length;
        }
        else
        {
            nextType = (nextType + 1 + enumName.Length) % enumName.Length;
        }
        currentJoinType = (GuildJoinType)nextType;
        GuildSetting_GuildType.text = getGuildJoinTypeStr(currentJoinType);
    }

    public void onClick_Manage_Setting_ChangeLevel(bool isLeft)
    {
        // Bounds are the GuildPage level requirement and PLAYER_MAX_LEVEL, and stepping past
        // either end wraps: with bounds 10 and 60, left from 10 gives 9 and jumps to 60, right
        // from 60 gives 61 and jumps to 10.
        LevelConstraintExcelEntity exData = LevelConstraintExcelManager.Instance.GetDataByID(SubSystemType.GuildPage.ToString());
        int minLevel = exData.levelRequire;
        int maxLevel =  GameDefinitions.Instance.PLAYER_MAX_LEVEL;
        if (isLeft)
        {
            currentLimitLevel--;
        }
        else
        {
            currentLimitLevel++;
        }
        if (currentLimitLevel < minLevel)
        {
            currentLimitLevel = maxLevel;
        }
        if (currentLimitLevel > maxLevel)
        {
            currentLimitLevel = minLevel;
        }
        GuildSetting_LevelLimit.text = currentLimitLevel.ToString();
    }

    public void onClick_Manage_Setting_Confirm()
    {
        // Writes name, picture, join type and level from the staged fields into the local guild
        // entity, then sends it with the same edit request used for the announcement; on success
        // the header is refreshed and popups close.
        GuildDBEntity guild = DataManager.Instance.GetPlayerData.guildContainer.guildData;
        guild.guildName = GuildSetting_Name.text;
        guild.guildPicFrontName = guildPicStr;
        guild.guildJoinType = currentJoinType;
        guild.minimumLevel = currentLimitLevel;

        EditGuildAnnounceClientRequest editAnnounceReq = new EditGuildAnnounceClientRequest(guild, null, (EditGuildInfoResponse response) =>
        {
            TextAlertSystem.Instance.Show(response.resultCode);
            if (response.resultCode.IsGeneralSuccsess())
            {
                setInfoData();
                closeAllPopup();
            }
        });
        editAnnounceReq.doSendRequest();
    }

    private string getGuildJoinTypeStr(GuildJoinType gJoinType) {
        // The localization key is "Guild_Type_" plus the enum name, for example
        // Guild_Type_AgreementRequire.
        return PanelContentExcelManager.GetContentText("Guild_Type_" + gJoinType);
    }

    /// <summary>
    /// 點下公會群發功能
    /// </summary>
    public void onClick_Manage_MailAll()
    {
        closeAllPopup();
        
        PopUp_MailAll.SetActive(true);
        // Both fields are cleared each time the popup opens.
        GuildMail_Title.text = string.Empty;
        GuildMail_Content.text = string.Empty;
    }

    public void onCLick_Manage_Mail_Confirm()
    {
        // Trim makes whitespace-only input count as empty, but the untrimmed text is what gets
        // sent.
        if(GuildMail_Title.text.Trim() == string.Empty || GuildMail_Content.text.Trim() == string.Empty)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.PleaseEnterData);
            return;
        }

        MailAllClientRequest mailAllReq = new MailAllClientRequest(GuildMail_Title.text,GuildMail_Content.text, null, (GuildMailAllResponse response) => {
            TextAlertSystem.Instance.Show(response.resultCode);
            if (response.resultCode.IsGeneralSuccsess())
            {
                closeAllPopup();
            }
        });
        mailAllReq.doSendRequest();
    }

    /// <summary>
    /// 點下解散公會按鈕
    /// </summary>
    public void onClick_Manage_Dismiss()
    {
        closeAllPopup();
        // Yes runs the dismissal; No reopens the manage popup; both branches hide the yes/no popup
        // themselves.
        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo
            , () => { onClick_Manage_Dismiss_Confirm(); UI_YesOrNoPopUp.Instance.Hide(true); }
            , () => { onClick_Info_ManageButton(); UI_YesOrNoPopUp.Instance.Hide(true); }
            , "Guild_Dismiss_Confirm");
    }

    public void onClick_Manage_Dismiss_Confirm()
    {
        // On success the local guild data is cleared and the panel switches to create-or-join; on
        // failure the manage popup is shown again.
        DismissGuildClientRequest dismissGuildReq = new DismissGuildClientRequest(null, (DismissGuildResponse response) => {
            TextAlertSystem.Instance.Show(response.resultCode);
            if (response.resultCode.IsGeneralSuccsess())
            {
                //clean up data
                DataManager.Instance.GetPlayerData.guildContainer.guildData = null;
                UI_MainUIManager.Instance.switchPanels(PanelName.Guild_CreateOrJoin, false, null);
            }
            else
            {
                onClick_Info_ManageButton();
            }
            
        });
        dismissGuildReq.doSendRequest();
    }

    /// <summary>
    /// 顯示公會成員
    /// </summary>
    private void showMemeberList()
    {
        // Keeps only positions at or above Member, then sorts and builds one entry per member.
        DestroyAllChildGameObject(memberGrid.gameObject);
        //篩選成員
        List<PlayerPartialData> memList = new List<PlayerPartialData>();
        foreach (var mem in memberList)
        {
            if(mem.guildPosition >= GuildPositionType.Member)
            {
                memList.Add(mem);
            }
        }

        //排序
        memList.Sort(
            (x,y)=> 
            {
                // Sorts by position, highest first, and breaks ties by exp, highest first: two
                // members of equal position with exp 500 and 300 appear in that order.
                if(x.guildPosition != y.guildPosition)
                {
                    return -1 * x.guildPosition.CompareTo(y.guildPosition);
                }
                return -1 * x.exp.CompareTo(y.exp);
            });
        //設定List
        foreach (var mem in memList)
        {
            GameObject guildMemberPre = UI_PrefabLoader.Load(PrefabName.GuildMember, memberGrid.gameObject, GetType());
            GuildMember guildMember = guildMemberPre.GetComponent<GuildMember>();
            // Member entries get the full-click and function-click callbacks instead of the join
            // callback.
            guildMember.init(mem, onClick_Member_Full, onClick_Member_Function);
        }
    }

    private void onClick_Member_Full(GuildMember gMem)
    {
        // Clicking a member entry only hides the open popups.
        closeAllPopup();
    }

    private void onClick_Member_Function(GuildMember gMem)
    {
    }

    public void onClick_Function_Chat()
    {
        UI_ChatSystemPopUp.Instance.Show(true);
        // Opens the chat popup and selects its tab at index 2.
        UI_ChatSystemPopUp.Instance.ActiveTabButton(2);
    }

    public void onClick_Function_Exit()
    {
        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo
            , () => { onClick_Function_Exit_Confirm(); UI_YesOrNoPopUp.Instance.Hide(true); }
            , () => { UI_YesOrNoPopUp.Instance.Hide(true); }
            , "Guild_Exit_Confirm");
    }

    public void onClick_Function_Exit_Confirm()
    {
        // On success the same cleanup as dismissal runs; on failure only the alert is shown.
        LeaveGuildClientRequest leaveGuildReq =
            new LeaveGuildClientRequest(null
                , (LeaveGuildResponse response) => {
                    TextAlertSystem.Instance.Show(response.resultCode);
                    if (response.resultCode.IsGeneralSuccsess())
                    {
                        //清除玩家身上公會資料
                        DataManager.Instance.GetPlayerData.guildContainer.guildData = null;
                        //開啟創建或加入公會
                        UI_MainUIManager.Instance.switchPanels(PanelName.Guild_CreateOrJoin, false, null);
                    }
                });
        leaveGuildReq.doSendRequest();
    }

    public void onClick_Function_Dungeon()
    {
        // The dungeon popup opens only when this request succeeds, inside
        // OnGetGuildDungeonResponse.
        GetGuildDungeonClientRequest getGuildDungeonClientRequest = new GetGuildDungeonClientRequest(null, OnGetGuildDungeonResponse);
        getGuildDungeonClientRequest.doSendRequest();
    }

    private void DungeonFloorButtonInit(GuildDungeonDBEntity dungeonDB)
    {
        // Rebuilds only for a different dungeon; OnGetGuildDungeonResponse empties nowDungeonId to
        // force a rebuild for the same one.
        if (dungeonDB.dungeonId != nowDungeonId)
        {
            nowDungeonId = dungeonDB.dungeonId;

            if(checkPointNumText != null)
            {
                checkPointNumText.text = dungeonDB.checkPoint.ToString();
            }
            if (guildDungeonPerson != null)
            {
                // Shows the personal checkpoint of the entry matching this dungeon; if several
                // match the last wins, and if none match the label keeps its earlier text.
                foreach (GuildDungeonPersonDBEntity item in guildDungeonPerson)
                {
                    if (item.dungeonId == nowDungeonId)
                    {
                        personCheckPointNumText.text = item.checkPoint.ToString();
                    }
                }
            }
            
            CampaignStageExcelEntity dungeon = CampaignStageExcelManager.Instance.GetDataByID(nowDungeonId);

            // The remaining quota comes from the player's campaign quota data for this stage and
            // is shown against the stage's maximumQuota.
            var quota = DataManager.Instance.GetPlayerData.campaignQuotaContainer.getData(dungeon, DataManager.Instance.GetPlayerData).quota;
            if (quotaText != null)
            {
                quotaText.text = quota.ToString() + "/" + dungeon.maximumQuota.ToString();
            }
            else
            {
                quotaText.text = string.Empty;
            }
               

            // Waves are numbered from 1 and listed up to both the stage's wave count and the guild
            // checkpoint; a button opens each floor at wave 1 and after every Boss wave. With
            // types Normal, Boss, Normal, Normal, Boss, Normal and checkpoint 5, buttons are made
            // for waves 1 and 3, and wave 6 is skipped.
            int floor = 1;
            bool firstWaveInFloor = true;
            removeDungeonFloorButtons();
            for (int i = floor; i <= dungeon.stageWaveList.Count && i <= dungeonDB.checkPoint; i++)
            {
                if (firstWaveInFloor)
                {
                    AddDungeonFloorButton(i);
                }
                if (dungeon.stageWaveList[i-1].displayWaveType == DisplayWaveType.Boss)
                {
                    firstWaveInFloor = true;
                }
                else
                {
                    firstWaveInFloor = false;
                }
            }
        }
    }

    private void removeDungeonFloorButtons()
    {
        // Destroys every current child of the grid before new buttons are added.
        foreach (Transform tsf in dungeonGrid)
        {
            UI_PrefabLoader.DestroyGameObject(tsf.gameObject);
        }
    }

    private void AddDungeonFloorButton(int wave)
    {
        // SetParent keeps world scale by default, so local scale is reset to one after parenting.
        Button floorButton = Instantiate(floorButtonPrefab);
        floorButton.transform.SetParent(dungeonGrid);
        floorButton.transform.localScale = Vector3.one;
        //Wave:Boss怪波數
        floorButton.GetComponentInChildren<Text>().text = "Wave" + wave.ToString();
        // The lambda captures this call's wave value, so each button starts its own wave.
        floorButton.onClick.AddListener(() => OnFloorButtonClick(wave));
    }

    public void OnFloorButtonClick(int wave)
    {
        // Start wave is stored zero-based: the button for wave 3 sets 2, then the team arrangement
        // panel opens with the stage and new fight data.
        DataManager.Instance.fightStartWave = wave - 1;
        CampaignStageExcelEntity dungeon = CampaignStageExcelManager.Instance.GetDataByID(nowDungeonId);
        NormalFightData data = new NormalFightData(dungeon.ID);
        UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, null, null, dungeon, data);
    }

    public void OnStageButtonClick(string stageId)
    {
        // Clicking the stage already shown does nothing; otherwise the cached list is searched for
        // the matching dungeon.
        if (stageId != nowDungeonId)
        {
            foreach (GuildDungeonDBEntity item in guildDungeon)
            {
                if (item.dungeonId == stageId)
                {
                    DungeonFloorButtonInit(item);
                }
            }
        }
    }

    #endregion ClickFunction

    #region ServerResponse

    private void OnGetGuildDungeonResponse(GetGuildDungeonResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            PopUp_Dungeon.SetActive(true);

            // With a null or empty list the popup still opens but nothing is rebuilt, so earlier
            // floor buttons stay.
            if (response.guildDungeonList != null && response.guildDungeonList.Count > 0)
            {
                guildDungeon = response.guildDungeonList;
                guildDungeonPerson = response.guildDungeonPersonList;
                // The first load shows the first dungeon; later loads clear the id and rebuild the
                // current dungeon with fresh data, and nothing is rebuilt if it is no longer
                // listed.
                if (nowDungeonId == string.Empty)
                {
                    DungeonFloorButtonInit(guildDungeon.First());
                }
                else
                {
                    foreach (GuildDungeonDBEntity item in guildDungeon)
                    {
                        if (item.dungeonId == nowDungeonId)
                        {
                            nowDungeonId = string.Empty;
                            DungeonFloorButtonInit(item);
                        }
                    }
                }
            }            
        }
        else
        {
            TextAlertSystem.Instance.Show(response.resultCode);
        }
    }

    #endregion

    #endregion
}
