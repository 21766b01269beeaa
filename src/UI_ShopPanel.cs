/*
 * Shows one merchant's shop. The merchant is identified by m_nowMerchantID, which is set from
 * config parameter 0, by a tab click, or by the next/previous buttons that switch panels.
 * RenewData runs a local CheckMerchantGOP. When that check reports a refresh, or no local merchant
 * record exists, it requests fresh data from the server with displayMerchantData as the callback;
 * otherwise it displays at once. Displaying rebuilds the item grid in two passes. One
 * ShopPanel_SItem is created per stock entry, and then each is paired with an entry in
 * m_indexToMerchantItemEntityDict, which item clicks use to open the buy popup. Buy and
 * paid-refresh requests rebuild the grid on success, or alert and refetch on failure. The static
 * instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Data;

/// <summary>
/// 這個是用來顯示商人板塊的物件，同時也會repect前一站的post資料
/// </summary>
public class UI_ShopPanel : MultiUIPanelBase 
{
	#region Field
	public Text ShopTitle;
	public Text RefreshTime;
	public Image ShopModelPicture;
    public ScrollRect ScrollView;

    public GameObject Grid;

    /// <summary>
    /// Content key of the refresh-confirmation text. Its text takes a resource placeholder and a
    /// {0} slot for the remaining refreshes.
    /// </summary>
    public string RefreshShopContentName;

    public GameObject recycleButton;

    public Text refreshButtonText;
    public Text recycleButtonText;

    public TabSwitcher tabController;

    /// <summary>
    /// Maps a grid slot's index to the stock entry it displays. It is rebuilt by setSItemDataDict
    /// and read by getMerchantItem.
    /// </summary>
    private Dictionary<int, MerchantItemDBEntity> m_indexToMerchantItemEntityDict;

    private static UI_ShopPanel m_instance;

    public static UI_ShopPanel Instance
    {
        get 
        {
            if (m_instance == null)
            {
                // When Awake has not yet run or the instance was destroyed, the instance is looked
                // up through the UI manager.
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ShopPanel>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// An empty string means no merchant is selected. GetMerchant then returns null and the header
    /// is left unchanged.
    /// </summary>
    private string m_nowMerchantID = string.Empty;

    /// <summary>
    /// Grid slot components keyed by their index. setScrollViewSItems refills it and
    /// setSItemDataDict reads it.
    /// </summary>
    private Dictionary<int, ShopPanel_SItem> m_indexToSItemDict;
    #endregion

    #region Method

    public override void Initialize()
    {
        // Both dictionaries are created here, before anything can display data. The grid methods
        // assume they exist.
        m_indexToMerchantItemEntityDict = new Dictionary<int, MerchantItemDBEntity>();
        m_indexToSItemDict = new Dictionary<int, ShopPanel_SItem>();

        for ( int cnt = 0; cnt < tabController.ButtonList.Count; cnt++ )
        {
            // Every tab routes to onClickTab, which validates the merchant before switching to it.
            tabController.ButtonList[cnt].OnClickAction = onClickTab;
        }
        tabController.ActiveButton( 0 );
        setText();

        base.Initialize();
    }

    public void setText()
    {
        refreshButtonText.text = PanelContentExcelManager.GetContentText("Shop_Refresh");
        recycleButtonText.text = PanelContentExcelManager.GetContentText("Shop_Recycle");
    }

    public UIWidgetConfig CreateConfig(string shopId)
    {
        UIWidgetConfig config = new UIWidgetConfig(this);

        // Stored at position 0, which is where OnLoadConfig reads it back.
        config.paramList.Add(shopId);

        return config;
    }

    protected override void OnLoadConfig( UIWidgetConfig config )
    {
        base.OnLoadConfig( config );
        m_nowMerchantID = config.GetParamter<string>( 0 );
        // Highlights the tab for the loaded merchant before the data is shown.
        activeTabButton();
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();

        //顯示切換的按鈕
        checkButtonVisibility();

        //判斷是否需要更新商人        
        CheckMerchantGOP checkMerchantGOP = new CheckMerchantGOP( m_nowMerchantID, 
                                                                  DataManager.Instance.GetPlayerData.synchronizedNowTime );
        GameOPResultCode resultCode = checkMerchantGOP.execute( DataManager.Instance.GetPlayerData );
        bool isFetchingSever = false;
        if ( !resultCode.IsGeneralSuccsess() )
        {
            // On failure the alert is shown but isFetchingSever stays false. The locally held data
            // is still displayed below.
            TextAlertSystem.Instance.Show( resultCode, 1.5f );
        }
        else if ( resultCode == GameOPResultCode.SuccessAndMerchantRefreshed )
        {
            isFetchingSever = true;
        }
        else if ( checkMerchantGOP.merchantDB == null )
        {
            isFetchingSever = true;
        }

        if ( isFetchingSever == true )
        {
            fetchingNewMerchantData();
        }
        else
        {
            displayMerchantData();

        }
    }

    public void fetchingNewMerchantData()
    {
        //判斷資料已經改變才打server
        //這個目前done by server，未來可能需要再by client來做
        GetMerchantData_ClientRequest newMerchantRequest = new GetMerchantData_ClientRequest(displayMerchantData);
        // displayMerchantData runs as the response callback, so the grid is built only after the
        // new data has arrived.
        newMerchantRequest.SendRequest(false);//disableLockMask: false

    }
    public void displayMerchantData()
    {
        // The scroll view is stopped before its content is destroyed and rebuilt.
        MultiUIPanelBase.StopScrollView( ScrollView );
        ShowResourePanelByType();
        //show 所有的item

        setShopSellItems();
        setParameterByType();
    }

    private void switchToShop( string merchantID )
    {
        // getAnotherShopID returns an empty string when no open merchant is found. In that case
        // the current panel stays as it is.
        if ( merchantID == string.Empty )
        {
            return;
        }

        // Each shop ID maps to its own panel name, so moving between shops switches panels instead
        // of reloading this one.
        PanelName panelName = UI_Utility.ShopIdToPanelName(merchantID);
        UI_MainUIManager.Instance.switchPanels(panelName);
    }

    public void ShowResourePanelByType()
    {
        MerchantDBEntity merchantDBEntity = this.GetMerchant();
        if ( merchantDBEntity != null )
        {
            List<int> shopShowCurrency = merchantDBEntity.excelEntity.displayCurrentcy;
            if ( shopShowCurrency == null )
            {
                // A missing currency list becomes an empty list, so the resource panel always
                // receives a list.
                shopShowCurrency = new List<int>();
            }//if ( shopShowCurrency == null )

            UI_PartialResourcePanel.Instance.Show( shopShowCurrency, true);
        }

    }
 
    private void setParameterByType()
    {
        Sprite _shopModelPicture = null;
        string _shopTitle = string.Empty;
        Sprite _shopTitleImage = null;
        if ( m_nowMerchantID != string.Empty )
        {
            MerchantExcelEntity merchantExcelEntity = MerchantExcelManager.Instance.GetDataByID( m_nowMerchantID );
            if ( merchantExcelEntity != null )
            {
                _shopModelPicture = ImageLoader.LoadOtherPic( merchantExcelEntity.ShopModelPictureName );

                _shopTitle = merchantExcelEntity.getName;
                string _refreshTime = UI_Utility.GetShopNextRefreshTime( merchantExcelEntity );

                _shopTitleImage = ImageLoader.LoadOtherPic( merchantExcelEntity.TitleImage );

                setParameter( _shopModelPicture, _shopTitle, _shopTitleImage, _refreshTime);
            }
        }
        // The recycle button is visible only for the merchant whose ID equals RECYCLE_MERCHANT_ID.
        if (m_nowMerchantID!=Dorvimex.Game.Utilities.GameDefinitions.Instance.RECYCLE_MERCHANT_ID)
        {
            recycleButton.SetActive(false);
        }
        else
            recycleButton.SetActive(true);

    }

    private void setParameter(Sprite _shopModelPicture, string _shopTitle, Sprite _shopTitleImage, 
        string _refreshTime)
    {
        if (ShopModelPicture != null && _shopModelPicture != null)
        {
            ShopModelPicture.sprite =_shopModelPicture;
        }

        if (ShopTitle != null)
        {
            ShopTitle.text = _shopTitle;
        }


        if (RefreshTime != null)
        {
            RefreshTime.text = _refreshTime;
        }
    }

    /// <summary>
    /// The order is required: the first call rebuilds m_indexToSItemDict, and the second call reads
    /// it to attach the stock entries.
    /// </summary>
    private void setShopSellItems()
    {
        //以下是為了借用rectTransform插件做出的更動
        setScrollViewSItems();

        //以下是為了借用rectTransform插件做出的更動
        setSItemDataDict();
    }

    public MerchantDBEntity GetMerchant()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        Dictionary<string, MerchantDBEntity> merchantDictionary = playerData.merchantDictionary;
        // Returns null for an empty ID or a merchant that has no player record yet.
        if ( m_nowMerchantID != string.Empty && merchantDictionary.ContainsKey( m_nowMerchantID ) )
        {
            return merchantDictionary[m_nowMerchantID];
        }
        return null;
    }

    private void setScrollViewSItems()
    {
        MerchantDBEntity merchantDB = GetMerchant();
        if ( merchantDB == null || Grid == null )
        {
            return;
        }

        // All old slots are destroyed and the index dictionary is cleared, so slots never
        // accumulate across renews.
        MultiUIPanelBase.DestroyAllChildGameObject( Grid );

        if ( m_indexToSItemDict.Count > 0 )
        {
            m_indexToSItemDict.Clear();
        }

        Dictionary<int, MerchantItemDBEntity> itemTable = merchantDB.itemTable;
        int sellItemsCount = itemTable.Count;
        for ( int cnt = 0; cnt < sellItemsCount; cnt++ )
        {
            // Creates one slot per stock entry. The loop counter becomes the slot index, so
            // indices run from 0 to count-1.
            GameObject sItemGameObj = UI_PrefabLoader.Load( PrefabName.ShopPanel_SItem, Grid, this.GetType() );
            ShopPanel_SItem sItem = sItemGameObj.GetComponent<ShopPanel_SItem>();
            if ( sItem != null )
            {
                sItem.InitializeSItem( cnt, this.ShopItem_OnClick );

                // A slot with a duplicate index is not added, which keeps the first slot
                // registered under that index.
                if ( !m_indexToSItemDict.ContainsKey( sItem.m_Index ) )
                {
                    m_indexToSItemDict.Add( sItem.m_Index, sItem );
                }

            }
        }
        // Resets the content position, so a rebuilt list starts scrolled to its origin.
        ScrollView.content.anchoredPosition3D = Vector3.zero;
    }

    private void setSItemDataDict()
    {
        MerchantDBEntity merchantDB = GetMerchant();
        // Nothing can be paired when no slots were built or the merchant record is missing.
        if ( m_indexToSItemDict.Count <= 0 || merchantDB == null )
        {
            return;
        }
        List<ShopPanel_SItem> sItemList = m_indexToSItemDict.Values.ToList();
        int sItemListIndex = 0;
        Dictionary<int, MerchantItemDBEntity> itemTable = merchantDB.itemTable;
        if (m_indexToMerchantItemEntityDict.Count > 0)
        {
            m_indexToMerchantItemEntityDict.Clear();
        }
        // Stock entries are paired with slots by enumeration position: the third entry goes to the
        // third slot in the list. The key is the slot's index, not merchantItem.pos.
        foreach(KeyValuePair<int, MerchantItemDBEntity> kvp in itemTable)
        {
            // Entries beyond the number of slots are skipped, but the counter still advances.
            if (sItemListIndex < sItemList.Count)
            {
                ShopPanel_SItem sItem = sItemList[sItemListIndex];
                MerchantItemDBEntity merchantItem = kvp.Value;
                ItemDBEntity itemDB = merchantItem.soldItem;
                sItem.SetParameter(merchantItem);
                if (!m_indexToMerchantItemEntityDict.ContainsKey(sItem.m_Index))
                {
                    m_indexToMerchantItemEntityDict.Add(sItem.m_Index, merchantItem);
                }
            }//if ( sItemListIndex < sItemList.Count )
            sItemListIndex++;
        }
    }

    private List<MerchantDBEntity> getShopList()
    {
        List<MerchantDBEntity> merchantList = new List<MerchantDBEntity>();
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        Dictionary<string, MerchantDBEntity> merchantDictionary = playerData.merchantDictionary;
        // Returns an empty list when the player has no merchants.
        if (merchantDictionary.Count > 0)
        {
            merchantList = merchantDictionary.Values.ToList();
        }

        return merchantList;
    }
    private string getAnotherShopID(bool isNext)
    {
        // Candidates come from the merchant table in its listed order, not from the player's own
        // merchant records.
        List<string> merchantIdList = MerchantExcelManager.Instance.GetList.Select(a => a.id).ToList();

        int indexOfNowMerchantId = merchantIdList.IndexOf( m_nowMerchantID );

        bool isResultFind = false;

        int adder = isNext ? 1 : -1;
        int triedCount = 0;

        // At most Count attempts are made. The last attempt lands back on the current index, so
        // when only the current merchant is open its own ID is returned.
        while ( !isResultFind && triedCount++ < merchantIdList.Count )
        {
            // Adding Count keeps the left operand non-negative. With 4 IDs, next from index 3
            // gives (3+4+1)%4 = 0, and previous from index 0 gives (0+4-1)%4 = 3. An ID not in the
            // list has index -1, so next starts at 0.
            int anotherIndex = ( indexOfNowMerchantId + merchantIdList.Count + adder ) % merchantIdList.Count;
            string anotherMerchantId = merchantIdList[anotherIndex];

            CheckMerchantGOP checkMerchantGOP = new CheckMerchantGOP( anotherMerchantId, 
                                                                       DataManager.Instance.GetPlayerData.synchronizedNowTime );
            checkMerchantGOP.execute( DataManager.Instance.GetPlayerData );
            // Only a successful check counts as an open shop. Otherwise the search continues from
            // the index just tried.
            if ( checkMerchantGOP.result.IsGeneralSuccsess() )//檢查商人是否開啟商店
            {
                isResultFind = true;
                return anotherMerchantId;
            }
            else
            {
                indexOfNowMerchantId = anotherIndex;
            }
        }//while(!isResultFind)


        return string.Empty;
    }

    public void checkButtonVisibility()
    {
        for ( int cnt = 0; cnt < tabController.ButtonList.Count; cnt++ )
        {
            
            // Each tab's Parameter is checked as a merchant ID. The tab is shown only when that
            // merchant's check succeeds.
            CheckMerchantGOP checkMerchantGOP = new CheckMerchantGOP( tabController.ButtonList[cnt].Parameter,
                                                                      DataManager.Instance.GetPlayerData.synchronizedNowTime );
            GameOPResultCode resultCode = checkMerchantGOP.execute( DataManager.Instance.GetPlayerData );
            if ( !resultCode.IsGeneralSuccsess() )
            {
                tabController.ButtonList[cnt].gameObject.SetActive( false );
            }
            else
            {
                // Here merchant is open
                tabController.ButtonList[cnt].gameObject.SetActive( true );
            }
        }
    }

    public void NextShop_OnClick()
    {
        string nextMerchantId = getAnotherShopID(true);
        switchToShop(nextMerchantId);
    }
    public void PreviousShop_OnClick()
    {
        string prevMerchantId = getAnotherShopID(false);
        switchToShop(prevMerchantId);
    }

    public void RefreshShop_OnClick()
    {
        MerchantDBEntity merchant = GetMerchant();
        string merchantID = merchant.merchantId;

        int maxRefreshCount = 0;
        // The refresh quota for each merchant comes from the player's VIP level. A merchant
        // missing from that table keeps the limit at 0, so it cannot be refreshed.
        Dictionary<string, int> merchantRefreshCount = DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData.merchantRefreshCount;
        if ( merchantRefreshCount.ContainsKey( merchantID ) )
        {
            maxRefreshCount = merchantRefreshCount[merchantID];
        }

        // Example: a limit of 5 with 5 refreshes already used is blocked here with the quota
        // alert.
        if ( merchant.refreshCount >= maxRefreshCount )
        {
            GameOPResultCode resultCode = GameOPResultCode.MerchantQuotaReachMaximumTimes;
            TextAlertSystem.Instance.Show( resultCode, 1.5f );
            return;
        }
        ItemDBEntity costItem = DataManager.Instance.GetPlayerData.merchantDictionary[merchantID].getRefreshCostItem;

        // A missing cost item is reported with the same quota alert.
        if ( costItem == null )
        {
            GameOPResultCode resultCode = GameOPResultCode.MerchantQuotaReachMaximumTimes;
            TextAlertSystem.Instance.Show( resultCode, 1.5f );
            return;
        }

        string costStr = costItem.quantity.ToString();
        ItemDBEntity itemDB = merchant.getRefreshCostItem;
        string itemName = string.Empty;
        if ( itemDB != null )
        {
            itemName = itemDB.excelData.getName;
            string costDetail = costStr + itemName;
            string content = PanelContentExcelManager.GetContentText(RefreshShopContentName);
            // The placeholder is first filled with the cost text, such as "20" plus the item name.
            // Then {0} receives the remaining refreshes, e.g. 5 - 2 = 3.
            content = UI_Utility.ReplaceStringWithResourceContent(content, costDetail);
            content = string.Format( content, maxRefreshCount - merchant.refreshCount );
            UI_YesOrNoPopUp.Instance.Show( UI_YesOrNoPopUp.ShowType.YesOrNo, refreshConfirmAction, refreshCancelAction,
                                           content, string.Empty );
        }
    }

    public void Recycle_onClick()
    {
        string Content = PanelContentExcelManager.GetContentText("Shop_RecycleConfirm");
        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,recycle_Confirm,recycle_Cancel, Content, string.Empty);
    }

    public void recycle_Confirm()
    {
        List<Action> callBackAction = new List<Action>();
        callBackAction.Add(recycle_response);
        // Sends the transform-all request with a callback list. The popup is then hidden and the
        // resource panel renewed right after sending, without waiting for the callback.
        TransformAllSoulGemClientRequest _TransformAll = new TransformAllSoulGemClientRequest(callBackAction);
        _TransformAll.doGopSendRequest();
        UI_YesOrNoPopUp.Instance.Hide(true);
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
    }

    public void recycle_Cancel()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);

    }

    public void recycle_response()
    {
    }



    public void ShopItem_OnClick(int index, GameObject sItemObj)
    {
        //獲取index並把item放到panel裡，傳給popup
        ShopPanel_SItem sItem = sItemObj.GetComponent<ShopPanel_SItem>();
        if ( sItem != null )
        {
            // Slots that report clicks disabled are ignored.
            if ( sItem.IsClickEnable )
            {
                // An index with no paired stock entry returns null, and then no popup opens.
                MerchantItemDBEntity merchantItem = getMerchantItem( index );
                if ( merchantItem != null )
                {
                    UI_ShopBuyItemPopPanel.Instance.Show( merchantItem, buyItemAction );
                }
            }
        }
    }

	#endregion

    private MerchantItemDBEntity getMerchantItem(int index)
    {
        // Returns null for an unknown index instead of throwing.
        if ( m_indexToMerchantItemEntityDict.ContainsKey( index ) )
        {
            return m_indexToMerchantItemEntityDict[index];
        }
        return null;
    }
    private void refreshCancelAction()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    private void refreshConfirmAction()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);

        PlayerData playerData = DataManager.Instance.GetPlayerData;
        MerchantDBEntity merchantDB = GetMerchant();

        // The paid refresh is requested for the merchant that is currently shown, and
        // refreshMerchantCallback handles the response.
        PayForRefreshMerchant_ClientRequest refreshMerchantReq = new PayForRefreshMerchant_ClientRequest( merchantDB.merchantId,
                                                                                                           refreshMerchantCallback );
        refreshMerchantReq.DoGop_AndSendRequest();
    }

    private void refreshMerchantCallback(PayForRefreshMerchantResponse response)
    {
        if ( response.result.IsGeneralSuccsess() )
        {
            // Success rebuilds only the item grid. The header and refresh text are not reloaded
            // here.
            setShopSellItems();
        }
        else
        {
            TextAlertSystem.Instance.Show( response.result, 1.5f );
            // On failure, fresh merchant data is requested, and its callback redisplays the whole
            // shop.
            fetchingNewMerchantData();
        }
        // The resources panel is renewed on both outcomes, because a successful refresh spends a
        // cost item.
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
    }


    private void buyItemAction( MerchantItemDBEntity merchantItem )
    {
        MerchantDBEntity merchant = this.GetMerchant();
        if ( merchant == null)
        {
            return;
        }
        string merchantID = merchant.merchantId;
        // The purchase is identified by merchant ID plus the item's pos within that merchant's
        // stock, not by the grid slot index.
        int merchantItemPos = merchantItem.pos;

        BuyMerchantItem_ClientRequest buyMerchantItemReq = new BuyMerchantItem_ClientRequest( merchantID, merchantItemPos, buyMerchantItemCallback );
        buyMerchantItemReq.DoGop_AndSendRequest();
    }



    private void buyMerchantItemCallback(BuyMerchantItemResponse response)
    {
        if ( response.result.IsGeneralSuccsess() )
        {
            setShopSellItems();
        }
        else
        {

            TextAlertSystem.Instance.Show( response.result, 1.5f );
            // Like the refresh path, a failed purchase alerts and resynchronizes from the server,
            // while a success only rebuilds the grid.
            fetchingNewMerchantData();
        }
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
    }//buyMerchantItemCallback(BuyMerchantItemResponse response)


    public void itemNotEnoughAction( int itemID )
    {
        // Gold and diamond each offer their own top-up popup. Any other item ID does nothing.
        if ( itemID == GameDefinitions.Instance.ITEM_GOLD_ID )
        {
            // A content key is passed as the popup text.
            UI_YesOrNoPopUp.Instance.Show( UI_YesOrNoPopUp.ShowType.YesOrNo, showMidasAfterResponseConfirm, showMidasAfterResponseCancel, "Gacha_GoMidas", "" );
        }
        else if ( itemID == GameDefinitions.Instance.ITEM_DIAMOND_ID )
        {
            UI_YesOrNoPopUp.Instance.Show( UI_YesOrNoPopUp.ShowType.YesOrNo, showPaymentAfterResponseConfirm, showPaymentAfterResponseCancel, "Gacha_GoPayment", "" );
        }
    }

    public void showMidasAfterResponseConfirm()
    {
        UI_YesOrNoPopUp.Instance.Hide( true );
        // The yes/no popup is hidden before the gold popup opens, so the two are not shown
        // together.
        UI_MidasHandPopUp.Instance.Show( true );
    }

    public void showMidasAfterResponseCancel()
    {
        UI_YesOrNoPopUp.Instance.Hide( true );
    }

    public void showPaymentAfterResponseConfirm()
    {
        UI_YesOrNoPopUp.Instance.Hide( true );
        UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.OnSale);
    }

    public void showPaymentAfterResponseCancel()
    {
        UI_YesOrNoPopUp.Instance.Hide( true );
    }

    public void onClickTab(string name)
    {
        
        CheckMerchantGOP checkMerchant = new CheckMerchantGOP( name, DataManager.Instance.GetPlayerData.synchronizedNowTime );
        GameOPResultCode resultCode = checkMerchant.execute( DataManager.Instance.GetPlayerData );
        // A closed merchant shows the alert and keeps the current selection.
        if ( !resultCode.IsGeneralSuccsess() )
        {
            TextAlertSystem.Instance.Show( resultCode, 1.5f );
            return;
        }

        // A tab switch changes merchant within this panel and renews it, unlike next and previous,
        // which switch panels.
        m_nowMerchantID = name;
        RenewData();
    }
    public void activeTabButton()
    {
        for ( int cnt = 0; cnt < tabController.ButtonList.Count; cnt++ )
        {
            // Every tab whose Parameter matches is activated in turn. When none matches, the tab
            // highlight is left unchanged.
            if ( tabController.ButtonList[cnt].Parameter == m_nowMerchantID )
            {
                tabController.ActiveButton( cnt );
            }
        }
    }

    #region MonoBehaviour
    void Awake()
    {
        // Registers the scene object as the shared instance. OnDestroy clears it, so the Instance
        // getter looks the panel up again.
        m_instance = this;
    }

    // Use this for initialization
    void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

    void OnDestroy()
    {
        m_instance = null;
    }
    #endregion
}//public class UI_ShopPanel : MultiUIPanelBase 
