/*
 * Drives the guild screen: on show it reads the player's data and picks either the guild view or
 * the no-guild view with its join, create and search sub-panels. Most server calls clear the
 * shared ac list, add one response method, build a request object with ac and call doSendRequest.
 * Those response methods read static results such as GetMemberClientRequest.memberData and spawn
 * list-item prefabs into tracked lists that are reset before rebuilding and on hide. Management
 * pop-ups are opened one at a time after resetManagementPanel hides them all. Two public flags
 * raise alerts that Update shows.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

public class UI_GuildPanel : MultiUIPanelBase {
    /// <summary>
    /// Action list handed to the requests sent from this panel; the same list object is reused, so
    /// it is normally cleared and given one response method right before a send.
    /// </summary>
    private List<System.Action> ac = new List<System.Action>();
    /// <summary>
    /// Player data fetched in OnShow; it is null until the panel has been shown once, and the guild
    /// lookups below read through it.
    /// </summary>
    private PlayerData pd;

    // instance
    private static UI_GuildPanel m_instance;

    //guildPanel
    public Image guildIcon;
    public Text name;
    public Text id;
    public Text currentMember;
    public Text maxMember;
    public Text annoucement;
    /// <summary>
    /// Spawned member rows for the main view; this public list is replaced by a new empty list in
    /// RenewData.
    /// </summary>
    public List<GameObject> memberList;

    public Transform memberArea;
    /// <summary>
    /// Guild list items spawned by setGuildList under guildArea, reset on hide and before each
    /// refresh.
    /// </summary>
    private List<GameObject> guildGameobjectList;

    //noGuildPanel;
    public GameObject GuildPanel;
    public GameObject noGuildPanel;

    public GameObject joinPanel;
    public GameObject createPanel;

    //joinGuild
    private List<GuildContainer> guildList;

    //createPanel
    public Text createCost;

	public InputField guildName;
	public string guildPicName;

    //SearchPanel
    public GameObject searchPanel;

    public GameObject searchPanelGuildArea;

    //master area
    public GameObject masterButton;
    public GameObject managementArea;

    //managementPanel
    public GameObject menuPopUp;

    // instance property
    public static UI_GuildPanel Instance {
        // Set in Awake and cleared in OnDestroy, so it is null before the panel awakes and after
        // it is destroyed.
        get {
            return m_instance;
        }
    }

    // Join
    public GameObject mjoinPopUp;
    public Text currentJoinNum;
    public Text totalJoinNum;
    public Text noRequest;
    public GameObject requestArea;
    /// <summary>
    /// Rows for pending applicants; their Count drives currentJoinNum and whether noRequest shows.
    /// </summary>
    private List<GameObject> requestMemberList;

    // Member
    public GameObject mMemberPopUp;
    public GameObject mMemberArea;
    public Text currentMemberDetailNum;
    public Text maxMemberDetailNum;
    /// <summary>
    /// Rows in the member-management pop-up, refilled by setUpMemberDetailList.
    /// </summary>
    private List<GameObject> memberDetailList;

    // Edit
    public GameObject mEditPopUp;
    public InputField editAnnounce;

    // Setting
    public GameObject mSettingPopUp;
    public Text allowRule;
    public Text limitLevel;
    /// <summary>
    /// Position in the join-rule cycle 0..2 read by setGuildRule; seeded from the guild's current
    /// join type in onClickSetting.
    /// </summary>
    private int guildRuleIndex;
    /// <summary>
    /// Rule chosen in the settings pop-up, kept in step with guildRuleIndex by setGuildRule.
    /// </summary>
    private GuildJoinType joinRule;
    /// <summary>
    /// Minimum level chosen in settings, seeded in onClickSetting from the guild's stored value.
    /// </summary>
    private int chooseLevel;
    public Text guildSettingName;

    // frame
    public GameObject mFramePopUp;

    // Mail
    public GameObject mMailPopUp;
    public InputField mailTitle;
    public InputField mailContent;

    // ChangeName
    public GameObject mChangeNamePopUp;
    public InputField changedName;

    private int members = 10;

    public GameObject guildArea;

    public InputField insertGuildID;

    public bool isMaster;
    public bool hasGuild;

    /// <summary>
    /// Public flags polled by Update: setting either one produces a single alert on the next frame.
    /// </summary>
    public bool guildNotFound;
    public bool waitForJoin;

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    protected override void OnShow() {
        base.OnShow();
        // pd must be read before RenewData, which dereferences pd.guildContainer right away.
        pd = DataManager.Instance.GetPlayerData;
        RenewData();
    }

    protected override void OnHide() {
        // Spawned rows are reset on hide; the lists themselves stay and are replaced on the next
        // RenewData.
        if (guildGameobjectList != null)
        {
            ListTool.resetList(guildGameobjectList);
        }
        if (memberList != null)
        {
            ListTool.resetList(memberList);
        }
        if (requestMemberList != null)
        {
            ListTool.resetList(requestMemberList);
        }
    }

    public override void Initialize() {
        base.Initialize();
    }

    public override void RenewData() {
        // Old rows go to ListTool.resetList before the references are overwritten, because after
        // the new lists are assigned the old ones are no longer reachable from this panel.
        if (guildGameobjectList != null)
        {
            ListTool.resetList(guildGameobjectList);
        }
        if (memberList != null)
        {
            ListTool.resetList(memberList);
        }
        if (requestMemberList != null)
        {
            ListTool.resetList(requestMemberList);
        }

        guildList = new List<GuildContainer>();
        memberList = new List<GameObject>();
        requestMemberList = new List<GameObject>();
        guildGameobjectList = new List<GameObject>();
        memberDetailList = new List<GameObject>();

        GetGuildListClientRequest req;
        // Guild view needs both a guild key and a position other than AwaitForJoin; an applicant
        // who has a key but is still waiting falls to the no-guild branch. Example: key set and
        // position Master gives the guild view with masterButton shown.
        if (pd.guildContainer.selfData.guildKey != null
            && pd.guildContainer.selfData.guildPosition != GuildPositionType.AwaitForJoin)
        {
            noGuildPanel.SetActive(false);
            GuildPanel.SetActive(true);
            // Management area starts hidden on every refresh; onClickManageButton opens it.
            managementArea.SetActive(false);

            if (pd.guildContainer.selfData.guildPosition == GuildPositionType.Master)
            {
                masterButton.SetActive(true);
            }
            else
            {
                masterButton.SetActive(false);
            }

            setUpMainGuildPanel();
        }
        else
        {
            GuildPanel.SetActive(false);
            noGuildPanel.SetActive(true);

            createCost.text = GameDefinitions.Instance.PRICE_OF_CREATE_GUILD.ToString();
            resetPanel();

            // setGuildList is the only action handed to the guild-list request.
            ac.Clear();
            ac.Add(setGuildList);
            req = new GetGuildListClientRequest(100, 20, ac);
            req.doSendRequest();
        }

        // Checked after both branches: an applicant sees the no-guild view with every sub-panel
        // closed and, on the next Update, the await-for-join alert.
        if (pd.guildContainer.selfData.guildPosition == GuildPositionType.AwaitForJoin)
        {
            waitForJoin = true;
            resetPanel();
        }
    }

    public void resetPanel()
    {
        // Closes the three no-guild sub-panels so the caller can open exactly one.
        joinPanel.SetActive(false);
        createPanel.SetActive(false);
        searchPanel.SetActive(false);
    }

    public void resetManagementPanel()
    {
        // Hides all seven management pop-ups but leaves menuPopUp and managementArea as they are.
        mjoinPopUp.SetActive(false);
        mMemberPopUp.SetActive(false);
        mEditPopUp.SetActive(false);
        mFramePopUp.SetActive(false);
        mMailPopUp.SetActive(false);
        mSettingPopUp.SetActive(false);
        mChangeNamePopUp.SetActive(false);
    }

    public void setGuildList()
    {
        // Reads the static result of GetGuildListClientRequest; one GuildListItem is spawned per
        // entry under guildArea, and the join panel opens even when the list is empty.
        guildList = GetGuildListClientRequest.guildList;

        for (int i = 0; i < guildList.Count; ++i)
        {
            GameObject go = UI_PrefabLoader.Load(PrefabName.GuildListItem, guildArea, this.GetType());
            go.GetComponent<GuildListItem>().init(guildList[i], null);
            guildGameobjectList.Add(go);
        }

        joinPanel.SetActive(true);
    }

    public void setUpMainGuildPanel()
    {
        // The picture name stored by onClickImage is loaded here through the hero-icon loader.
        guildIcon.sprite = ImageLoader.LoadHeroIcon(pd.guildContainer.guildData.guildPicFrontName);
        name.text = pd.guildContainer.guildData.guildName;
        id.text = pd.guildContainer.guildData.guildKey.ToString();
        currentMember.text = pd.guildContainer.guildData.currentMembers.ToString();
        // Member cap shows the game-wide constant, not a per-guild value.
        maxMember.text = GameDefinitions.Instance.MAXIMUM_MEMBERS_OF_GUILD.ToString();
        annoucement.text = pd.guildContainer.guildData.guildAnnounce;

        // Members are fetched after the header is filled; getMemberResponse builds the rows from
        // the result.
        ac.Clear();
        ac.Add(getMemberResponse);

        GetMemberClientRequest req = new GetMemberClientRequest(pd.guildContainer.guildData.guildKey, ac);
        req.doSendRequest();
    }

    public void setUpRequestJoinPanel()
    {
        if (requestMemberList != null)
        {
            ListTool.resetList(requestMemberList);
        }

        // Only AwaitForJoin entries become request rows. Example: five entries with two pending
        // give currentJoinNum "2 / " and hide noRequest.
        for (int i = 0; i < GetMemberClientRequest.memberData.Count; ++i)
        {
            if (GetMemberClientRequest.memberData[i].guildPosition == GuildPositionType.AwaitForJoin)
            {
                GameObject go = UI_PrefabLoader.Load(PrefabName.GuildRequestMember, requestArea, this.GetType());
                go.GetComponent<GuildMember>().init(GetMemberClientRequest.memberData[i], null, null, null);
                requestMemberList.Add(go);
            }
        }

        currentJoinNum.text = requestMemberList.Count.ToString() + " / ";
        if (requestMemberList.Count == 0)
        {
            noRequest.gameObject.SetActive(true);
        }
        else
        {
            noRequest.gameObject.SetActive(false);
        }
    }

    public void setUpMemberDetailList()
    {
        // Header count comes from guildData.currentMembers, not from the number of rows built
        // below.
        currentMemberDetailNum.text = pd.guildContainer.guildData.currentMembers.ToString() + " / ";
        maxMemberDetailNum.text = GameDefinitions.Instance.MAXIMUM_MEMBERS_OF_GUILD.ToString();
    
        if (memberDetailList != null)
        {
            ListTool.resetList(memberDetailList);
        }

        for (int i = 0; i < GetMemberClientRequest.memberData.Count; ++i)
        {
            // Pending applicants and the Master are both left out, so the master's own row does
            // not appear here, unlike in getMemberResponse.
            if (GetMemberClientRequest.memberData[i].guildPosition != GuildPositionType.AwaitForJoin
                && GetMemberClientRequest.memberData[i].guildPosition != GuildPositionType.Master)
            {
                GameObject go = UI_PrefabLoader.Load(PrefabName.GuildMemberDetail, mMemberArea, this.GetType());
                go.GetComponent<GuildMember>().init(GetMemberClientRequest.memberData[i], null, null, null);
                memberDetailList.Add(go);
            }
        }
    }

    public void setGuildRule()
    {
        // Values outside 0..2 match no case and leave allowRule and joinRule unchanged; the step
        // buttons keep the index inside that range.
        switch (guildRuleIndex)
        {
            case 0:
                allowRule.text = GuildJoinType.AllowAll.ToString();
                joinRule = GuildJoinType.AllowAll;
                break;
            case 1:
                allowRule.text = GuildJoinType.AgreementRequire.ToString();
                joinRule = GuildJoinType.AgreementRequire;
                break;
            case 2:
                allowRule.text = GuildJoinType.NotAllowAnyone.ToString();
                joinRule = GuildJoinType.NotAllowAnyone;
                break;
        }
    }

    public void setUpGuildImage()
    {
    
    }

    public void setUpFrame()
    {

    }

    // Use this for initialization
	void Start () {
    
	}
	
	// Update is called once per frame
	void Update () {
        // Each flag shows one alert and is cleared at once so the alert is not repeated every
        // frame.
        if (guildNotFound)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.GuildNotFound, 1.5f);
            guildNotFound = false;
        }
        if (waitForJoin)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.SuccessButAwaitForJoinGuild, 1.5f);
            waitForJoin = false;
        }
	}

    public void onClickDiaryButton()
    {
    }

    public void onClickMemberIcon()
    {
        UI_MemberDataPopUp.Instance.Show();
    }

    public void onClickWorship()
    {
        UI_WorshipPopUp.Instance.Show();
    }

    public void onClickMercenaryButton()
    {
        UI_MercenaryPopUp.Instance.Show();
    }

    public void onClickImageSelect(int id)
    {
    }

    public void onClickCreatePanel()
    {
        resetPanel();
        createPanel.SetActive(true);
    }

    public void onClickCreateGuild()
    {
        UI_YesOrNoPopUp.Instance.Show(
            UI_YesOrNoPopUp.ShowType.YesOrNo,
            onClickCreateGuildConfirm,
            onClickCancel,
            "CreateGuild"
        );
    }

    public void onClickCreateGuildConfirm()
    {
        UI_YesOrNoPopUp.Instance.Hide();
        ac.Clear();
        ac.Add(generalRenewResponse);
    }

    public void onClickCancel()
    {
        UI_YesOrNoPopUp.Instance.Hide();
    }

    public void onClickJoinPanel()
    {
        resetPanel();
        joinPanel.SetActive(true);
    }

    public void onClickSearchPanel()
    {
        resetPanel();
        searchPanel.SetActive(true);
    }

    public void onClickSearch()
    {
        ac.Clear();
        ac.Add(searchByIdResponse);
        // int.Parse throws FormatException on empty or non-numeric input, and then no request is
        // built or sent.
        GetGuildByIDClientRequest req = new GetGuildByIDClientRequest(int.Parse(insertGuildID.text), ac);
        req.doSendRequest();
    }

    //Manage
    public void onClickManageButton()
    {
        // The area is shown and every pop-up behind it is closed, so the menu opens alone.
        managementArea.SetActive(true);
        resetManagementPanel();
        menuPopUp.SetActive(true);
    }
    
    public void onClickMenuCancel()
    {
        menuPopUp.SetActive(true);
    }

    public void onClickManageCancel()
    {
        resetManagementPanel();
    }

    public void onClickJoinManage()
    {
        resetManagementPanel();
        // Rows are rebuilt from the last fetched memberData before the pop-up is shown.
        setUpRequestJoinPanel();
        mjoinPopUp.SetActive(true);
    }

    public void onClickManageMember()
    {
        resetManagementPanel();
        setUpMemberDetailList();
        mMemberPopUp.SetActive(true);
    }

    public void onClickEditManage()
    {
        resetManagementPanel();
        mEditPopUp.SetActive(true);
    }

    public void onClickSetting()
    {
        resetManagementPanel();
        mSettingPopUp.SetActive(true);

        // Settings start from the guild's stored values, so confirming without changes sends them
        // back as they were; the enum is cast to int to seed the cycle index.
        allowRule.text = pd.guildContainer.guildData.guildJoinType.ToString();
        guildRuleIndex = (int)pd.guildContainer.guildData.guildJoinType;
        joinRule = pd.guildContainer.guildData.guildJoinType;
        limitLevel.text = pd.guildContainer.guildData.minimumLevel.ToString();
        chooseLevel = pd.guildContainer.guildData.minimumLevel;
        guildSettingName.text = pd.guildContainer.guildData.guildName;
    }

    public void onClickMailShow()
    {
        resetManagementPanel();
        mMailPopUp.SetActive(true);
    }

    public void onClickSendAll()
    {
        ac.Clear();
        ac.Add(generalRenewResponse);
        MailAllClientRequest req = new MailAllClientRequest(mailTitle.text, mailContent.text, ac);
        req.doSendRequest();
    }

    public void onClickChangeImage()
    {
        setUpGuildImage();
    }

    public void onClickChangeFrame()
    {
        setUpFrame();
        mFramePopUp.SetActive(true);
    }

    public void onClickCancelFrame()
    {
        mFramePopUp.SetActive(false);
    }

    public void onClickCancelMenu()
    {
        menuPopUp.SetActive(false);
    }

    public void onClickChangeName()
    {
        UI_YesOrNoPopUp.Instance.Show(
            UI_YesOrNoPopUp.ShowType.YesOrNo,
            onClickConfirmChangeName,
            onClickChangeNameClose,
            "ChangeGuildName"
        );
    }

    public void onClickConfirmChangeName()
    {
        UI_YesOrNoPopUp.Instance.Hide();
        mChangeNamePopUp.SetActive(true);
    }

    public void onClickChangeNameClose()
    {
        UI_YesOrNoPopUp.Instance.Hide();
    }

    public void onClickDismiss()
    {
        ac.Add(generalRenewResponse);
        DismissGuildClientRequest req = new DismissGuildClientRequest(ac);
        req.doSendRequest();
    }

    public void onClickAnnouncement()
    {
        ac.Clear();
        ac.Add(generalRenewResponse);

        // The new text is written into data and the whole entity goes to the request, so its other
        // fields are sent as currently held.
        GuildDBEntity data = pd.guildContainer.guildData;
        data.guildAnnounce = editAnnounce.text;
        EditGuildAnnounceClientRequest req = new EditGuildAnnounceClientRequest(data, ac);
        req.doSendRequest();
    }

    public void onClickChangeNameRequest()
    {
        ac.Clear();
        ac.Add(generalRenewResponse);

        GuildDBEntity data = pd.guildContainer.guildData;
        data.guildName = changedName.text;
        EditGuildAnnounceClientRequest req = new EditGuildAnnounceClientRequest(data, ac);
        req.doSendRequest();
    }

    public void onClickRuleChooseForward()
    {
        // Wraps forward: at 2 the increment gives 3, which resets to 0.
        guildRuleIndex++;
        if (guildRuleIndex > 2)
        {
            guildRuleIndex = 0;
        }
        setGuildRule();
    }

    public void onClickRuleChooseBackward()
    {
        // Wraps backward: at 0 the decrement gives -1, which resets to 2.
        guildRuleIndex--;
        if (guildRuleIndex < 0)
        {
            guildRuleIndex = 2;
        }
        setGuildRule();
    }

    public void onClickLevelForward()
    {
        chooseLevel++;
        limitLevel.text = chooseLevel.ToString();
    }

    public void onClickLevelBackward()
    {
        // Level stops at 0 going down; the forward button has no cap.
        if (chooseLevel > 0)
        {
            chooseLevel--;
            limitLevel.text = chooseLevel.ToString();
        }
    }

    /// <summary>
    /// Sends joinRule, which onClickSetting and setGuildRule set. If the rule was never stepped since
    /// opening settings, it keeps the guild's current rule.
    /// </summary>
    public void confirmChange()
    {
        ac.Clear();
        ac.Add(generalRenewResponse);
        GuildDBEntity data = pd.guildContainer.guildData;
        data.guildJoinType = joinRule;
        data.minimumLevel = chooseLevel;
        EditGuildAnnounceClientRequest req = new EditGuildAnnounceClientRequest(data, ac);
        req.doSendRequest();
    }

    /// <summary>
    /// Shared response for edits, mail and image changes: it rebuilds the whole panel through
    /// RenewData rather than updating one field.
    /// </summary>
    public void generalRenewResponse()
    {
        RenewData();
    }

    public void searchByIdResponse()
    {
        // Spawns a GuildListItem from the static search result under the search area.
        GameObject go = UI_PrefabLoader.Load(PrefabName.GuildListItem, searchPanelGuildArea,this.GetType());
        go.GetComponent<GuildListItem>().init(GetGuildByIDClientRequest.guildData, null);
    }

    public void joinResponse()
    {
        RenewData();
    }

    /// <summary>
    /// Resets old rows, then spawns one GuildMember row per entry that is not a pending applicant;
    /// the Master is included.
    /// </summary>
    public void getMemberResponse()
    {
        if (memberList != null)
        {
            ListTool.resetList(memberList);
        }

        for (int i = 0; i < GetMemberClientRequest.memberData.Count; ++i)
        {
            if (GetMemberClientRequest.memberData[i].guildPosition != GuildPositionType.AwaitForJoin)
            {
                GameObject go = UI_PrefabLoader.Load(PrefabName.GuildMember, memberArea.gameObject,this.GetType());
                 go.GetComponent<GuildMember>().init(GetMemberClientRequest.memberData[i], null, null, null);
                memberList.Add(go);
            }
        }
    }

    /// <summary>
    /// The given callBack replaces whatever ac held, then members are fetched again for the guild
    /// key in pd.
    /// </summary>
    public void reRequestMemberData(System.Action callBack)
    {
        ac.Clear();
        ac.Add(callBack);
        GetMemberClientRequest req = new GetMemberClientRequest(pd.guildContainer.guildData.guildKey, ac);
        req.doSendRequest();
    }

    /// <summary>
    /// Chain: accept response, then a member refetch, then getMemberAfterAcceptJoin, which rebuilds
    /// both the request rows and the main member rows from the new memberData.
    /// </summary>
    public void acceptForJoinResponse()
    {
        reRequestMemberData(getMemberAfterAcceptJoin);
    }

    public void getMemberAfterAcceptJoin()
    {
        setUpRequestJoinPanel();
        getMemberResponse();
    }

    public void kickMemberRespons()
    {
        reRequestMemberData(getMemberAfterKickResponse);
    }

    public void getMemberAfterKickResponse()
    {
        setUpMemberDetailList();
        if (memberList != null)
        {
            ListTool.resetList(memberList);
            getMemberResponse();
            setUpMemberDetailList();
        }
    }

    /// <summary>
    /// Level changes reuse the kick follow-up, since both only need the member rows rebuilt.
    /// </summary>
    public void changeMemberLevelResponse()
    {
        reRequestMemberData(getMemberAfterKickResponse);
    }

    public void tranferMasterResponse()
    {
        reRequestMemberData(getMemberAfterTransferMaster);
    }

    /// <summary>
    /// After a transfer the position may have changed, so RenewData reruns the master check that
    /// shows or hides masterButton.
    /// </summary>
    public void getMemberAfterTransferMaster()
    {
        onClickMenuCancel();
        RenewData();
    }

    public void onClickImage(int id)
    {
        ac.Clear();
        ac.Add(generalRenewResponse);
        GuildDBEntity data = pd.guildContainer.guildData;
        // The id is looked up in the guild image table and its Name stored as guildPicFrontName,
        // which setUpMainGuildPanel loads as the icon after the refresh.
        data.guildPicFrontName = GuildImageExcelManager.Instance.GetDataByID(id).Name;
        EditGuildAnnounceClientRequest req = new EditGuildAnnounceClientRequest(data, ac);
        req.doSendRequest();
    }
}
