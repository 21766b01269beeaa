/*
 * Lets the player combine scraps of an item into its target item. Show stores the scrap item and
 * an optional completion callback. Showing the panel runs RenewData, which loads the scrap, target
 * and gold pictures, compares owned scraps with the amount one combine needs, and works out how
 * many combines the player can afford. The plus, minus and max buttons move a counter, and the
 * gold cost shows as counter times the target's price per combine. Confirm sends the target id and
 * the counter to the server, and hiding drops the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_ItemCombinePopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private const int c_DEFAULT_COMBINE_AMOUNT = 1;

    /// <summary>
    /// Prefix placed before the target item's name in CombineTargetLabel.
    /// </summary>
    public string CombineLabel_DefaultString = string.Empty;

    public Text CombineTargetLabel;
    public Image ItemPic;
    public Image ItemFrame;

    public Image TargetItemPic;
    public Image TargetItemFrame;

    public Text NowAmount;
    public Color CombineScrapNoEnoughColor;
    public Text RequiredAmount;

    public Text TargetItemName;

    public Image CostResourcePic;
    public Text CombineCost;

    public GameObject CombineFunctionButtons;

    public Text CombineFunctionNowAmount;
    public Text CombineFunctionMaxAmount;

    public Text CombineNoEnoughHint;

    private static UI_ItemCombinePopUp m_instance;

    public static UI_ItemCombinePopUp Instance
    {
        get { if (m_instance == null) m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ItemCombinePopUp>(); return m_instance; }
    }

    private ItemDBEntity m_currentItem;
    /// <summary>
    /// Combines currently chosen. RenewData resets it to 1; the plus button raises it no higher
    /// than m_maxCombineAmount, and the minus button lowers it no lower than 1.
    /// </summary>
    private int m_currentCombineAmount;
    private int m_maxCombineAmount;
    /// <summary>
    /// Gold for one combine, read from the target's data in RenewData.
    /// </summary>
    private int targetItemCombineCost;
    private System.Action m_combineAction;
    /// <summary>
    /// NowAmount's designed color, captured in Initialize and put back when the player has enough
    /// scraps.
    /// </summary>
    private Color m_nowAmountOriginalColor;

    public ItemDBEntity GetCurrentItem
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
        // The captured color is what SetParameter restores after CombineScrapNoEnoughColor has
        // been applied.
        if (NowAmount != null || NowAmount != null)
        {
            m_nowAmountOriginalColor = NowAmount.color;
        }
    }

    public void Show(ItemDBEntity item, System.Action _combineAction)
    {
        m_currentItem = item;
        // A null callback keeps the one already stored. OnHide clears it, so a fresh opening
        // without a callback has none.
        if (_combineAction != null)
        {
            m_combineAction = _combineAction;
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
        // Clearing here keeps a callback from one opening from being used by a later confirm.
        m_combineAction = null;
    }

    public override void RenewData()
    {
        if (m_currentItem != null)
        {
            // The item these scraps combine into. It is null when the item has no combine target;
            // the target name then stays empty and no target pictures load.
            ItemExcelEntity combineItemExcelEnty = m_currentItem.excelData.getScrapTargetItem;
            string targetItemName = string.Empty;
            Sprite targetItemPic = null;
            Sprite targetItemFrame = null;
            Sprite scrapItemPic = null;
            Sprite scrapItemFrame = null;

            // The gold item's picture is loaded for the cost icon; only its picture output is used
            // later.
            string goldResourceItemPath = DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(GameDefinitions.Instance.ITEM_GOLD_ID).itemPic;
            ImageLoader.LoadItemPicAandFrame(goldResourceItemPath, string.Empty, out scrapItemPic, out scrapItemFrame);

            if (combineItemExcelEnty != null)
            {
                targetItemName = combineItemExcelEnty.getName;

                //目標Item Pic與Frame
                ImageLoader.LoadItemPicAandFrame(combineItemExcelEnty.itemPic, combineItemExcelEnty.rankExcelEntity.rankPic, out targetItemPic, out targetItemFrame);


                //combine目標道具時需要消耗的金幣量
                targetItemCombineCost = combineItemExcelEnty.combineGoldPrice;
            }

            Sprite itemPic = null;
            Sprite itemFrame = null;

            ImageLoader.LoadItemPicAandFrame(m_currentItem.excelData.itemPic, m_currentItem.excelData.rankExcelEntity.rankPic, out itemPic, out itemFrame);

            int itemQuantity = DataManager.Instance.GetPlayerData.getItemQuantity(m_currentItem.itemId);
            int requiredAmount = UI_Utility.GetCombineRequiredAmount(m_currentItem);

            // Shown as the cost text here, then replaced with the real total by
            // setCombineFunctionInfo when its three text fields are assigned.
            int playerGoldAmount = 0;
            bool isScrapEnough = true;  //玩家擁有的碎片是否足夠
            if (itemQuantity < requiredAmount)
            {
                isScrapEnough = false;
            }

            SetParameter(
                targetItemName,
                itemPic,
                itemFrame,
                targetItemPic,
                targetItemFrame,
                itemQuantity.ToString(),
                requiredAmount.ToString(),
                scrapItemPic,
                playerGoldAmount.ToString(),
                isScrapEnough
            );

            m_currentCombineAmount = 1;
            // A required amount of 0 would divide by zero, so the maximum is set to 0 instead.
            if (requiredAmount == 0)
            {
                m_maxCombineAmount = 0;
            }
            else
            {
                // Integer division rounds down: 23 scraps at 10 per combine give a maximum of 2.
                m_maxCombineAmount = (int)itemQuantity / requiredAmount;
            }

            // With fewer scraps than one combine needs, the counter buttons hide and the
            // not-enough hint shows.
            if (itemQuantity < requiredAmount)
            {
                ShowCombineFunctionButtonAndHint(false);
            }
            else
            {
                ShowCombineFunctionButtonAndHint(true);
            }
            //設定合成次數和消耗的金幣量
            setCombineFunctionInfo(m_currentCombineAmount, m_maxCombineAmount);
        }
    }

    public void SetParameter(string _targetItemName, Sprite _itemPic, Sprite _itemFrame, Sprite _targetItemPic, Sprite _targetItemFrame, string _itemQuantity, string _requiredAmount, Sprite _costResourcePic, string _combineCost, bool isScrapEnough)
    {
        if (CombineTargetLabel != null)
        {
            CombineTargetLabel.text = CombineLabel_DefaultString + _targetItemName;
        }
        // A null sprite leaves the previous image in place rather than clearing it.
        if (ItemPic != null && _itemPic != null)
        {
            ItemPic.sprite = _itemPic;
        }
        if (ItemFrame != null && _itemFrame != null)
        {
            ItemFrame.sprite = _itemFrame;
        }
        if (TargetItemPic != null && _targetItemPic != null)
        {
            TargetItemPic.sprite = _targetItemPic;
        }
        if (TargetItemFrame != null && _targetItemFrame != null)
        {
            TargetItemFrame.sprite = _targetItemFrame;
        }
        if (NowAmount != null)
        {
            NowAmount.text = _itemQuantity;
            if (!isScrapEnough)
            {
                NowAmount.color = CombineScrapNoEnoughColor;
            }
            else
            {
                NowAmount.color = m_nowAmountOriginalColor;
            }
        }
        if (RequiredAmount != null)
        {
            RequiredAmount.text = "/" + _requiredAmount;
        }
        if (TargetItemName != null)
        {
            TargetItemName.text = _targetItemName;
        }
        if (CostResourcePic != null && _costResourcePic != null)
        {
            CostResourcePic.sprite = _costResourcePic;
        }
        if (CombineCost != null)
        {
            CombineCost.text = _combineCost;
        }
    }

    public void AddCombineAmount_OnClick()
    {
        m_currentCombineAmount++;

        // Example with a maximum of 2: plus from 2 stays at 2, and minus from 1 stays at 1.
        if (m_currentCombineAmount > m_maxCombineAmount)
        {
            m_currentCombineAmount = m_maxCombineAmount;
        }

        setCombineFunctionInfo(m_currentCombineAmount, m_maxCombineAmount);
    }

    public void MinusCombineAmount_OnClick()
    {
        m_currentCombineAmount--;

        if (m_currentCombineAmount < 1)
        {
            m_currentCombineAmount = 1;
        }

        setCombineFunctionInfo(m_currentCombineAmount, m_maxCombineAmount);
    }

    public void MaxCombineAmount_OnClick()
    {
        m_currentCombineAmount = m_maxCombineAmount;

        setCombineFunctionInfo(m_currentCombineAmount, m_maxCombineAmount);
    }

    /// <summary>
    /// 顯示用來合成該道具次數的按鈕，如果道具是空氣，則顯示無法合成的相關提示
    /// </summary>
    /// <param name="isShow">true則顯示合成道具按鈕，false則顯示提示文字</param>
    public void ShowCombineFunctionButtonAndHint(bool isShow)
    {
        // Both objects must be assigned; otherwise neither is toggled.
        if (CombineFunctionButtons == null || CombineNoEnoughHint == null)
        {
            return;
        }

        // The buttons and the hint are always opposite: when one shows, the other hides.
        CombineFunctionButtons.SetActive(isShow);

        bool isCombineItemNotExits = !isShow;
        CombineNoEnoughHint.gameObject.SetActive(isCombineItemNotExits);
    }

    private void setCombineFunctionInfo(int _nowAmount, int _maxAmount)
    {
        // If any of the three texts is missing, nothing updates, and the cost stays at the value
        // SetParameter wrote.
        if (CombineFunctionNowAmount == null || CombineFunctionMaxAmount == null || CombineCost == null)
        {
            return;
        }

        CombineFunctionNowAmount.text = _nowAmount.ToString();
        CombineFunctionMaxAmount.text = "/" + _maxAmount.ToString();
        // Example: 150 gold per combine and 3 combines show 450.
        CombineCost.text = (targetItemCombineCost * _nowAmount).ToString();
    }

    public void ConfirmToCombine_OnClick()
    {
        // No request is sent when there is no target, but the panel hides either way.
        ItemExcelEntity targetItemExcelEntity = m_currentItem.excelData.getScrapTargetItem;
        if (targetItemExcelEntity != null)
        {
            int targetItemId = targetItemExcelEntity.id;
            // The server gets the target id, not the scrap id, along with the chosen count. The
            // stored callback and the resource-panel refresh go with the request for the reply.
            CombineItem_ClientRequest _req = new CombineItem_ClientRequest(targetItemId, m_currentCombineAmount, m_combineAction, UI_MainUIManager.Instance.RenewResourcesPanelAction);
            _req.DoGop_AndSendRequest();
        }

        Hide(true);
    }

    public void PreviousButton_OnClick()
    {
        Hide(true);
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }
}
