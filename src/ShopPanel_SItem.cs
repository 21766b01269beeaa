using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using UnityEngine.Assertions;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;

/// <summary>
/// Shop panel s item.
/// item和cost設置字就可以
/// </summary>
public class ShopPanel_SItem : ScrollViewSingleItem {

    #region Scene Referance

    /// <summary>
    /// The item object.
    /// </summary>
    public ItemObject itemObject;

    /// <summary>
    /// The resource object.
    /// </summary>
    public ItemObject resourceObject;

    /// <summary>
    /// The item name.
    /// </summary>
    public Text ItemName;

    /// <summary>
    /// The item name amount.
    /// </summary>
    public Text ItemNameAmount;

    /// <summary>
    /// The cost.
    /// </summary>
    public Text Cost;

    /// <summary>
    /// The background.
    /// </summary>
    public Image Background;

    /// <summary>
    /// The sitem button.
    /// </summary>
    Button m_sItemButton;
    #endregion // Scene Referance

    #region Data Member
    public Color enableColor = Color.white;
    public Color disableColor = Color.grey;
    #endregion // Data Member

    #region Data Reference
    /// <summary>
    /// The m merchant item.
    /// </summary>
    public MerchantItemDBEntity m_merchantItem;
    #endregion // Data Reference

    public Text requireLevelText;
    public GameObject soldOutObj;
    public GameObject discountTag;
    public Text discountText;
    public Image bgImage;
    public Sprite bgNormalSprite;
    public Sprite bgDiscountSprite;
    /// <summary>
    /// The change color image list.
    /// </summary>
    public List<Image> changeColorImageList = new List<Image>();

    /// <summary>
    /// The change color text list.
    /// </summary>
    public List<Text> changeColorTextList = new List<Text>();

    /// <summary>
    /// The m_is click enable.
    /// </summary>
    bool m_isClickEnable = true;

    #region Property
    /// <summary>
    /// Gets the IT m_s item button.
    /// </summary>
    /// <value>The IT m_s item button.</value>
    public Button SItemButton {
        get {
            if (m_sItemButton == null) {
                m_sItemButton = (Button)GetComponent<Button>();
            }
            return m_sItemButton;
        }
    }

    public bool IsClickEnable {
        get {
            return m_isClickEnable;
        }

        set {
            m_isClickEnable = value;
        }
    }
    #endregion // Property

    #region 公開方法

    /// <summary>
    /// Sets the parameter.
    /// </summary>
    /// <param name="merchantItem">Merchant item.</param>
    public void SetParameter(MerchantItemDBEntity merchantItem) {
        // The level text is cleared first, so a reused item never shows the previous entry's
        // requirement. It is cleared even when merchantItem is null.
        SetRequireLevelText();

        // This field is assigned even when the argument is null. In that case the visuals keep the
        // previous entry's state.
        m_merchantItem = merchantItem;
        if (merchantItem != null) {
            itemObject.setItem(merchantItem.soldItem);
            ItemName.text = merchantItem.soldItem.excelData.getName;
            itemObject.setCallback(OnClickItem);
            resourceObject.setItem(merchantItem.priceItem);
            Cost.text = merchantItem.priceItem.quantity.ToString();
            resourceObject.setCallback(OnClickItem);

            MerchantItemTypeExcelEntity excel = merchantItem.itemTypeExcel;
            //大促優惠
            if(excel.discountTagId != null && excel.discountTagId != "0"){
                discountText.text = excel.getDiscount;
                discountTag.SetActive(true);

                bgImage.sprite = bgDiscountSprite;
            }else{
                discountTag.SetActive(false);
                bgImage.sprite = bgNormalSprite;
            }
            // The sold-out state is applied last, so it overrides the colours of whatever was set
            // up above.
            setSoldOut(merchantItem.isSoldOut);
        }
    }

