/*
 * Detail sub-panel for one scrap item: it shows the item's picture, frame, name, description, sell
 * price in gold, and owned count against the count needed to combine. Show(item) stores the item
 * and opens the panel. Opening runs OnShow, then RenewData, then RefreshItemInformation, which
 * gathers the values and hands them to SetParameter. RenewData then asks the UI manager whether to
 * close the panel for a zero quantity. The sell and combine buttons open popups whose completion
 * callbacks renew the parent scrap panel, refresh this view, and hide it with animation once the
 * player holds none of the item.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;

/// <summary>
/// 這個class是PetErnieDraw.cs、UI_GachaMain.cs的翻版
/// </summary>
public class UI_ScrapCombineSubPanel_ItemDetail : MultiUIPanelBase
{
    #region Field
    public Image ItemPicture;
    public Image ItemFrame;
    public Text ItemQuantity;
    public Text ItemName;
    public Text ItemDescription;
    public Image ItemSellResouce;
    public Text ItemSellValue;
    public Text NowAmount;
    public Text RequiredAmount;
    /// <summary>
    /// Item shown by the panel. It is set only through Show(ItemDBEntity) and is read by every
    /// refresh and button action.
    /// </summary>
    private ItemDBEntity m_currentItem;
    public Color CombineScrapNoEnoughColor;
    /// <summary>
    /// Colour of NowAmount captured at startup. It is restored when the amount is sufficient and
    /// when the panel hides.
    /// </summary>
    private Color m_nowAmountOriginalColor;
    #endregion


    #region Property
    public ItemDBEntity GetCurrentItem
    {
        get
        {
            return m_currentItem;
        }
    }
    #endregion

    #region MonoBehvaiour
    void Awake()
    {
    }

	// Use this for initialization
    void Start()
    {
        if (NowAmount != null || NowAmount != null)
        {
            // The original colour is taken before any refresh can tint the text, so it can be put
            // back later.
            m_nowAmountOriginalColor = NowAmount.color;
        }
    }
    #endregion

    #region Method
    public override void Initialize()
    {       
        base.Initialize();
        if (NowAmount != null || NowAmount != null)
        {
            m_nowAmountOriginalColor = NowAmount.color;
        }
    }

    public void Show(ItemDBEntity item)
    {
        m_currentItem = item;
        // The item must be stored before Show(true), because the show path ends in
        // RefreshItemInformation, which reads m_currentItem.
        Show(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }
    public override void RenewData()
    {
        base.RenewData();
        RefreshItemInformation();
        // Runs after the labels are refreshed, so the close decision sees the current item.
        UI_MainUIManager.ItemSubPanel_ItemQuantityZeroClosePanel(m_currentItem, this);
    }

    protected override void OnHide()
    {
        base.OnHide();

        //在關閉的這個瞬間改變回來
        NowAmount.color = m_nowAmountOriginalColor;
    }

    public void Hide(bool playAnimation)
    {
        //關閉功能
        OnHide();

        //播放動畫機制
        if (playAnimation)
        {
            AnimatorSetTrigger("Hide");//Hide是名稱！
        }
        else
        {
            // This branch only deactivates the object when it is currently active.
            if (gameObject.activeSelf == true)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void RefreshItemInformation()
	{
        if (m_currentItem != null)
        {
            Sprite _itemPic = null;
            Sprite _itemFrame = null;
            string picAssetName = m_currentItem.excelData.itemPic;
            string frameAssetName = m_currentItem.excelData.rankExcelEntity.rankPic;
            // Loads the item sprite and its rank frame by asset name into the two out values.
            ImageLoader.LoadItemPicAandFrame(picAssetName, frameAssetName, out _itemPic, out _itemFrame);


            int _itemQuantity = DataManager.Instance.GetPlayerData.getItemQuantity(m_currentItem.itemId);
            string _itemName = m_currentItem.excelData.getName;
            string _itemDesc = m_currentItem.getDisplayString;

            Sprite _itemResouce = null;// 其它類型登場物有價格
            Sprite _equipsFrame = null;
            string assetname = ItemExcelManager.Instance.GetDataByID(GameDefinitions.Instance.ITEM_GOLD_ID).itemPic;
            // The price icon is the gold item's picture. An empty frame name is passed, and the
            // returned frame sprite is not used.
            ImageLoader.LoadItemPicAandFrame(assetname, string.Empty, out _itemResouce, out _equipsFrame);
            string _itemSellVal = m_currentItem.excelData.sellGoldPrice.ToString();

            int _combineRequireAmount = UI_Utility.GetCombineRequiredAmount(m_currentItem);

            bool _isScrapEnough = true;
            // Example: owning 3 with 5 required makes this false. NowAmount then shows "3" in
            // CombineScrapNoEnoughColor and RequiredAmount shows "/5".
            if (_itemQuantity < _combineRequireAmount)
            {
                _isScrapEnough = false;
            }

            SetParameter(_itemPic, _itemFrame, _itemQuantity, _itemName, _itemDesc, _itemResouce, _itemSellVal, _combineRequireAmount, _isScrapEnough);
        }
	}

    public void SetParameter(Sprite _itemPic, Sprite _itemFrame, int _itemQuantity, string _itemName, string _itemDesc, 
        Sprite _itemResouce, string _itemSellVal, int _combineRequireAmount, bool IsScrapEnough)
    {
        // Every widget is optional. Sprites are replaced only when one was loaded, so a failed
        // load keeps the previous image.
        if (ItemPicture != null && _itemPic != null)
        {
            ItemPicture.sprite = _itemPic;
        }

        if (ItemFrame != null && _itemFrame != null)
        {
            ItemFrame.sprite = _itemFrame;
        }

        if (ItemQuantity != null)
        {
            ItemQuantity.text = _itemQuantity.ToString();
        }

        if (ItemName != null)
        {
            ItemName.text = _itemName;
        }

        if (ItemDescription != null)
        {
            ItemDescription.text = _itemDesc;
        }

        if (ItemSellResouce != null && _itemResouce != null)
        {
            ItemSellResouce.sprite = _itemResouce;
        }

        if (ItemSellValue != null)
        {
            ItemSellValue.text = _itemSellVal;
        }

        if (NowAmount != null)
        {
            NowAmount.text = _itemQuantity.ToString();
            if (IsScrapEnough == true)
            {
                NowAmount.color = m_nowAmountOriginalColor;
            }
            else
            {
                NowAmount.color = CombineScrapNoEnoughColor;
            }
        }

        if (RequiredAmount != null)
        {
            RequiredAmount.text = "/" + _combineRequireAmount.ToString();
        }
    }

    public void SellButton_OnClick()
    {
        UI_ItemSellPopUp.Instance.Show(m_currentItem, SellAction);
    }

    public void CombineButton_OnClick()
    {
        UI_ItemCombinePopUp.Instance.Show(m_currentItem, CombineAction);
    }
    private void SellAction()
    {
        // The parent panel is renewed first, so its list reflects the sold stack before this panel
        // re-reads the quantity.
        UI_ScrapCombinePanel.Instance.RenewData();//會偵測堆疊是否為零
        RefreshItemInformation();

        int _itemQuantity = DataManager.Instance.GetPlayerData.getItemQuantity(m_currentItem.itemId);
        // A quantity of zero or less means the stack is gone, so the detail panel closes with its
        // hide animation.
        if (_itemQuantity <= 0)
        {
            Hide(true);            
        }
    }

    private void CombineAction()
    {
        UI_ScrapCombinePanel.Instance.RenewData();//會偵測堆疊是否為零
        RefreshItemInformation();
        // Same post-action sequence as SellAction: renew the parent list, refresh this view, then
        // close when nothing is left.
        int _itemQuantity = DataManager.Instance.GetPlayerData.getItemQuantity(m_currentItem.itemId);
        if (_itemQuantity <= 0)
        {
            Hide(true);
        }
    }
    #endregion
}//public class UI_ScrapCombineSubPanel_ItemDetail : MultiUIPanelBase
