/*
 * Shows one guild's details under two tabs. The first tab shows the guild passed to Show; the
 * second shows the player's own guild container and is visible only while that container has guild
 * data. SwitchPanels records the tab, sets each tab's look and calls SetGuildInfo. SetGuildInfo
 * fills the texts, selects the matching row in UI_GuildListSubpanel and picks the apply button
 * state. OnGuildApplyButtonClick sends a leave or join request depending on that state and on
 * whether the shown guild is the player's own; the response handlers merge returned data into the
 * player's container and redraw.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

public class UI_GuildPartialInfoSubPanel : MultiUIPanelBase
{
    private static UI_GuildPartialInfoSubPanel m_instance;
    public static UI_GuildPartialInfoSubPanel Instance
    {
        get
        {
            return m_instance;
        }
    }

    public void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Each name is also a key suffix: SwitchApplyButtonState looks up "Guild_Join_" plus the name.
    /// For example, CannotJoin reads "Guild_Join_CannotJoin".
    /// </summary>
    public enum ApplyButtonState
    {
        InstanceJoin,
        RequireJoin,
        CannotJoin,
        CancelJoin
    }

    [SerializeField]
    public Image guildIcon;
    [SerializeField]
    public Text guildNameText;
    [SerializeField]
    public Text guildMemberAmountText;
    [SerializeField]
    public Text guildLevelText;
    [SerializeField]
    public Text guildAnnouncementText;
    [SerializeField]
    public Text guildMasterNameText;
    [SerializeField]
    public Text guildLevelRequireText;
    [SerializeField]
    public Text applyButtonText;
    [SerializeField]
    public Image applyButtonImage;
    [SerializeField]
    public Sprite applyButtonNormalSprite;
    [SerializeField]
    public Sprite applyButtonCancelSprite;
    [SerializeField]
    public Sprite applyButtonDisableSprite;

    [SerializeField]
    public GameObject noGuildText;
    [SerializeField]
    public GameObject guildInfoObject;

    /// <summary>
    /// Guild passed to the latest Show. The normal tab displays it, and join requests use its key.
    /// </summary>
    private GuildContainer nowGuild;

    /// <summary>
    /// Values double as indexes into tabs, so tabs[0] must be the normal tab and tabs[1] the
    /// applying tab.
    /// </summary>
    public enum TabState
    {
        NormalGuildInfo,
        ApplyingGuildInfo
    }

    private TabState m_state;

    /// <summary>
    /// Ordered to match TabState. SwitchPanels indexes it by enum value, so it needs at least two
    /// entries.
    /// </summary>
    public List<UI_GuildPanelTabs> tabs = new List<UI_GuildPanelTabs>();

    public void Show(GuildContainer guild)
    {
        this.nowGuild = guild;
        this.SwitchPanels(TabState.NormalGuildInfo);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The applying tab is shown only while the player's guildContainer has guildData, and that
    /// container must not be null here. The selected tab gets Switch(false) and every other tab
    /// gets Switch(true).
    /// </summary>
    private void SwitchPanels(TabState state)
    {
        if (DataManager.Instance.GetPlayerData.guildContainer.guildData != null)
        {
            tabs[(int)TabState.ApplyingGuildInfo].gameObject.SetActive(true);
        }
        else
        {
            tabs[(int)TabState.ApplyingGuildInfo].gameObject.SetActive(false);
        }
        this.m_state = state;

        for (int i = 0; i < tabs.Count; i++)
        {
            if (i == (int)state)
            {
                tabs[i].Switch(false);
            }
            else
            {
                tabs[i].Switch(true);
            }
        }

        this.SetGuildInfo(); 

    }

    /// <summary>
    /// Int overload for UI events. The value is cast to TabState without a check, so 0 and 1 are
    /// the valid inputs.
    /// </summary>
    public void SwitchPanels(int panelIndex)
    {
        SwitchPanels((TabState)panelIndex);
    }

    /// <summary>
    /// Chooses the guild to draw: nowGuild on the normal tab, otherwise the player's container. If
    /// that container is null, it returns and leaves the previous display. A null guild shows the
    /// no-guild text instead of the info block.
    /// </summary>
    private void SetGuildInfo()
    {
        GuildContainer tempGuild;
        if (m_state == TabState.NormalGuildInfo)
        {
            tempGuild = nowGuild;
        }
        else if (DataManager.Instance.GetPlayerData.guildContainer != null)
        {
            tempGuild = DataManager.Instance.GetPlayerData.guildContainer;
        }
        else
        {
            return;
        }

        
        if (tempGuild == null)
        {
            guildInfoObject.SetActive(false);
            noGuildText.SetActive(true);
            return;
        }

        guildInfoObject.SetActive(true);
        noGuildText.SetActive(false);


        UI_GuildListSubpanel.Instance.SelectItemByGuildData(tempGuild);

        guildIcon.sprite = ImageLoader.LoadHeroIcon(tempGuild.guildData.guildPicFrontName);
        guildNameText.text = tempGuild.guildData.guildName;
        // Member text is the current count over the GameDefinitions maximum; for example, 12
        // members with a maximum of 30 gives "12/30".
        guildMemberAmountText.text = tempGuild.guildData.currentMembers.ToString() + "/" + GameDefinitions.Instance.MAXIMUM_MEMBERS_OF_GUILD.ToString();
        guildLevelText.text = tempGuild.guildData.guildLevel.ToString();
        guildAnnouncementText.text = tempGuild.guildData.guildAnnounce;
        guildMasterNameText.text = tempGuild.guildMaster.nickname;
        guildLevelRequireText.text = PanelContentExcelManager.GetContentText("Guild_Join_RequireLevel");
        // The localized text is used as a format string, with the minimum level as its one
        // argument.
        guildLevelRequireText.text = string.Format(guildLevelRequireText.text, tempGuild.guildData.minimumLevel.ToString());

        // On the normal tab, a full guild cannot be joined and the player's own guild offers
        // cancel. Otherwise the join type decides: AllowAll gives instant join, AgreementRequire
        // gives request, and any other type gives cannot-join. The applying tab always offers
        // cancel.
        if (m_state == TabState.NormalGuildInfo)
        {
            if (tempGuild.guildData.currentMembers >= GameDefinitions.Instance.MAXIMUM_MEMBERS_OF_GUILD)
            {
                SwitchApplyButtonState(ApplyButtonState.CannotJoin);
            }
            else if (DataManager.Instance.GetPlayerData.guildContainer.guildData != null && tempGuild.guildData.guildKey == DataManager.Instance.GetPlayerData.guildContainer.guildData.guildKey)
            {
                SwitchApplyButtonState(ApplyButtonState.CancelJoin);
            }
            else //Can join the guild
            {
                if (tempGuild.guildData.guildJoinType == GuildJoinType.AllowAll)
                {
                    SwitchApplyButtonState(ApplyButtonState.InstanceJoin);
                }
                else if (tempGuild.guildData.guildJoinType == GuildJoinType.AgreementRequire)
                {
                    SwitchApplyButtonState(ApplyButtonState.RequireJoin);
                }
                else
                {
                    SwitchApplyButtonState(ApplyButtonState.CannotJoin);
                }
            }
        }
        else
        {
            SwitchApplyButtonState(ApplyButtonState.CancelJoin);
        }
        

    }



    /// <summary>
    /// The first branch sends a leave request whenever the shown guild's key matches the player's
    /// guild, on either tab. Otherwise the normal tab asks to join nowGuild, which must not be
    /// null, and the applying tab asks to leave.
    /// </summary>
    public void OnGuildApplyButtonClick()
    {
        if (DataManager.Instance.GetPlayerData.guildContainer.guildData != null && nowGuild != null && nowGuild.guildData.guildKey == DataManager.Instance.GetPlayerData.guildContainer.guildData.guildKey)
        {
            var errorList = new List<Action>();
            var request = new LeaveGuildClientRequest(errorList, this.OnLeaveGuildResponse);
            request.doSendRequest();
        }  
        else if (m_state == TabState.NormalGuildInfo)
        {
            //用戶要求加入公會
            List<Action> errorCallback = new List<Action>();

            //要求加入
            RequestJoinClientRequest request = new RequestJoinClientRequest(nowGuild.guildData.guildKey, errorCallback, this.onJoinGuildResponse);
            request.doSendRequest();
        }
        else if (m_state == TabState.ApplyingGuildInfo)
        {
            //用戶要求退出工會
            List<Action> errorCallback = new List<Action>();

            LeaveGuildClientRequest request = new LeaveGuildClientRequest(errorCallback, this.OnLeaveGuildResponse);
            request.doSendRequest();
        }

    }
    /// <summary>
    /// 加入工會成功
    /// </summary>
    /// <param name="response"></param>
    private void onJoinGuildResponse(RequestForJoinGuildResponse response)
    {
        
        // The container is merged before the result is checked, so it is applied whatever the
        // code. Success then opens the full guild page, and a pending approval redraws the normal
        // tab.
        TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
        //update guild data here
        DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildContainer);

        if (response.resultCode == GameOPResultCode.Success)
        {
            UI_MainUIManager.Instance.switchPanels(PanelName.Guild_New);
        }
        else if(response.resultCode == GameOPResultCode.SuccessButAwaitForJoinGuild)
        {
            SwitchPanels(TabState.NormalGuildInfo);
        }        


    }

    /// <summary>
    /// Only Success merges the returned container and returns to the normal tab; other codes just
    /// show the alert.
    /// </summary>
    private void OnLeaveGuildResponse(LeaveGuildResponse response)
    {
        TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
        if (response.resultCode == GameOPResultCode.Success)
        {
            DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildContainer);
            this.SwitchPanels(TabState.NormalGuildInfo);
        }
    }

    /// <summary>
    /// CannotJoin uses the disabled sprite, CancelJoin the cancel sprite, and both join states the
    /// normal sprite.
    /// </summary>
    private void SwitchApplyButtonState(ApplyButtonState state)
    {
        string processString = "Guild_Join_" + state.ToString();
        applyButtonText.text = PanelContentExcelManager.GetContentText(processString);
        if (state == ApplyButtonState.CannotJoin)
        {
            applyButtonImage.sprite = applyButtonDisableSprite;
        }
        else if (state == ApplyButtonState.CancelJoin)
        {
            applyButtonImage.sprite = applyButtonCancelSprite;
        }
        else
        {
            applyButtonImage.sprite = applyButtonNormalSprite;
        }


    }
}
