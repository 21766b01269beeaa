/*
 * Shows one item in a gacha result pop-up. setItem stores the item, hands it to the embedded item
 * object, wires the press and release callbacks, and shows the item's name. Pressing the item
 * opens the shared item tooltip anchored to its rect, and releasing it closes all tooltips.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class GachaResultPopUpPanel_SItem : ToolTipSItem
{
	//Inspector 變數
	public ItemObject itemObject;
	public Text ItemName;
	private ItemDBEntity m_Item;
	public ItemDBEntity getItem
	{
		get
		{
			return this.m_Item;
		}
	}
	public void setItem(ItemDBEntity item)
	{
		this.m_Item = item;
		this.itemObject.setItem(item);
		this.itemObject.setCallback(null, OnDown_Item, OnUp_Item);

		// The name is blanked when either the item or its excel data is null, but the item object
		// has already been given the item by this point.
		if (this.m_Item == null || this.m_Item.excelData == null)
		{
			this.ItemName.text = string.Empty;
		}
		else
		{
			this.ItemName.text = this.m_Item.excelData.getName;
		}
	}

	//event function
	void Awake()
	{
	}
	void Start()
	{
	}
	void Update()
	{
	}

	private void OnDown_Item(ItemObject itemObj)
	{
		ItemDBEntity itemDB = itemObj.item;
		RectTransform tObj = itemObj.GetComponent<RectTransform>();

		NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
		content.item = itemDB;
		// The tooltip gets the item's RectTransform as its anchor and this fixed list of side
		// options: top, bottom, centre of the rect, centre of the screen.
		NewToolTip.instance.Show(tObj, content, new List<ToolTipSide>() { ToolTipSide.Top, ToolTipSide.Bottom, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen});
	}
	private void OnUp_Item(ItemObject obj)
	{
		NewToolTip.instance.closeAll();
	}
}
