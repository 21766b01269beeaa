/*
 * Drives the popup menu that opens when a guild member entry is tapped. Show stores the entry
 * through SetData, fills the icon, name, level, position and last-online fields, and lets every
 * UI_GuildCheck child compare the viewer's own guild position with the member's. The whisper,
 * kick, give-master and change-rank handlers all read that stored member. Kick, give-master and
 * change-rank first open the shared yes/no popup, whose confirm callback sends a request; its
 * response callback updates local data and refreshes the guild panel. A static instance is
 * registered in Awake, cleared in OnDestroy and otherwise looked up through the main UI manager.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公会成员点击后触发的console菜单
/// </summary>
public class UI_GuildMemeberFunctionPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{

    /// <summary>
    /// The entry most recently passed to SetData; every action handler reads its player data, so
    /// SetData must run before any button on this popup is used.
    /// </summary>
    GuildMember guildMemberButton;

    public Image icon;
    public Text level;
    public Text name;
    public Text job;
    public Text latestOnline;

    static UI_GuildMemeberFunctionPopup m_instance;

    public static UI_GuildMemeberFunctionPopup Instance
    {
        get
        {
            // Falls back to the main UI manager when no instance has registered itself in Awake,
            // or after OnDestroy has cleared it.
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildMemeberFunctionPopup>();
            }
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void Show(GuildMember gMem)
    {
        // Data is set before showing, so the fields are already filled when the popup appears.
        SetData(gMem);
        Show(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    //点击背景关闭
    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    public void SetData(GuildMember gMem)
    {
        guildMemberButton = gMem;

        icon.sprite = ImageLoader.LoadPlayerIcon(gMem.playerPData.picName);

        name.text = gMem.playerPData.nickName;
        level.text = "Lv." + gMem.playerPData.levelData.level.ToString();
        job.text = PanelContentExcelManager.GetContentText("Guild_Position_" + gMem.playerPData.guildPosition.ToString());
        latestOnline.text = PanelContentExcelManager.getLatestTimeString(gMem.playerPData.playerFunctionTime, DataManager.Instance.GetPlayerData.synchronizedNowTime);

        // Passing true also collects inactive children, so checks that are currently hidden are
        // re-evaluated each time the viewed member changes.
        UI_GuildCheck[] valuableCheck = this.gameObject.GetComponentsInChildren<UI_GuildCheck>(true);

        foreach (var check in valuableCheck)
        {
            if (check != null)
            {
                check.checkAvalible(DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition, gMem.playerPData.guildPosition);
            }
        }
    }

    public void onClick_Whisper()
    {
        // The chat popup's target data and name are set before it is shown, then tab 1 is
        // activated.
        UI_ChatSystemPopUp.Instance.m_targetPlayerData = guildMemberButton.playerPData;
        UI_ChatSystemPopUp.Instance.targetPlayerName.text = guildMemberButton.playerPData.nickName;
        UI_ChatSystemPopUp.Instance.Show();
        UI_ChatSystemPopUp.Instance.ActiveTabButton(1);
        Hide();
    }

    public void onClick_Kick()
    {
        String temp = PanelContentExcelManager.GetContentText("Guild_Mfun_KickGuildConfirm");
        // The localized text is a format string whose first placeholder receives the member's
        // nickname.
        temp = String.Format(temp, guildMemberButton.playerPData.nickName);
        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.DirectYesOrNo,
            () =>
            {
                // The request is sent before the dialog closes; its result is handled only in the
                // request's response callback.
                onClick_Kick_Confirm();

                UI_YesOrNoPopUp.Instance.Hide();
            },
            () =>
            {
                UI_YesOrNoPopUp.Instance.Hide();
            },
            temp,
            string.Empty
        );
    }

    void onClick_Kick_Confirm()
    {
        var kickRequest = new KickMemberClientRequest(guildMemberButton.playerPData.playerKey, null, response =>
            {
                TextAlertSystem.Instance.Show(response.resultCode, 1.5f);

                if (response.resultCode.IsGeneralSuccsess())
                {
                    // On success the member's entry object is destroyed, the local member count
                    // drops by one, the guild panel re-fetches members, and this popup hides
                    // because its stored entry no longer exists.
                    UI_PrefabLoader.DestroyGameObject(this.guildMemberButton.gameObject);
                    DataManager.Instance.GetPlayerData.guildContainer.guildData.currentMembers -= 1;

                    UI_Guild_NewPanel.Instance.GetMemberData();
                    Hide(true);
                }
            });

        kickRequest.doSendRequest();
    }

    public void onClick_GiveMaster()
    {
        String temp = PanelContentExcelManager.GetContentText("Guild_Mfun_GiveMasterConfirm");
        temp = String.Format(temp, guildMemberButton.playerPData.nickName);
        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.DirectYesOrNo,
            () =>
            {
                onClick_GiveMaster_Confirm();

                UI_YesOrNoPopUp.Instance.Hide();
            },
            () =>
            {
                UI_YesOrNoPopUp.Instance.Hide();
            },
            temp,
            string.Empty
        );
    }

    void onClick_GiveMaster_Confirm()
    {
        var targetPlayerKey = guildMemberButton.playerPData.playerKey;
        var transferRequest = new TransferGuildMasterClientRequest(targetPlayerKey, null
                , (TransferGuildMasterResponse response) =>
                {
                    TextAlertSystem.Instance.Show(response.resultCode, 1.5f);

                    if (response.resultCode.IsGeneralSuccsess())
                    {
                        // Only the guild panel is refreshed here; this popup's own fields are left
                        // as they were.
                        UI_Guild_NewPanel.Instance.GetMemberData();
                    }
                });

        transferRequest.doSendRequest();
    }

    public void onClick_ChangeRank()
    {
        var currPosition = guildMemberButton.playerPData.guildPosition;

        GuildPositionType nextPosition = currPosition;

        // The rank toggles between two values: Elder becomes Member and Member becomes Elder. Any
        // other position shows a not-allowed alert and returns without opening a confirmation
        // dialog.
        switch (currPosition)
        {

            case GuildPositionType.Elder:
                {
                    nextPosition = GuildPositionType.Member;
                    break;
                }
            case GuildPositionType.Member:
                {
                    nextPosition = GuildPositionType.Elder;;
                    break;
                }
            default:
                {
                    TextAlertSystem.Instance.Show(GameOPResultCode.NotAllowThisActionByGuildPosition, 1.5f);
                    UI_YesOrNoPopUp.Instance.Hide();
                    return;
                }
        };

        var nextPositionText = PanelContentExcelManager.GetContentText("Guild_Position_" + nextPosition.ToString());
        string temp = PanelContentExcelManager.GetContentText("Guild_Mfun_ChangeRankConfirm");
        temp = String.Format(temp, guildMemberButton.playerPData.nickName, nextPositionText);
        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.DirectYesOrNo,
            () =>
            {
                // nextPosition is captured by the closure, so the confirmed value matches the one
                // shown in the dialog text.
                onClick_ChangeRank_Confirm(nextPosition);

                UI_YesOrNoPopUp.Instance.Hide();
            },
            () =>
            {
                UI_YesOrNoPopUp.Instance.Hide();
            },
            temp,
            string.Empty
        );
    }

    void onClick_ChangeRank_Confirm(GuildPositionType nextPos)
    {
        var changePositionRequest = new ChangeLevelClientRequest(guildMemberButton.playerPData.playerKey, nextPos, null
            , (ChangeLevelOfGuildMemberResponse response) =>
            {
                TextAlertSystem.Instance.Show(response.resultCode, 1.5f);

                if (response.resultCode.IsGeneralSuccsess())
                {
                    // The local position is updated first, so that SetData re-renders the fields
                    // and re-runs the permission checks with the new rank before the entry
                    // refreshes itself.
                    this.guildMemberButton.playerPData.guildPosition = nextPos;
                    this.SetData(guildMemberButton);
                    guildMemberButton.refreshData();
                }
            });

        changePositionRequest.doSendRequest();
    }
}
