/*
 * Shows one exchange offer. setData rebuilds the left grid from the items paid and the right grid
 * from the items gained, using new ItemObject prefabs that show tooltips while pressed. It then
 * calls refreshData. refreshData runs an XOpExchangeGOP check against the player data and sets the
 * button look and the used-count text from the result. The click callback is set through a
 * separate setData overload and receives this row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

public class XOperationExchange_SItem : MonoBehaviour
{
    public XOperationStatus status;
    public XOperationBase baseData;
    public XOperation_Exchange data;
    public System.Action<XOperationExchange_SItem> onClickCallback;

    public Text txtName;
    public Text txtTimes;
    public Image imgButton;
    public GridLayoutGroup leftGrid;
    public GridLayoutGroup rightGrid;

	/// <summary>
	/// 設定參數。
	/// </summary>
	/// <param name="data"></param>
	public void setData(XOperationBase baseData, XOperation_Exchange data)
    {
        this.baseData = baseData;
        this.data = data;

        txtName.text = data.strName;

        // 左邊。 -------------------------------------------------------
        MultiUIPanelBase.DestroyAllChildGameObject(leftGrid.gameObject);
        foreach (ItemDBEntity itemDBEntity in data.payItems)
        {
			GameObject item = UI_PrefabLoader.Load(typeof(ItemObject).ToString(), leftGrid.gameObject, GetType());
            ItemObject itemObj = item.GetComponent<ItemObject>();
            itemObj.setDisplayParameter(true, true, true, true);
            itemObj.setCallback(null, showToolTip, hideTootTip);
            itemObj.setItem(itemDBEntity);
        }

        // 右邊。-------------------------------------------------------
		MultiUIPanelBase.DestroyAllChildGameObject(rightGrid.gameObject);
        foreach (ItemDBEntity itemDBEntity in data.gainItems)
        {
			GameObject item = UI_PrefabLoader.Load(typeof(ItemObject).ToString(), rightGrid.gameObject, GetType());
			ItemObject itemObj = item.GetComponent<ItemObject>();
            itemObj.setDisplayParameter(true, true, true, true);
            itemObj.setCallback(null, showToolTip, hideTootTip);
            itemObj.setItem(itemDBEntity);
        }

        refreshData();
    }

    /// <summary>
    /// 設定參數。
    /// </summary>
    /// <param name="onClickCallback"></param>
    public void setData(Action<XOperationExchange_SItem> onClickCallback)
    {
        this.onClickCallback = onClickCallback;
    }

	/// <summary>
	/// 更新資訊。
	/// </summary>
	public void refreshData()
	{
		// The check result decides which of the three display states below is used.
		XOpExchangeGOP Gop = new XOpExchangeGOP(baseData.key, data.key, 1);
		GameOPResultCode code = Gop.check(DataManager.Instance.GetPlayerData);
		// On success the button is visible with the normal material, and the count reads used over
		// allowed, for example 2/5.
		if (code.IsGeneralSuccsess())
		{
			imgButton.gameObject.SetActive(true);
			UI_Utility.ChangeImageMaterial(imgButton, MaterialName.GreyScaleMat_Normal);
			txtTimes.text = Gop.record.currentCount.ToString() + "/" + data.allowTimes.ToString();
		}
		else if (code == GameOPResultCode.XOperationExchange_ExceedBuyableTimes)
		{
			imgButton.gameObject.SetActive(false);
			txtTimes.text = Gop.record.currentCount.ToString() + "/" + data.allowTimes.ToString();
		}
		else
		{
			imgButton.gameObject.SetActive(true);
			UI_Utility.ChangeImageMaterial(imgButton, MaterialName.GreyScaleMat_GreyScale);
			txtTimes.text = string.Empty;
		}
	}

    public void onClick_Exchange()
    {
        // Does nothing until the callback overload of setData has been called.
        if (onClickCallback != null)
            onClickCallback(this);
    }

    /// <summary>
    /// item 的 tooltip。
    /// </summary>
    /// <param name="itemObj"></param>
    public void showToolTip(ItemObject itemObj)
    {
        RectTransform currentRectTransform = itemObj.GetComponent<RectTransform>();

        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = itemObj.item;
        NewToolTip.instance.Show(currentRectTransform, content, new List<ToolTipSide> { ToolTipSide.Top, ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
    }

    public void hideTootTip(ItemObject itemobj)
    {
        NewToolTip.instance.closeAll();
    }
}
