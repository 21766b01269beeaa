/*
 * Lets the player sell some of an owned item for gold. Show stores the item and an optional
 * completion callback. Showing the panel runs RenewData, which fills the name, owned quantity and
 * unit price, and sets the counter to 1 with the owned quantity as its ceiling. The plus, minus
 * and max buttons move the counter, and SetSellAmount shows it with the total gold. Confirm sends
 * the item id and count to the server and hides the panel; hiding drops the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_ItemSellPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private const int c_DEFAULT_SELL_MIN_AMOUNT = 1;   //預設的道具販賣最小數量

    public Text ItemName;
    public Text ItemQuantity;
    public Text SellValue;

    //選擇出售數量用的項目
    public Text SellNowAmount;      //正在選擇出售的道具數量
    public Text SellValueSum;   //正在選擇出售道具數量後所能獲得的金幣
    public ItemObject itemObj;
    public ItemObject sellOneResourceObj;
    public ItemObject sellSumResourceObj;

    private static UI_ItemSellPopUp m_instance;
    private ItemDBEntity m_currentItem;
    private int m_currentSellAmount;
    private int m_maxSellAmount;
    /// <summary>
    /// Gold for one unit, taken from the item's sell price.
    /// </summary>
    private int m_sellOneItemPrice;
    private System.Action m_sellAction;

    public static UI_ItemSellPopUp Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ItemSellPopUp>();

            return m_instance;
        }
    }

    public ItemDBEntity GetCurrentItemId
    {
        get
        {
            return m_currentItem;
        }
    }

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

    public override void Initialize()
    {
        base.Initialize();
        // Localized texts in child objects, inactive ones included, get their text applied once
        // during setup.
        LocalizationText[] regiesterPageObjArray = this.gameObject.GetComponentsInChildren<LocalizationText>(true);

        foreach (LocalizationText item in regiesterPageObjArray)
        {
            if (item != null)
            {
                item.replaceText();
            }
        }
        // Both gold icons show the gold item with zero quantity. They are set once here, not on
        // each refresh.
        sellOneResourceObj.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID, 0, 0f));
        sellSumResourceObj.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID, 0, 0f));
    }

    public void Show(ItemDBEntity item, System.Action _sellAction)
    {
        m_currentItem = item;
        // A null callback keeps the one already stored; OnHide clears it.
        if (_sellAction != null)
        {
            m_sellAction = _sellAction;
        }
        base.Show(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();
        m_sellAction = null;
    }

    public override void RenewData()
    {
        // Runs before the null check, so itemObj is given the item even when it is null.
        itemObj.setItem(m_currentItem);

        if (m_currentItem != null)
        {
            string itemName = m_currentItem.excelData.getName;
            int itemQuantity = DataManager.Instance.GetPlayerData.getItemQuantity(m_currentItem.itemId);
            Sprite itemPic = null;
            Sprite itemFrame = null;
            int sellValue = m_currentItem.excelData.sellGoldPrice;

            // The player can sell up to every unit owned, so 0 owned gives a ceiling of 0.
            int sellMaxAmount = itemQuantity; //玩家最大限制出售數量

            SetParameter(itemName, itemQuantity, sellValue.ToString(), sellMaxAmount);

            m_currentSellAmount = c_DEFAULT_SELL_MIN_AMOUNT;
            m_maxSellAmount = itemQuantity;
            m_sellOneItemPrice = sellValue;
            SetSellAmount(m_currentSellAmount);
        }
    }

    /// <summary>
    /// 設定道具相關參數
    /// </summary>
    public void SetParameter(string _itemName, int _itemQuantity, string _sellValue, int _sellMaxAmount)
    {
        if (ItemName != null)
        {
            ItemName.text = _itemName;
        }
        if (ItemQuantity != null)
        {
            ItemQuantity.text = _itemQuantity.ToString();
        }
        if (SellValue != null)
        {
            SellValue.text = _sellValue;
        }
        if (SellNowAmount != null)
        {
            // Writes 1/ followed by the maximum, but the SetSellAmount call right after it in
            // RenewData overwrites this with the bare count.
            SellNowAmount.text = c_DEFAULT_SELL_MIN_AMOUNT.ToString() + "/ " + _sellMaxAmount.ToString();
        }
    }

    /// <summary>
    /// 增加數量按鈕
    /// </summary>
    public void AddSellAmount_OnClick()
    {
        m_currentSellAmount++;

        // Example with 5 owned: plus from 5 stays at 5, and minus from 1 stays at 1.
        if (m_currentSellAmount > m_maxSellAmount)
        {
            m_currentSellAmount = m_maxSellAmount;
        }

        SetSellAmount(m_currentSellAmount);
    }

    /// <summary>
    /// 減少數量按鈕
    /// </summary>
    public void MinusSellAmount_OnClick()
    {
        m_currentSellAmount--;

        if (m_currentSellAmount < 1)
        {
            m_currentSellAmount = 1;
        }

        SetSellAmount(m_currentSellAmount);
    }

    /// <summary>
    /// 持有數量最大值按鈕
    /// </summary>
    public void MaxSellAmount_OnClick()
    {
        m_currentSellAmount = m_maxSellAmount;

        SetSellAmount(m_currentSellAmount);
    }

    /// <summary>
    /// 確認出售按鈕
    /// </summary>
    public void ConfirmToSell_OnClick()
    {
        int sellTargetItemId = m_currentItem.itemId;
        int sellTargetItemAmount = m_currentSellAmount;
        // Sells m_currentSellAmount units. The stored callback and the resource-panel refresh go
        // with the request for the reply.
        SellItem_ClientRequest _req = new SellItem_ClientRequest(sellTargetItemId, sellTargetItemAmount, m_sellAction, UI_MainUIManager.Instance.RenewResourcesPanelAction);
        _req.DoGop_AndSendRequest();

        Hide(true);
    }

    /// <summary>
    /// 回到上一步按鈕
    /// </summary>
    public void PreviousButton_OnClick()
    {
        Hide(true);
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    /// <summary>
    /// Both texts are built from m_currentSellAmount and m_sellOneItemPrice.
    /// </summary>
    public void SetSellAmount(int amount)
    {
        if (SellNowAmount != null || SellNowAmount != null)
        {
            SellNowAmount.text = m_currentSellAmount.ToString();
        }
        if (SellValueSum != null || SellValueSum != null)
        {
            // Example: 4 units at 25 gold each show 100.
            SellValueSum.text = (m_currentSellAmount * m_sellOneItemPrice).ToString();
        }
    }
}
