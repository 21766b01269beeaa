/*
 * Runs the invite-code panel. Showing it caches the player data and requests the list of players
 * invited through a gift code. The reply rebuilds the invited-player rows, and only then does
 * RenewData refresh the texts and the insert-code button. Entering a code sends it to the server.
 * On success the gift is shown, the inviter key is stored locally, and the list is requested
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_InvitePResentPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public GameObject insertPopup;
    public GameObject insertButtonObj;
    public Text insertButton;
    public Text inviteCodeTitle;
    public Text invitePopUpTitle;
    public Text invitedPlayerTitle;
    public Text invitePopUpInputField;
    public Transform invitedPlayerArea;
    public Text ruleViewContent;
    public List<System.Action> ac;
    public InputField insertedCode;
    public InputField selfCode;

    private static UI_InvitePResentPopUp m_instance;

    public static UI_InvitePResentPopUp Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_InvitePResentPopUp>();

            return m_instance;
        }
    }

    /// <summary>
    /// Set in OnShow and read by Update and RenewData.
    /// </summary>
    PlayerData pd;
    /// <summary>
    /// Rows currently under invitedPlayerArea; null until the first list reply arrives.
    /// </summary>
    List<GameObject> invitedList = null;

    #region Unity Function
    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
    #endregion
    public override
    void Initialize()
    {
        base.Initialize();
    }

    public override void RenewData()
    {
        ac = new List<System.Action>();
        selfCode.text = pd.playerDBEntity.getInviteCode();
        // Example: 3 invited players and 5 gift entries give the localized label followed by 3/5.
        // This needs invitedList to be non-null, which clickInvitedResponse ensures by calling
        // setUpInvitedArea first.
        invitedPlayerTitle.text = PanelContentExcelManager.GetContentText("Invite_InvitedAmount") + invitedList.Count.ToString() + "/" + InviteGiftExcelManager.Instance.GetList.Count;
        insertButton.text = PanelContentExcelManager.GetContentText("Invite_InsertButtonText");
        inviteCodeTitle.text = PanelContentExcelManager.GetContentText("Invite_InviteCodeTitle");
        ruleViewContent.text = PanelContentExcelManager.GetContentText("Invite_Rule");
        // The insert button appears only while the player has no inviter key.
        if(DataManager.Instance.GetPlayerData.playerDBEntity.inviterKey.HasValue)
        {
            insertButtonObj.SetActive(false);
        }
        else
        {
            insertButtonObj.SetActive(true);
        }
    }
    protected override void OnShow()
    {
        base.OnShow();
        pd = DataManager.Instance.GetPlayerData;
        // The list reply runs setUpInvitedArea, then RenewData, then resetPopups, in that order.
        var req = new GetPlayerListClientRequest(null, GetPlayerListType.InviteFromGiftCode, clickInvitedResponse);
        req.doGopSendRequest(true);
    }
    protected override void OnHide()
    {
        base.OnHide();
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    public void reGetPlayerList()
    {
        var req = new GetPlayerListClientRequest(null, GetPlayerListType.InviteFromGiftCode, clickInvitedResponse);
        req.doGopSendRequest(true);
    }

    public void setUpInvitedArea(GetPlayerListResponse response)
    {
        // Old rows go to ListTool.resetList before a fresh list replaces the reference.
        if (invitedList != null)
        {
            ListTool.resetList(invitedList);
        }
        invitedList = new List<GameObject>();
        // A null player list leaves the area empty and the shown count at 0.
        if (response.playerList != null)
        {
            for (int i = 0; i < response.playerList.Count; i++)
            {
                var t = UI_PrefabLoader.Load(PrefabName.InvitedPlayer, invitedPlayerArea.gameObject, this.GetType());
                t.GetComponent<FriendListSItem>().init(response.playerList[i], FriendListSItem.CurrentPage.InviteList, null);
                invitedList.Add(t);
            }
        }
    }

    public void resetPopups()
    {
        insertPopup.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // If the shown own code is edited, it is put back every frame, so the field keeps showing
        // the player's code.
        if(selfCode != null && pd != null && selfCode.text != pd.playerDBEntity.getInviteCode())
        {
            selfCode.text = pd.playerDBEntity.getInviteCode();
        }
    }

    public void onClickCancelPopup()
    {
        resetPopups();
    }

    public void onClickInsert()
    {
        resetPopups();
        insertPopup.SetActive(true);
    }
    public void onClickInsertConfirm()
    {
        // Sends the typed code as it is; the reply goes to insertResponse.
        var req = new AccessInviteCodeClientRequest(insertedCode.text, null, insertResponse);
        req.doGopSendRequest();
    }
    public void insertResponse(AcceptInviterCodeResponse response)
    {
        if (GOPResultCodeExtension.IsGeneralSuccsess(response.result))
        {
            List<ItemDBEntity> t = new List<ItemDBEntity>();
            t.Add(response.giftItem);
            UI_GetItemPopUp.Instance.Show(t, string.Empty);
            // Storing the key locally hides the insert button on the next RenewData.
            DataManager.Instance.GetPlayerData.playerDBEntity.inviterKey = response.inviterKey;
        }
        // The result alert, the resource-panel refresh, closing the popup and the list refresh all
        // run whether or not the code was accepted.
        TextAlertSystem.Instance.Show(response.result, 1.5f);
        UI_MainUIManager.Instance.RenewResourcesPanelAction.Invoke();
        resetPopups();
        reGetPlayerList();
    }

    public void clickInvitedResponse(GetPlayerListResponse response)
    {
        setUpInvitedArea(response);
        RenewData();
        resetPopups();
    }
}
