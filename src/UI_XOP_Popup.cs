/*
 * A popup that lists operations of one category (gift or others) as buttons and shows the selected
 * one's detail sub-panel beside them. setXOPType picks the title and the set of allowed operation
 * types. setXOPButtonsArea rebuilds the buttons and then clicks the first table entry. Clicking a
 * button highlights it, reports it to DataManager and loads a sub-panel whose prefab depends on
 * the operation type. The category and selected key are saved to and restored from a widget
 * config, and closing the popup asks the reminder system to recheck both categories.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;

public class UI_XOP_Popup : MultiUIPopUpPanel,IBlackGroundOnClick {
    static UI_XOP_Popup m_instance;
    public static UI_XOP_Popup Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_XOP_Popup>();
            }
            return m_instance;
        }
    }

    void OnDestroy() {
        m_instance = null;
    }

    
    public Text txtWholeTitle;
    public GridLayoutGroup gridXOPButtons;
    public Text txtXOPTitle;
    public ScrollRect detailSideRect;
    UI_XOperation_SItem currentXOPSitem;
    
    public UI_XOperationSubPanelBase subPanelScript;
    /// <summary>
    /// Buttons keyed by operation key; milk gift buttons use generated keys from 70001 upward.
    /// Dictionary.Add throws on a duplicate key, so generated and real keys must not overlap.
    /// </summary>
    Dictionary<int, UI_XOperation_SItem> sitemTable = new Dictionary<int, UI_XOperation_SItem>();

    HashSet<XOpeartionType> allowXOpType = new HashSet<XOpeartionType>();

    XOperationBase currentXOperation;
    XOP_PopupType xopType = XOP_PopupType.Gift;

    /// <summary>
    /// paramList[0] holds the selected key and paramList[1] the category, which is the order
    /// OnLoadConfig reads them in.
    /// </summary>
    public UIWidgetConfig CreateConfig(XOP_PopupType xopType, int targetXOP) {
        UIWidgetConfig config = base.CreateConfig();
        config.paramList.Add(targetXOP);
        config.paramList.Add(xopType);
        return config;
    }


    /// <summary>
    /// currentXOperation is only set once an item is clicked; without one, a key no item uses is saved.
    /// </summary>
    public override UIWidgetConfig SaveConfig() {
        return CreateConfig(this.xopType, currentXOperation != null ? currentXOperation.ID : int.MinValue);
    }

    /// <summary>
    /// The category defaults to Gift when the list is short. Rebuilding the buttons already selects
    /// the first one, and the saved key then re-selects its own button if one exists. int.MinValue
    /// from SaveConfig matches no button, so the first stays selected.
    /// </summary>
    protected override void OnLoadConfig(UIWidgetConfig config) {
        this.xopType = XOP_PopupType.Gift;
        if (config.paramList.Count > 1) {
            this.xopType = (XOP_PopupType)((int)config.paramList[1]);
        }

        setXOPType(this.xopType);

        setXOPButtonsArea();

        
        if (config.paramList.Count > 0) {
            int currentID = (int)config.paramList[0];
            if (sitemTable.ContainsKey(currentID)) {
                sitemTable[currentID].OnClickSItem();
            }
        } 
        

        base.OnLoadConfig(config);
    }

    public void Show(XOP_PopupType xopType) {
        setXOPType(xopType);
        setXOPButtonsArea();

        base.Show(true);
    }

    void setXOPType(XOP_PopupType xopType) {
        this.xopType = xopType;
        if (txtWholeTitle != null) {
            txtWholeTitle.text = PanelContentExcelManager.GetContentText("XOP_Title_" + xopType.ToString());
        }
        // Each call replaces the set. A category other than these two keeps the previous set.
        if (xopType == XOP_PopupType.Gift) {
            allowXOpType = new HashSet<XOpeartionType>(){
                 XOpeartionType.AccumPayment,
                 XOpeartionType.BuyableGift,
                 XOpeartionType.BuyableLevel,
                 XOpeartionType.BuyableMonth,
                 XOpeartionType.MilkGift
             };
        }else if (xopType == XOP_PopupType.Others) {
            allowXOpType = new HashSet<XOpeartionType>() {
                 XOpeartionType.MessageOnly,
                 XOpeartionType.IncreaseRatio,
                 XOpeartionType.ItemExchange,
                 XOpeartionType.PurchaseBonus,
                 XOpeartionType.ExtraMission,
                 XOpeartionType.ExtraDailyBonus,
                 XOpeartionType.CampaignItemDrops,

             };
        }
    }

    /// <summary>
    /// Keeps the last category (Gift by default) and refreshes only the title and allowed set,
    /// without rebuilding the buttons.
    /// </summary>
    public override void Show(bool playAnimation = true) {
        setXOPType(xopType);
        base.Show(playAnimation);
    }


    //called when widget is closed
    protected override void OnHide() {
        base.OnHide();
        NewContentReminder.Instance.checkXOPGift();
        NewContentReminder.Instance.checkXOPOther();
    }

    public void setXOPButtonsArea() {
        // Old buttons are destroyed and the table cleared first, so keys from an earlier build
        // cannot clash.
        DestroyAllChildGameObject(gridXOPButtons.gameObject);
        sitemTable.Clear();

        if (xopType == XOP_PopupType.Gift) {
            // Milk gift packages get a synthetic XOperationBase, and the key is also written onto
            // the package as xopTempKey. The counter advances only for packages that get a button,
            // so three shown packages get 70001, 70002 and 70003.
            int xopKey = 70001;
            foreach (KeyValuePair<Dorvimex.Game.Entity.MilkGiftPackageRecord, List<Dorvimex.Game.Entity.MilkGiftItemRecord>> pair in DataManager.Instance.GetPlayerData.milkGiftItemRecord) {
                //set temp key
                pair.Key.xopTempKey = xopKey;

                Dorvimex.Game.Entity.MilkGiftItemRecord itemToShow = null;
                // If several items are main, the last one wins. A package with none gets no
                // button.
                foreach (Dorvimex.Game.Entity.MilkGiftItemRecord itemToCheck in pair.Value) {
                    if (itemToCheck.isMain) {
                        itemToShow = itemToCheck;
                    }
                }

                if (itemToShow == null) {
                    continue;
                }

                DorvimexTuple<Sprite, Sprite, Sprite, string> itemSprite = XDataHelper.getMilkItemSprite(itemToShow);

                XOperationBase xop = new XOperationBase();
                xop.opeationType = XOpeartionType.MilkGift;
                xop.pic = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
                // leftPic takes the package's payment id, and the name is the fourth value
                // returned by getMilkItemSprite.
                xop.leftPic = pair.Key.paymentid;
                xop.strName = itemSprite.item4;
                xop.strDesc = GameDefinitions.Instance.DATABASE_EMPTY_STRING;

                xop.strConstraintList = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
                xop.strDisplayConstraintList = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
                xop.strWorkingTimeJudger = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
                xop.strDisplayTimeJudger = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
                xop.key = xopKey;
                xop.isDisplayTime = true;
                xop.isEnable = true;
                xop.resetAll();

                GameObject sitem = UI_PrefabLoader.Load(typeof(UI_XOperation_SItem_ForMilkGift).ToString(), gridXOPButtons.gameObject, this.GetType());
                UI_XOperation_SItem_ForMilkGift uiSitem = sitem.GetComponent<UI_XOperation_SItem_ForMilkGift>();
                uiSitem.setData(xop, onClick_SItem, pair.Key, pair.Value, itemSprite);
                uiSitem.setSelected(false);
                sitemTable.Add(xop.key, uiSitem);

                ++xopKey;
            }
        }

        
        // A regular operation is listed when its type is allowed, its status at the player's
        // synchronized time is Working or Display, and shouldDisplayInRight accepts it.
        List<XOperationBase> xOperationList = new List<XOperationBase>();
        foreach (XOperationBase xop in XOperationBaseManager.Instance.GetList) {
            if (allowXOpType.Contains(xop.opeationType)) {
                XOperationStatus xopStatus = xop.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
                if (xopStatus == XOperationStatus.Working || xopStatus == XOperationStatus.Display) {
                    bool shouldDisplay = shouldDisplayInRight(xop);
                    if (shouldDisplay) {
                        xOperationList.Add(xop);
                    }
                }
            }
        }
        //sequence로 정렬된 상태에서 sequense가 동율인 경우는 key를 통한 정렬
        
        xOperationList.Sort((x, y) => {
            if(x.sequence== y.sequence) {
                return x.key.CompareTo(y.key);
            } else {
                return x.sequence.CompareTo(y.sequence);
            }
        });

        foreach (XOperationBase xop in xOperationList) {
            GameObject sitem = UI_PrefabLoader.Load(typeof(UI_XOperation_SItem).ToString(), gridXOPButtons.gameObject, this.GetType());
            UI_XOperation_SItem uiSitem = sitem.GetComponent<UI_XOperation_SItem>();
            uiSitem.setData(xop, onClick_SItem);
            uiSitem.setSelected(false);


            sitemTable.Add(xop.key, uiSitem);
        }

        // Clicking the first entry fills the detail side. An empty list leaves the previous detail
        // side in place.
        if (sitemTable.Count > 0) {
            sitemTable.First().Value.OnClickSItem();
        }

    }

    /// <summary>
    /// Only the clicked button stays highlighted. The operation ID is passed to modifyXopState with
    /// true before the button refreshes its reminder and the detail side is rebuilt.
    /// </summary>
    public void onClick_SItem(UI_XOperation_SItem sitem) {
        currentXOPSitem = sitem;



        foreach (UI_XOperation_SItem uiSitem in sitemTable.Values) {
            uiSitem.setSelected(currentXOPSitem == uiSitem);

        }

        DataManager.Instance.modifyXopState(currentXOPSitem.data.ID, true);
        currentXOPSitem.refreshReminder();

        setDetailSide(sitem.data);
    }

    /// <summary>
    /// The click is logged with the operation name before it becomes the current operation.
    /// </summary>
    public void setDetailSide(XOperationBase xOperation) {
        Dictionary<DimensionName, string> googleDimension = DataManager.Instance.GetDimensionDic();
        GoogleAnalyticsV4.instance.LogEvent("XOP", "BannerOnClick", xOperation.strName, 0, googleDimension);
        currentXOperation = xOperation;
        setDetailSide();

    }

    /// <summary>
    /// With no current operation, only the title is cleared. Otherwise the highlight is reapplied
    /// by key. Only when a button with that key exists is the old sub-panel destroyed and a new one
    /// loaded as the scroll rect's content, anchored at the origin. Scrolling is enabled on one
    /// axis only, vertical or horizontal as the sub-panel reports.
    /// </summary>
    public void setDetailSide() {
        XOperationBase xOperation = currentXOperation;
        bool isFoundXOperation = false;
        if (xOperation == null) {
            txtXOPTitle.text = string.Empty;
            return;
        }
        foreach (UI_XOperation_SItem sitem in sitemTable.Values) {
            if (sitem.data.key == xOperation.key) {
                sitem.setSelected(true);
                isFoundXOperation = true;
            } else {
                sitem.setSelected(false);
            }
        }

        if (isFoundXOperation) {
            txtXOPTitle.text = xOperation.strName;

            if (subPanelScript != null) {
                Destroy(subPanelScript.gameObject);
                subPanelScript = null;
            }

            System.Type panelType = getSubPanelType(xOperation);

            GameObject panel = UI_PrefabLoader.Load(panelType.ToString(), detailSideRect.gameObject, this.GetType());
            subPanelScript = panel.GetComponent<UI_XOperationSubPanelBase>();
            subPanelScript.setData(xOperation, onClick_Sub_Navigation);
            detailSideRect.content = subPanelScript.GetComponent<RectTransform>();
            subPanelScript.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

            detailSideRect.vertical = subPanelScript.isScrollVertical();
            detailSideRect.horizontal = !subPanelScript.isScrollVertical();
        }



    }

    /// <summary>
    /// None does nothing. XOperation switches to the category named in clickActionParam and
    /// rebuilds the buttons, and a param that does not parse is ignored. Any other action
    /// navigates, and the popup hides only when navigation succeeds.
    /// </summary>
    public void onClick_Sub_Navigation(UI_XOperationSubPanelBase sub) {
        if (sub.data.clickAction == NavigationType.None) {
            return;
        }
        else if (sub.data.clickAction == NavigationType.XOperation) {
            try {
                XOP_PopupType type = (XOP_PopupType)System.Enum.Parse(typeof(XOP_PopupType), sub.data.clickActionParam);
                setXOPType(type);
                setXOPButtonsArea();
            }
            catch (System.Exception) { }
        }
        else {
            bool isNavigatable = NavigationHelper.navigate(sub.data.clickAction, sub.data.clickActionParam);
            if (isNavigatable) {
                Hide(false);
            }
        }
    }

    /// <summary>
    /// Only BuyableLevel is filtered. It shows if buying its first gift passes the check, or if one
    /// of any special consumable from that gift could be deleted. Any exception, such as an empty
    /// giftExtendTable making First throw, hides it.
    /// </summary>
    public bool shouldDisplayInRight(Dorvimex.Game.XOperation.XOperationBase xopBase) {
        if (xopBase.opeationType == XOpeartionType.BuyableLevel) {
            try {
                XOperation_Gift xop_Gift = xopBase.giftExtendTable.First().Value;
                GiftExcelEntity giftExcel = GiftExcelManager.Instance.GetDataByID(xop_Gift.giftId);

                XOpBuyGiftGOP xopBuyGiftGOP = new XOpBuyGiftGOP(xopBase.key, xop_Gift.key, null);
                GameOPResultCode xopBuyGiftGOP_result = xopBuyGiftGOP.check(DataManager.Instance.GetPlayerData);
                if (xopBuyGiftGOP_result.IsGeneralSuccsess()) {
                    return true;
                }

                List<ItemDBEntity> allItem = giftExcel.getAllSpecialConsumable();
                foreach (ItemDBEntity item in allItem) {
                    DeleteItemGOP deleteItemGOP = new DeleteItemGOP(item.itemId, 1);
                    GameOPResultCode deleteItemGOP_result = deleteItemGOP.checkDeletable(DataManager.Instance.GetPlayerData);
                    if (deleteItemGOP_result.IsGeneralSuccsess()) {
                        return true;
                    }
                }

                return false;
            }
            catch (System.Exception) {
                return false;
            }


        }
        else {
            return true;
        }
    }

    /// <summary>
    /// Maps the operation type to a sub-panel type whose name string setDetailSide passes to
    /// UI_PrefabLoader.Load. A null operation gets the empty panel, and unlisted types get the
    /// error panel.
    /// </summary>
    public System.Type getSubPanelType(XOperationBase data) {
        if (data == null) {
            return typeof(UI_XOperationSubPanel_Empty);
        }
        else if (data.opeationType == XOpeartionType.MessageOnly || data.opeationType == XOpeartionType.IncreaseRatio|| data.opeationType == XOpeartionType.CampaignItemDrops) {
            return typeof(UI_XOperationSubPanel_Message);
        }
        else if(data.opeationType == XOpeartionType.ItemExchange) {
            return typeof(UI_XOperationSubPanel_Exchange);
        }else if(data.opeationType == XOpeartionType.ExtraDailyBonus) {
            return typeof(UI_XOperationSubPanel_Daily);
        }
        else if (data.opeationType == XOpeartionType.ExtraMission) {
            return typeof(UI_XOperationSubPanel_Mission);
        }
        else if (data.opeationType == XOpeartionType.PurchaseBonus) {
            return typeof(UI_XOperationSubPanel_Payment);
        } else if (data.opeationType == XOpeartionType.AccumPayment) {
            return typeof(UI_XOperationSubPanel_AccumPayment);
        }
        else if (data.opeationType == XOpeartionType.BuyableGift || data.opeationType == XOpeartionType.MilkGift) {
            return typeof(UI_XOperationSubPanel_BuyAbleGift);
        }
        else if (data.opeationType == XOpeartionType.BuyableMonth) {
            return typeof(UI_XOperationSubPanel_BuyAbleMonth);
        }
        else if (data.opeationType == XOpeartionType.BuyableLevel) {
            return typeof(UI_XOperationSubPanel_BuyAbleLevel);
        }
        else {
            return typeof(UI_XOperationSubPanel_Error);
        }
    }

    public void onClick_TEMP() {
        PaymentExcelEntity data = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID("MilkGift_2");
        UI_MainUIManager.Instance.handlePayment(data);
    }

    /// <summary>
    /// A background tap closes the popup, and OnHide runs the reminder checks.
    /// </summary>
    public void BlackBackground_OnClick() {
        Hide(true);
    }
}
