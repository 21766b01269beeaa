/*
 * Runs the guild screen for a player who has no guild yet, and sends them to the guild screen once
 * the server shows they already belong to one. Show first wakes and hides the subpanels once, then
 * asks the server for a guild list filtered by the player's level. The list response either
 * switches to the guild panel or fills the list subpanel and only then opens this panel. A search
 * replaces the list with the name lookup's results and turns the search button into a cancel
 * button, and a second press reloads the default list. Creating a guild goes through the create
 * popup and a server request, and success switches panels.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;

public class UI_GuildCreateOrJoinPanel : MultiUIPanelBase
{
    //Singleton Declaration
    private static UI_GuildCreateOrJoinPanel m_instance;
    /// <summary>
    /// Falls back to asking the main UI manager when Awake has not run yet, for example while the
    /// panel object is still inactive.
    /// </summary>
    public static UI_GuildCreateOrJoinPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildCreateOrJoinPanel>();
            }
            return m_instance;
        }
    }
    
    /// <summary>
    /// Label of the search button; it reads either as search or as cancel search, depending on
    /// isSearching.
    /// </summary>
    public Text searchButtonText;

    /// <summary>
    /// Child panels that Show wakes by hand and hides on the first call.
    /// </summary>
    public List<MultiUIPanelBase> subPanels = new List<MultiUIPanelBase>();

    /// <summary>
    /// True while the list shows search results, so the next search press reloads the default list
    /// instead of opening the search popup.
    /// </summary>
    private bool isSearching = false;
    /// <summary>
    /// Guards the one-time subpanel setup in Show.
    /// </summary>
    private bool isInit = false;


    /// <summary>
    /// Largest number of guilds asked for in one list request.
    /// </summary>
    public int listNumLimit = 25;

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Does not call base.Show itself; the panel opens only in OnGetGuildListResponse, after the
    /// server answers.
    /// </summary>
    public override void Show(bool playAnimation)
    {
        if (!isInit)
        {
            for (int i = 0; i < subPanels.Count; i++)
            {
                // The exact type is compared, so a subclass of these panels is not woken here. For
                // the list subpanel, Awake sets its static Instance, which both response handlers
                // need, even while the object is inactive.
                if (subPanels[i].GetType() == typeof(UI_GuildPartialInfoSubPanel))
                {
                    (subPanels[i] as UI_GuildPartialInfoSubPanel).Awake();
                }
                else if (subPanels[i].GetType() == typeof(UI_GuildListSubpanel))
                {
                    (subPanels[i] as UI_GuildListSubpanel).Awake();
                }
                // Every subpanel starts hidden, with no animation, until a response fills it.
                subPanels[i].Hide(false);
            }
            isInit = true;
        }
        GetGuildList();
    }

    private void GetGuildList()
    {
        // The player's current level is sent as the level limit for the listed guilds.
        int levelLimit = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level;
        GetGuildListClientRequest req = new GetGuildListClientRequest(levelLimit, listNumLimit, OnGetGuildListResponse);
        req.doSendRequest();
        // The flag and the button text are reset when the request is sent, not when the answer
        // arrives.
        isSearching = false;
        searchButtonText.text = PanelContentExcelManager.GetContentText("Guild_Search_SearchButton");
    }

    private void OnGetGuildListResponse(GetGuildByTypeResponse response)
    {
        // Any position above AwaitForJoin counts as membership, so the player goes to the guild
        // panel and this panel stays closed.
        if (response.guildMember.guildPosition > GuildPositionType.AwaitForJoin)
        {
            UI_Guild_NewPanel.Instance.Show(true);
            return;
        }
        else
        {
            // A null or empty list makes the list subpanel show its no-guild text.
            UI_GuildListSubpanel.Instance.Show(response.guildList);
            base.Show(true);
        }
    }

    public void OnCreateGuildButtonClick()
    {
        UI_GuildCreatePopup.Instance.Show(OnCreateGuild);
    }

    public void OnSearchGuildButtonClick()
    {
        // While results are shown, the button acts as cancel and restores the default list.
        if (this.isSearching)
        {
            GetGuildList();
        }
        else
        {
            UI_GuildSearchPopUp.Instance.Show(OnSearchGuild);
        }

    }




    public void OnSearchGuild(string guildIdString)
    {
        // The typed text is sent as the name to look up.
        GetGuildByNameClientRequest req = new GetGuildByNameClientRequest(guildIdString, null, OnSearchResponse);
        req.doSendRequest();
    }

    private void OnSearchResponse(GetGuildInfoByNameResponse response)
    {
        // A failed lookup still ends here with an empty list, so the no-guild text appears and
        // search mode is entered anyway.
        List<GuildContainer> guildList = new List<GuildContainer>();
        if (response.resultCode.IsGeneralSuccsess())
        {
            guildList.AddRange(response.guildDataDic.Values.ToList());
        }
        UI_GuildListSubpanel.Instance.Show(guildList);
        this.isSearching = true;
        searchButtonText.text = PanelContentExcelManager.GetContentText("Guild_Search_CancelSearchButton");
    }

    private void OnCreateGuild(string guildName,string picName,GuildJoinType joinType,int minimumLevel)
    {
        CreateGuildClientRequest req = new CreateGuildClientRequest(guildName, picName,joinType, minimumLevel, OnCreateGuildResponse);
        req.doSendRequest();
    }

    private void OnCreateGuildResponse(CreateGuildResponse response)
    {
        // The result code is always shown as an alert for 1.5 seconds, whether it reports success
        // or failure.
        TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
        if (response.resultCode.IsGeneralSuccsess())
        {
            UI_MainUIManager.Instance.switchPanels(PanelName.Guild_New);
        }
    }

    

  
}