    /// <summary>
    /// Sets the parameter.
    /// </summary>
    /// <param name="merchantItem">Merchant item.</param>
    public void SetParameter(GuildMerchantDBEntity merchantItem) {
        SetRequireLevelText();

        if (merchantItem != null) {
            // Only the first entry of itemList is shown and sold. An empty list throws here.
            ItemDBEntity soldItem = merchantItem.excelEntity.itemList[0];
            itemObject.setItem(soldItem);
            // These lists only ever grow. Each call appends the same child graphics again, so
            // repeated calls leave duplicates. Tinting duplicates is harmless, but the lists keep
            // getting longer.
            changeColorImageList.Add(itemObject.imgItemFrame);
            changeColorImageList.Add(itemObject.imgItemPic);
            changeColorImageList.Add(itemObject.imgItemBack);
            changeColorTextList.Add(itemObject.txtQuantity);

            ItemName.text = merchantItem.excelEntity.itemList[0].excelData.getName;
            itemObject.setCallback(OnClickItem);
            resourceObject.setItem(merchantItem.excelEntity.itemPrice);
            changeColorImageList.Add(resourceObject.imgItemFrame);
            changeColorImageList.Add(resourceObject.imgItemPic);
            changeColorImageList.Add(resourceObject.imgItemBack);
            changeColorTextList.Add(resourceObject.txtQuantity);
            Cost.text = merchantItem.excelEntity.itemPrice.quantity.ToString();
            resourceObject.setCallback(OnClickItem);

            // The entry counts as sold out once the purchase count reaches aquireTime. For
            // example, a count of 3 with aquireTime 3 is sold out.
            setSoldOut(merchantItem.count >= merchantItem.excelEntity.aquireTime);
        }
    }

    /// <summary>
    /// Sets the state of the sold out.
    /// </summary>
    /// <param name="isSoldOut">If set to <c>true</c> is sold out.</param>
    public void setSoldOut(bool isSoldOut) {
        // The sprite is loaded on every call, even when the entry is not sold out, so the object
        // is ready when it is shown.
        soldOutObj.GetComponent<Image>().sprite = ImageLoader.LoadOtherPic("Soldout");
        if(isSoldOut){
            soldOutObj.SetActive(true);
            ChangeItemPicAndBackgroundColor(disableColor);
            EnableBackgroundButton(false);
            IsClickEnable = false;
        }else{
            soldOutObj.SetActive(false);
            ChangeItemPicAndBackgroundColor(enableColor);
            EnableBackgroundButton(true);
            IsClickEnable = true;
        }
    }

    /// <summary>
    /// Changes the item pic and background color.
    /// </summary>
    /// <param name="color">Color.</param>
    public void ChangeItemPicAndBackgroundColor(Color color) {
        // Null entries are skipped, so references that were destroyed or never assigned do not
        // throw.
        foreach (Image image in changeColorImageList) {
            if(image != null)
                image.color = color;
        }
        foreach (Text text in changeColorTextList) {
            if (text != null)
                text.color = color;
        }
    }
    #endregion // 公開方法

    #region 對外開放事件

    /// <summary>
    /// Raises the click item event.
    /// </summary>
    /// <param name="obj">Object.</param>
    private void OnClickItem(ItemObject obj) {
        // Clicks on either the item icon or the price icon are routed to the same index-based
        // callback as the whole row.
        onClick();
    }

    /// <summary>
    /// Raises the click item event.
    /// </summary>
    public void onClick() {
        // m_Index and m_onClick come from ScrollViewSingleItem and identify this row to its owner.
        if (m_onClick != null) {
            m_onClick(this.m_Index, this.gameObject);
        }
    }
    #endregion // 對外開放事件

    #region 功能方法

    /// <summary>
    /// Enables the background button.
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void EnableBackgroundButton(bool enable) {
        // Rows without a Button component still accept the sold-out state. Only the button toggle
        // is skipped.
        if (SItemButton == null)
            return;

        SItemButton.enabled = enable;

        SItemButton.enabled = enable;
    }
    #endregion // 功能方法






    public void SetRequireLevelText(string text = "")
    {
        requireLevelText.text = text;
    }

    
    /// <summary>
    /// This is overridden with an empty body, so the base pointer click does nothing on shop rows.
    /// Clicks arrive through onClick instead.
    /// </summary>
    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        
    }
}
