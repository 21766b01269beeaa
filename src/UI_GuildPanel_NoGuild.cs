/*
 * Drives the guild screen for a player without a guild. The screen switches among three sub-pages:
 * a join list, a creation form and a search by numeric ID. OnShow refills the localized labels,
 * resets the name and ID inputs and the picture name, clears the cached join list, and then opens
 * the join page. That means each showing starts a fresh server fetch. Entries in the join list and
 * a search hit are both built as GuildListItem objects wired to onClick_JoinGuild, and a
 * successful join moves to the full guild page.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using System;
using Dorvimex.Game.Entity;

public class UI_GuildPanel_NoGuild : MultiUIPanelBase
{

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance returns null before the panel wakes and
    /// after it is destroyed.
    /// </summary>
    private static UI_GuildPanel_NoGuild m_instance;

    public static UI_GuildPanel_NoGuild Instance
    {
        get
        {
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

    /// <summary>
    /// 第一層　三個分頁
    /// </summary>
    public GameObject joinPanel;
    public GameObject createPanel;
    public GameObject searchPanel;

    /// <summary>
    /// Tab button captions, filled from localized text in OnShow.
    /// </summary>
    public Text joinButtonText;
    public Text createButtonText;
    public Text searchButtonText;

    protected override void OnShow()
    {
        base.OnShow();
        joinButtonText.text = PanelContentExcelManager.GetContentText("Guild_ButtonJoin");
        createButtonText.text = PanelContentExcelManager.GetContentText("Guild_ButtonCreate");
        searchButtonText.text = PanelContentExcelManager.GetContentText("Guild_ButtonSearch");

        //P_Join
        P_Join_NoGuild.text = PanelContentExcelManager.GetContentText("Guild_Join_NoGuild");

        //P_Create
        P_Create_TxtName.text = PanelContentExcelManager.GetContentText("Guild_Create_Name");
        P_Create_TxtPic.text = PanelContentExcelManager.GetContentText("Guild_Create_Pic");
        P_Create_TxtCost.text = PanelContentExcelManager.GetContentText("Guild_Create_Cost");
        P_Create_TxtEditPic.text = PanelContentExcelManager.GetContentText("Guild_Create_EditPic");
        P_Create_TxtCreateConfirm.text = PanelContentExcelManager.GetContentText("Guild_Create_CreateConfirm");
        // The cost icon is driven by an ItemDBEntity for the diamond ID. The price itself goes
        // into a separate text taken from PRICE_OF_CREATE_GUILD.
        P_Create_CostItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, 0, 0));
        P_Create_CostItemValue.text = GameDefinitions.Instance.PRICE_OF_CREATE_GUILD.ToString();
        P_Create_InputName.text = string.Empty;
        // renewCreatePanel loads the create page's sprite from this name, so each showing starts
        // from the default guild picture.
        currentPicName = GameDefinitions.Instance.DEAFULT_GUILD_PIC_BACK_NAME;

        //P_Search
        P_Search_IdTitle.text = PanelContentExcelManager.GetContentText("Guild_Serach_IDTitle");
        P_Search_BtnSearch.text = PanelContentExcelManager.GetContentText("Guild_Search_SearchButton");
        P_Search_MessageText.text = PanelContentExcelManager.GetContentText("Guild_Serach_EnterGuildID");
        P_Search_InputID.text = string.Empty;

        // Clearing the cache forces renewJoinPanel to request a new list from the server instead
        // of reusing the previous showing's list.
        guildListForJoin = null;




        // Join is the default page, so every showing lands there and triggers that fetch.
        onClick_BtnJoin();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void RenewData()
    {

    }
    /// <summary>
    /// 加入工會頁
    /// </summary>
    public void onClick_BtnJoin()
    {
        joinPanel.SetActive(true);
        createPanel.SetActive(false);
        searchPanel.SetActive(false);

        // renewJoinPanel hides both join views first, so old content stays hidden until the list
        // is redrawn.
        renewJoinPanel();
    }

    /// <summary>
    /// 創立工會頁
    /// </summary>
    public void onClick_BtnCreate()
    {
        joinPanel.SetActive(false);
        createPanel.SetActive(true);
        searchPanel.SetActive(false);

        renewCreatePanel();

    }

    /// <summary>
    /// 搜尋工會頁
    /// </summary>
    public void onClick_BtnSearch()
    {
        joinPanel.SetActive(false);
        createPanel.SetActive(false);
        searchPanel.SetActive(true);

        renewSearchPanel();
    }

    /// <summary>
    /// Shared join handler for the join list entries and the search result. It sends a join request
    /// keyed by the clicked guild's guildKey.
    /// </summary>
    private void onClick_JoinGuild(GuildListItem obj)
    {

        GuildDBEntity tempGuild = obj.guild.guildData;

        List<Action> errorCallback = new List<Action>();


        var request = new RequestJoinClientRequest(tempGuild.guildKey, errorCallback, this.onJoinGuildResponse);
        request.doSendRequest();
    }

    /// <summary>
    /// Every result code is shown as a 1.5-second alert before branching. Only plain Success merges
    /// the returned container into the player's data and switches to the guild page.
    /// SuccessButAwaitForJoinGuild leaves this panel as it is.
    /// </summary>
    private void onJoinGuildResponse(RequestForJoinGuildResponse response)
    {
        TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
        if (response.resultCode == GameOPResultCode.Success)
        {
            DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildContainer);
            gotoGuildPage();
        }
        else if (response.resultCode == GameOPResultCode.SuccessButAwaitForJoinGuild)
        {

        }


    }



    private void gotoGuildPage()
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.Guild_New);
    }




    /// <summary>
    /// Cached server result for the join page. Null means not fetched yet, so renewJoinPanel sends
    /// a request; a fetched but empty list instead shows the no-guild message.
    /// </summary>
    List<GuildContainer> guildListForJoin = null;

    /// <summary>
    /// 加入第二層頁面
    /// </summary>
    public Text P_Join_NoGuild;

    void renewJoinPanel()
    {


        P_Join_NoGuild.gameObject.SetActive(false);
        P_Join_GuildList.SetActive(false);
        // The request passes the player's current level and 25. The response comes back through
        // handldJoinPanelResponse, which fills the cache and draws the list.
        if (guildListForJoin == null)
        {
            int level = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level;
            GetGuildListClientRequest request = new GetGuildListClientRequest(level, 25, this.handldJoinPanelResponse);
            request.doSendRequest();
        }
        else
        {
            showJoinPanel();
        }
        
    }

    /// <summary>
    /// Stores the list even if it is null or empty; showJoinPanel treats both cases as no guilds.
    /// </summary>
    private void handldJoinPanelResponse(GetGuildByTypeResponse response)
    {
        guildListForJoin = response.guildList;
        this.showJoinPanel();
    }

    private void showJoinPanel()
    {
        if (guildListForJoin == null || guildListForJoin.Count == 0)
        {
            P_Join_NoGuild.gameObject.SetActive(true);
        }
        else
        {
            P_Join_GuildList.SetActive(true);
            // Old entries are destroyed before new ones load, so repeated visits don't stack
            // duplicate rows in the grid.
            DestroyAllChildGameObject(P_Join_Grid.gameObject);
            foreach (var guild in guildListForJoin)
            {
                // Each entry is a GuildListItem prefab parented under the grid, and clicking it
                // calls onClick_JoinGuild with that item.
                var item = UI_PrefabLoader.Load(PrefabName.GuildListItem, P_Join_Grid.gameObject, GetType());
                GuildListItem guildItem = item.GetComponent<GuildListItem>();
                guildItem.init(guild, this.onClick_JoinGuild);
            }
        }
    }


    public GameObject P_Join_GuildList;
    public GridLayoutGroup P_Join_Grid;
    /// <summary>
    /// 建立第二層頁面
    /// </summary>
    public Text P_Create_TxtName;
    public Text P_Create_TxtPic;
    public Text P_Create_TxtCost;
    public Text P_Create_TxtEditPic;
    public Text P_Create_TxtCreateConfirm;

    public ItemObject P_Create_CostItem;
    public Text P_Create_CostItemValue;
    public InputField P_Create_InputName;
    public Image P_Create_GuildPic;


    /// <summary>
    /// Picture name for the create page; OnShow resets it to the default each time.
    /// </summary>
    private string currentPicName = string.Empty;

    void renewCreatePanel()
    {
        this.P_Create_GuildPic.sprite = ImageLoader.LoadItemPic(this.currentPicName);
    }

    public void onClick_Create_BtnEditPic()
    {

    }

    /// <summary>
    /// Builds the confirmation text as the price, a space and the diamond's name; for example, a
    /// price of 500 gives "500 " followed by that name. It then shows a yes/no popup with
    /// createConfirm and createCancel as its two actions.
    /// </summary>
    public void onClick_Create_BtnCreate()
    {
        ItemDBEntity itemData = new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, 0, 0);
        string message = GameDefinitions.Instance.PRICE_OF_CREATE_GUILD.ToString() + " " + itemData.excelData.getName;

        //跳出二次確認
        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo, createConfirm, createCancel, "Guild_Create_CreateConfirmText", message);

    }
    private void createConfirm()
    {
       
    }

    /// <summary>
    /// On any general success this closes the confirmation popup and opens the guild page. Other
    /// codes only show the alert and leave the popup open.
    /// </summary>
    private void createConfirmCallback(CreateGuildResponse response)
    {
        TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
        if (response.resultCode.IsGeneralSuccsess())
        {
            UI_YesOrNoPopUp.Instance.Hide(true);
            gotoGuildPage();
        }

    }
    /// <summary>
    /// Hiding the popup returns the player to the create form without sending anything.
    /// </summary>
    private void createCancel()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);

    }


    /// <summary>
    /// 搜尋第二層頁面
    /// </summary>
    public Text P_Search_IdTitle;
    public Text P_Search_BtnSearch;
    public Text P_Search_MessageText;
    public InputField P_Search_InputID;
    public GuildListItem P_Search_GuildObj;

    /// <summary>
    /// Resets the search page to its prompt and hides any previous result. The typed ID is kept;
    /// only OnShow clears it.
    /// </summary>
    public void renewSearchPanel()
    {
        P_Search_MessageText.text = PanelContentExcelManager.GetContentText("Guild_Serach_EnterGuildID");
        P_Search_MessageText.gameObject.SetActive(true);
        P_Search_GuildObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Convert.ToInt32 throws on text that is not a valid 32-bit integer, such as "", "12a" or
    /// "99999999999". The catch turns that into an InvalidInput alert and sends no request.
    /// </summary>
    public void onClick_Search_BtnSearchById()
    {
        string targetGuildId = P_Search_InputID.text;
        int targetId = 0;
        try
        {
            targetId = Convert.ToInt32(targetGuildId);
        }
        catch (Exception)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.InvalidInput, 1.5f);
            return;
        }
        var request = new GetGuildByIDClientRequest(targetId, null, this.Search_BtnSearchById_Callback);
        request.doSendRequest();
    }

    


    /// <summary>
    /// A success code with no guild data is rewritten to GuildNotFound, so it falls into the same
    /// not-found branch below as a failed lookup. A hit fills P_Search_GuildObj and wires it to the
    /// shared join handler.
    /// </summary>
    public void Search_BtnSearchById_Callback(GetGuildInfoByIdResponse response)
    {
        var opResult = response.resultCode;
        if (opResult.IsGeneralSuccsess())
        {
            var container = response.guildData;
            if (container != null)
            {
                P_Search_GuildObj.init(container, this.onClick_JoinGuild);
                P_Search_MessageText.gameObject.SetActive(false);
                P_Search_GuildObj.gameObject.SetActive(true);
            }
            else
            {
                opResult = GameOPResultCode.GuildNotFound;
            }
        }
        if (!opResult.IsGeneralSuccsess())
        {                
            P_Search_MessageText.text = PanelContentExcelManager.GetContentText("Guild_Search_NoGuild");
            P_Search_MessageText.gameObject.SetActive(true);
            P_Search_GuildObj.gameObject.SetActive(false);
        }
    }
}
