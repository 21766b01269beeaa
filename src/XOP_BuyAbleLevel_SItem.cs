/*
 * Shows one level-gated package item. initData localizes the row's texts, shows the item and
 * writes its level requirement. It then fills the bonus slots from the item's DirectGainItem
 * attributes and calls reset. reset shows the open button only while the player holds at least one
 * of the item. A click on that button hands this row to the callback given to initData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

/// <summary>
/// 等級未達項目。
/// </summary>
public class XOP_BuyAbleLevel_SItem : MonoBehaviour 
{
    public ItemObject itemDisplay;                      // 顯示用。
    public Text txtLevelRequirement;                    // 等級需求。
    public Button btnOpenChest;                         // 開啟。

    private XOperationBase xOperationBase;              // 基本資訊。
    public ItemDBEntity item;                           // 購買包的資料
    private System.Action<XOP_BuyAbleLevel_SItem> buyCallback;              // 購買回呼。
    public List<ItemObject> gainItemList = new List<ItemObject>();               // Bonus顯示。

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="xOperationBase"></param>
	/// <param name="item"></param>
	/// <param name="buyCallback"></param>
	public void initData(XOperationBase xOperationBase, ItemDBEntity item, System.Action<XOP_BuyAbleLevel_SItem> buyCallback)
	{
		LocalizationText.replaceAllTextUnderGameObject(gameObject);
		this.xOperationBase = xOperationBase;
		this.item = item;
		this.buyCallback = buyCallback;
        itemDisplay.setItem(item);

		// 等級需求
		string resText = PanelContentExcelManager.GetContentText("GiftLevel_RequireLevel");
		// The localized text is used as a format string with requireLevel as {0}.
		txtLevelRequirement.text = string.Format(resText, item.excelData.requireLevel.ToString());

		// 物品初始化。
		foreach (ItemObject itemobj in gainItemList)
		{
			// All bonus slots are hidden first, so only slots filled below become visible.
			itemobj.gameObject.SetActive(false);
		}

		int index = 0;
		foreach (ItemAttribute attr in item.excelData.itemAttributesList)
		{
			if (attr.attributeType == AttributeType.DirectGainItem)
			{
				// Each DirectGainItem attribute becomes an item built from its baseValue and
				// increaseValue.
				ItemDBEntity gainItem = new ItemDBEntity(attr.baseValue, attr.increaseValue, 0f);
				// SpecialConsumable items are skipped and do not use up a slot.
				if (gainItem != null && gainItem.excelData != null && gainItem.excelData.itemType != ItemType.SpecialConsumable)
				{
					// Qualifying items beyond the number of slots are counted but not shown.
					if(index<gainItemList.Count)
					{
						gainItemList[index].setItem(gainItem);
						gainItemList[index].setCallback(null, onDown_Item, onUp_Item);
						gainItemList[index].gameObject.SetActive(true);
					}
					index++;
				}
			}
		}

		reset();
	}

	public void reset()
	{
		// 鑰匙數量自行查詢
		int keyCount = DataManager.Instance.GetPlayerData.getItemQuantity(item.itemId);

		// The quantity is read from the player data each time, so calling reset after the quantity
		// changes updates the button. For example, a count of 1 shows it and 0 hides it.
		if (keyCount > 0)
		{
			btnOpenChest.gameObject.SetActive(true);
		}
		else
		{
			btnOpenChest.gameObject.SetActive(false);
		}
	}

	/// <summary>   
	/// 使用按鈕點下。
	/// </summary>
	public void onClick_UseChest()
	{
		if (buyCallback != null) buyCallback(this);
	}

    /// <summary>
    /// 物品 - 滑鼠按下
    /// </summary>
    /// <param name="itemObj"></param>
    public void onDown_Item(ItemObject itemObj)
    {
        // 使用NewToolTip
        ItemDBEntity itemDBEntity = itemObj.item;
        RectTransform currentRectTransform = itemObj.GetComponent<RectTransform>();

        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = itemDBEntity;
        // Tooltip placement is tried left of the icon, then centred on it, then at screen centre.
        NewToolTip.instance.Show(currentRectTransform, content, new List<ToolTipSide> { ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
    }

    /// <summary>
    /// 物品 - 滑鼠放開
    /// </summary>
    /// <param name="itemObj"></param>
    public void onUp_Item(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }
}
