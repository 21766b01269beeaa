/*
 * Detail popup for one inventory item. Show(item) stores the item in m_currentItem and opens the
 * panel; OnShow then calls RenewData. RenewData refreshes the icon, live quantity, name,
 * description and sell price. It also shows buttons by item type, fills the localized labels and
 * picks the sell or cannot-sell area from the sell price. The use and sell buttons open further
 * popups and pass back callbacks. Those callbacks refresh the item list panel and this panel, and
 * the panel hides itself once the player's quantity reaches zero. m_currentItem must be set
 * through Show(item) before RenewData runs, because RenewData reads its excel data.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

using Dorvimex.Game.Utilities;

public class UI_ItemListSubPanel_ItemDetail : MultiUIPanelBase {
    public ItemObject itemObj;
    public ItemObject priceObj;

    public UnityEngine.UI.Text ItemQuantity;
    public UnityEngine.UI.Text ItemName;
    public UnityEngine.UI.Text ItemDescription;

    public UnityEngine.UI.Text ItemSellValue;
    public GameObject detailButton;
    public GameObject UseButton;

    public GameObject sellArea;
    public GameObject CannotSellArea;

    public UnityEngine.UI.Text ownTitle;
    public UnityEngine.UI.Text sellPrice;
    public UnityEngine.UI.Text sellButtonText;
    public UnityEngine.UI.Text detailButtonText;

    /// <summary>
    /// Stays null until Show(item). showButtonByItemType and the button handlers check for null,
    /// but RenewData reads its excel data directly.
    /// </summary>
    private ItemDBEntity m_currentItem = null;

    /// <summary>
    /// Returns the whole entity, not just an id.
    /// </summary>
    public ItemDBEntity GetCurrentItemId {
        get { return this.m_currentItem; }
    }

    void Awake() {
    }

    public override void Initialize() {
        base.Initialize();

        // The gold entity with quantity 0 serves only as the currency icon beside the sell value;
        // RefreshItemInformation sets it again on each refresh.
        priceObj.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID, 0));
    }

    public void Show(ItemDBEntity item) {
        m_currentItem = item;

        Show(true);
    }

    protected override void OnShow() {
        base.OnShow();
        RenewData();
    }

    public override void RenewData() {
        base.RenewData();

        RefreshItemInformation();

        showButtonByItemType();
        setText();

        UI_MainUIManager.ItemSubPanel_ItemQuantityZeroClosePanel(m_currentItem, this);

        // A sell price of 0 or below marks the item as unsellable: the sell area is hidden and the
        // cannot-sell area is shown.
        if (m_currentItem.excelData.sellGoldPrice <= 0) {
            sellArea.SetActive(false);
            CannotSellArea.SetActive(true);
        } else {
            sellArea.SetActive(true);
            CannotSellArea.SetActive(false);
        }
    }
    public void setText() {

        ownTitle.text = PanelContentExcelManager.GetContentText("Item_Own");
        sellPrice.text = PanelContentExcelManager.GetContentText("Item_SellPrice");
        sellButtonText.text = PanelContentExcelManager.GetContentText("Item_SellButton");
        detailButtonText.text = PanelContentExcelManager.GetContentText("Item_Detail");
    }

    void showButtonByItemType() {
        if (m_currentItem == null) {
            return;
        }

        // Hero consumables get no detail button, and get a use button only when they lack the
        // ItemIncreaseHeroExp attribute. Both player consumable types get only a use button, and
        // every other type gets only a detail button.
        switch (m_currentItem.excelData.itemType) {
            case ItemType.HeroConsumable:

                detailButton.SetActive(false);
                if (m_currentItem.excelData.itemAttributes.ContainsKey(AttributeType.ItemIncreaseHeroExp)) {
                    UseButton.SetActive(false);
                } else {
                    UseButton.SetActive(true);
                }
                break;
            case ItemType.PlayerConsumable:
            case ItemType.PlayerConsumable2:
                detailButton.SetActive(false);
                UseButton.SetActive(true);
                break;
            default:
                detailButton.SetActive(true);
                UseButton.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// OnHide runs in both cases. With animation, the "Hide" animator trigger is set and the object
    /// is not deactivated here; without it, the object is deactivated only if it is still active.
    /// </summary>
    public void Hide(bool playAnimation) {
        OnHide();

        if (playAnimation) {
            AnimatorSetTrigger("Hide");
        } else {
            if (gameObject.activeSelf) {
                gameObject.SetActive(false);
            }
        }
    }

    public void RefreshItemInformation() {
        if (m_currentItem != null) {
            // replaceByPrefab returns the object to use from now on, so the field is reassigned
            // before setItem.
            itemObj = ItemObject.replaceByPrefab( itemObj);
            itemObj.setItem(m_currentItem);

            // The shown count comes from player data rather than m_currentItem.quantity, so it
            // stays current after items are used or sold.
            int q = DataManager.Instance.GetPlayerData
                .getItemQuantity(m_currentItem.itemId);

            ItemQuantity.text = q.ToString();
            ItemName.text = m_currentItem.excelData.getName;
            ItemDescription.text = m_currentItem.getDisplayString;

            priceObj.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID, 0));
            ItemSellValue.text = m_currentItem.excelData.sellGoldPrice.ToString();

            //擁有量小於等於0時關閉詳細面板
            if (q <= 0) {
                Hide(true);
            }
        }
    }

    public void SellButton_OnClick() {
        // SellAction runs as the popup's callback, which refreshes the list and this panel after a
        // sale.
        UI_ItemSellPopUp.Instance.Show(m_currentItem, SellAction);
    }

    public void DetailButton_OnClick() {
        UI_ItemDetailPopUp.Instance.Show(m_currentItem);
    }

    public void UseButton_OnClick() {
        if (m_currentItem == null) {
            return;
        }

        switch (m_currentItem.excelData.itemType) {
            case ItemType.PlayerConsumable:
            case ItemType.PlayerConsumable2:
                UI_ItemUseMultiPopUp.Instance.Show(m_currentItem);
                break;
            case ItemType.HeroConsumable:
                // Only hero consumables with the ItemIncreaseHeroLevel attribute open the hero
                // popup, which receives the item's required level and that attribute's base value.
                // Any other hero consumable, and any type not listed, does nothing here.
                if (m_currentItem.excelData.itemAttributes.ContainsKey(AttributeType.ItemIncreaseHeroLevel)) {
                    UI_UseItemToHeroPopUp.Instance.Show(
                        m_currentItem,
                        usingItemAction,
                        hideAction,
                        m_currentItem.excelData.requireLevel,
                        m_currentItem.excelData.itemAttributes[AttributeType.ItemIncreaseHeroLevel].baseValue
                    );
                }
                break;
        }

    }
    /// <summary>
    /// Passed to the hero popup. It refreshes the item list first and then this panel, so both show
    /// the new quantity.
    /// </summary>
    private void hideAction() {

        UI_ItemListPanel.Instance.RenewData();
        RenewData();
    }

    void usingPlayerConsumable() {
        // Returns early unless the item is one of the two player consumable types, then requests
        // consuming one unit.
        if ((this.m_currentItem.excelData.itemType != ItemType.PlayerConsumable) && (this.m_currentItem.excelData.itemType != ItemType.PlayerConsumable2)) {
            return;
        }

        ConsumeItemToPlayer_ClientRequest request
            = new ConsumeItemToPlayer_ClientRequest(
                this.m_currentItem.itemId,
                1,
                true,
                    (response) => { onConsumeItemToGachaCallback(response); }
                );

        request.doGopSendRequest();
    }

    /// <summary>
    /// Shows the items returned by the server in a reward popup, then refreshes the item list, this
    /// panel and the resource bar. A queued level-up, if any, is then shown through the level-up
    /// popup.
    /// </summary>
    void onConsumeItemToGachaCallback(Dorvimex.Game.Photon.Operations.ConsumeItemToPlayerResponse response) {

        string displyResult= PanelContentExcelManager.GetContentText("GetRewardTitle");
        UI_ConfirmOnlyPopUp.Instance.Show(
                        displyResult,
                        response.getItems, null
                        );
        UI_ItemListPanel.Instance.RenewData();

        this.RenewData();
        UI_MainUIManager.Instance.RenewResourcesPanelAction();

        //播放升等提示
        if ((DataManager.Instance.levelQueue != null) && (DataManager.Instance.levelQueue.Count != 0)) {
            UI_PlayerLevelUpPopUp.Instance.Show();
        }

    }

    void usingItemAction() {
    }

    /// <summary>
    /// After a sale, refreshes the list and this panel, since gold rises and the count falls. It
    /// then reads the quantity again and hides the panel at zero or below.
    /// </summary>
    void SellAction() {
        UI_ItemListPanel.Instance.RenewData();
        RefreshItemInformation();//錢會更多，所以需要額外更新此UI界面

        int q = DataManager.Instance.GetPlayerData
            .getItemQuantity(m_currentItem.itemId);

        //擁有量小於等於0時關閉詳細面板
        if (q <= 0) {
            Hide(true);
        }
    }

    public enum ButtonName {
        Detail = 0,
        Use = 1
    }
}
