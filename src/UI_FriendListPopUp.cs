/*
 * Drives a friends popup with three tabs. Switching tabs hides every area and shows the ones for
 * that tab; for the friend or pending-request tab it also records the mode in page and sends a
 * player-list request. Each list response comes back to setUpFriendList, which discards the old
 * rows, builds one row prefab per player under friendListArea and writes the count label. The page
 * field picks which row prefab is built, while the page argument picks the title, limit and
 * empty-list text, so the two must agree. Player keys of pending rows are kept in acceptList for
 * the decline-all request, whose callback reloads the pending list.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_FriendListPopUp : MultiUIPopUpPanel
{
    public GameObject friendListArea;
    public GameObject friendArea;
    public GameObject searchArea;
    public GameObject inviteArea;
    public GameObject declineAll;
    public InputField searchName;
    public Text currentFriend;
    public Text currentFriendTitle;
    /// <summary>
    /// Set by the tab handlers before a request is sent, and read by setUpFriendList when the
    /// response arrives to choose the row prefab. While it is Search, no rows are built.
    /// </summary>
    public UI_FriendListPopUp.currentPage page;
    public TabSwitcher tab;
    public Text noFriendObj;
    public GameObject inviteFriendReminder;

    private static UI_FriendListPopUp m_instance;
    /// <summary>
    /// Rows created by the last setUpFriendList call. It is null until the first response, then
    /// handed to ListTool.resetList before being replaced.
    /// </summary>
    private List<GameObject> friendObjList;
    /// <summary>
    /// Player keys of the rows built on the pending-request page, in row order; onClickRejectAll
    /// sends all of them in one decline request. It is cleared on every rebuild, so it only covers
    /// the latest response.
    /// </summary>
    private List<int> acceptList = new List<int>();

    /// <summary>
    /// Set by setResetFlag and consumed by the next Update, which reloads the friend list once.
    /// </summary>
    private bool resetFlag;

    public enum currentPage
    {
        FriendList,
        AcceptList,
        Search
    }

    /// <summary>
    /// Returns the instance registered in Awake, or asks UI_MainUIManager for one when none is
    /// registered or the last one was destroyed.
    /// </summary>
    public static UI_FriendListPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_FriendListPopUp>();
            }
            return m_instance;
        }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void RenewData()
    {
    }

    protected override void OnShow()
    {
        base.OnShow();
        this.refreshInviteReminder();
        // Tab handlers are bound first, so the button activated by ActiveButton(2) is already
        // wired to onClickTab.
        for (int i = 0; i < this.tab.ButtonList.Count; i++)
        {
            this.tab.ButtonList[i].OnClickAction = new TabButton.OnClick<string>(this.onClickTab);
        }
        this.tab.ActiveButton(2);
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Asks NewContentReminder to recheck its reminders after the popup closes.
        NewContentReminder.Instance.checkForSpecificReminder();
    }

    public void BlackBackground_OnClick()
    {
        this.Hide(true);
    }

    /// <summary>
    /// Rebuilds the rows from a list response. playerList takes precedence: when it is non-null,
    /// playerListWithLeader is ignored. Rows from the second list pass the paired leader hero to
    /// the row instead of null.
    /// </summary>
    public void setUpFriendList(GetPlayerListResponse response, FriendListSItem.CurrentPage page)
    {
        if (friendObjList != null)
        {
            ListTool.resetList(this.friendObjList);
        }
        // acceptList is cleared even on the friend-list page, so a decline-all after a friend-list
        // load sends nothing.
        this.acceptList.Clear();
        this.friendObjList = new List<GameObject>();
        if (response.playerList != null)
        {
            for (int i = 0; i < response.playerList.Count; i++)
            {
                if (this.page == UI_FriendListPopUp.currentPage.FriendList)
                {
                    GameObject friendRow = UI_PrefabLoader.Load(PrefabName.FriendListSItem, this.friendListArea, base.GetType());
                    friendRow.GetComponent<FriendListSItem>().init(response.playerList[i], page, null);
                    this.friendObjList.Add(friendRow);
                }
                else if (this.page == UI_FriendListPopUp.currentPage.AcceptList)
                {
                    GameObject acceptRow = UI_PrefabLoader.Load(PrefabName.FriendListAcceptSItem, this.friendListArea, base.GetType());
                    acceptRow.GetComponent<FriendListSItem>().init(response.playerList[i], page, null);
                    this.friendObjList.Add(acceptRow);
                    this.acceptList.Add(response.playerList[i].playerKey);
                }
            }
        }
        else if (response.playerListWithLeader != null)
        {
            foreach (KeyValuePair<PlayerPartialData, HeroDBEntity> current in response.playerListWithLeader)
            {
                if (this.page == UI_FriendListPopUp.currentPage.FriendList)
                {
                    GameObject friendRow = UI_PrefabLoader.Load(PrefabName.FriendListSItem, this.friendListArea,GetType());
                    friendRow.GetComponent<FriendListSItem>().init(current.Key, page, current.Value);
                    this.friendObjList.Add(friendRow);
                }
                else if (this.page == UI_FriendListPopUp.currentPage.AcceptList)
                {
                    GameObject acceptRow = UI_PrefabLoader.Load(PrefabName.FriendListAcceptSItem,this.friendListArea, GetType());
                    acceptRow.GetComponent<FriendListSItem>().init(current.Key, page, current.Value);
                    this.friendObjList.Add(acceptRow);
                    this.acceptList.Add(current.Key.playerKey);
                }
            }
        }
        // Count label: with 3 players and a limit of 50, the text becomes "3/" here and "3/50"
        // once the limit is appended below. With neither list present it starts at "0/".
        if (response.playerList != null)
        {
            this.currentFriend.text = response.playerList.Count + "/";
        }
        else if (response.playerListWithLeader != null)
        {
            this.currentFriend.text = response.playerListWithLeader.Count + "/";
        }
        else
        {
            this.currentFriend.text = "0/";
        }
        // Only the page argument decides the title, the limit and the empty message; the empty
        // message shows when no rows were built.
        if (page == FriendListSItem.CurrentPage.AcceptList)
        {
            this.currentFriendTitle.text = PanelContentExcelManager.GetContentText("FriendList_CurrentWaitForAccept");
            this.currentFriend.text += GameDefinitions.Instance.FRIEND_WAITFORACCEPT_LIMIT;
            this.noFriendObj.text = PanelContentExcelManager.GetContentText("FriendList_NoWaitingFriend");
            this.noFriendObj.gameObject.SetActive(friendObjList.Count == 0);
        }
        else if (page == FriendListSItem.CurrentPage.FriendList)
        {
            this.currentFriendTitle.text = PanelContentExcelManager.GetContentText("FriendList_CurrentFriend");
            // The friend limit comes from the level table row for the player's current level.
            this.currentFriend.text += PlayerLevelExcelManager.Instance.GetDataByID(DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level).maxFriendAmount;
            this.noFriendObj.text = PanelContentExcelManager.GetContentText("FriendList_NoFriend");
            this.noFriendObj.gameObject.SetActive(friendObjList.Count == 0);
        }
    }

    /// <summary>
    /// Callback for the friend-list request, also reached from the reset path in Update.
    /// </summary>
    public void clickInvitedResponse(GetPlayerListResponse response)
    {
        this.setUpFriendList(response, FriendListSItem.CurrentPage.FriendList);
    }

    public void onClickFriendListButton()
    {
        this.page = UI_FriendListPopUp.currentPage.FriendList;
        // The response goes to clickInvitedResponse, which builds friend rows because page was set
        // to FriendList just before.
        GetPlayerListClientRequest gamReq = new GetPlayerListClientRequest(null, GetPlayerListType.FriendList, new Action<GetPlayerListResponse>(this.clickInvitedResponse));
        gamReq.doGopSendRequest(true);
    }

    public void onClickInviteButton()
    {
        UI_InvitePResentPopUp.Instance.Show(true);
    }

    public void onClickSearchPageButton()
    {
        this.page = UI_FriendListPopUp.currentPage.Search;
    }

    public void onClickSearchButton()
    {
        // An empty search box sends no request.
        if (this.searchName.text != string.Empty)
        {
            SearchPlayerClientRequest gamReq = new SearchPlayerClientRequest(null, this.searchName.text, new Action<SearchPlayerResponse>(this.clickSearchCallback));
            gamReq.doGopSendRequest();
        }
    }

    public void clickSearchCallback(SearchPlayerResponse response)
    {
        // On success, the found player's data, hero and arena data go to the detail popup;
        // otherwise the failure result is shown through TextAlertSystem.
        if (response.result.IsGeneralSuccsess())
        {
            UI_FriendDetailPopUp.Instance.Show(response.player, response.state, response.hero, null, response.arenaData, response.hyperArenaData);
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result, 1.5f, new string[0]);
        }
    }

    public void onClickAcceptListButton()
    {
        this.page = UI_FriendListPopUp.currentPage.AcceptList;
        GetPlayerListClientRequest gamReq = new GetPlayerListClientRequest(null, GetPlayerListType.AcceptList, new Action<GetPlayerListResponse>(this.clickAcceptCallback));
        gamReq.doGopSendRequest(true);
    }

    /// <summary>
    /// Rebuilds the pending rows, then updates the invite reminder from
    /// DataManager.inviteFriendCount.
    /// </summary>
    public void clickAcceptCallback(GetPlayerListResponse response)
    {
        this.setUpFriendList(response, FriendListSItem.CurrentPage.AcceptList);
        this.refreshInviteReminder();
    }

    /// <summary>
    /// All four areas are hidden first, then only the ones for the chosen tab are shown; an unknown
    /// name leaves all of them hidden. The invite tab sends no request and initializes its own
    /// InviteArea instead.
    /// </summary>
    public void onClickTab(string name)
    {
        this.inviteArea.SetActive(false);
        this.friendArea.SetActive(false);
        this.searchArea.SetActive(false);
        this.declineAll.SetActive(false);
        if (name == "FriendList")
        {
            this.onClickFriendListButton();
            this.searchArea.SetActive(true);
            this.friendArea.SetActive(true);
        }
        else if (name == "AcceptList")
        {
            this.onClickAcceptListButton();
            this.friendArea.SetActive(true);
            this.declineAll.SetActive(true);
        }
        else if (name == "InviteList")
        {
            this.inviteArea.SetActive(true);
            this.inviteArea.GetComponent<InviteArea>().init();
        }
    }

    /// <summary>
    /// Declines every pending request listed in acceptList; with no pending rows, nothing is sent.
    /// The callback reloads the pending list whatever the response holds, which rebuilds both the
    /// rows and acceptList.
    /// </summary>
    public void onClickRejectAll()
    {
        if (this.acceptList.Count > 0)
        {
            DeclineFriendClientRequest gamReq = new DeclineFriendClientRequest(null, this.acceptList, new Action<DeclineFriendResponse>(this.clickDeclineAccepListCallback));
            gamReq.doGopSendRequest();
        }
    }

    public void clickDeclineAccepListCallback(DeclineFriendResponse response)
    {
        this.onClickAcceptListButton();
    }

    public void setResetFlag()
    {
        this.resetFlag = true;
    }

    /// <summary>
    /// Shows the invite reminder only while DataManager reports at least one invite, and does
    /// nothing when the reminder object is not assigned.
    /// </summary>
    public void refreshInviteReminder()
    {
        if (this.inviteFriendReminder != null)
        {
            this.inviteFriendReminder.SetActive(DataManager.Instance.inviteFriendCount > 0);
        }
    }

    /// <summary>
    /// Reloads the friend list on the first frame after setResetFlag, then clears the flag so each
    /// call causes one reload.
    /// </summary>
    private void Update()
    {
        if (this.resetFlag)
        {
            this.onClickFriendListButton();
            this.resetFlag = false;
        }
    }
}
