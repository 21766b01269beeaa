/*
 * Shows one reward tier of an accumulated-payment event. initData stores the tables and the player
 * record, then fills a fixed set of reward icon slots from the tier's gainItemList. It then calls
 * reset, which writes the current and target totals and picks one of three states. reset can be
 * called again with a newer record to redraw only the totals and the state. Pressing a reward icon
 * shows an item tooltip, and releasing it closes all tooltips.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

/// <summary>
/// 單一累積儲值活動
/// </summary>
public class XOP_AccumPayment_SItem : MonoBehaviour
{
	public Image imgMain;                         
	public ItemObject itemDisplay;                
	public ItemObject itemPrice;                  
	public Text txtCurrentValue;                  
	public Text txtTargetValue;                   
	public List<ItemObject> itemGainItem = new List<ItemObject>();       

	public Sprite sprMainNotYet;                  
	public Sprite sprMainAbleFinish;              
	public Sprite sprMainFinish;                  

	public GameObject areaNotYet;                 
	public GameObject areaAbleFinish;             
	public GameObject areaFinish;                 

	public Color colorCurrentNotYet = Color.red;        
	public Color colorCurrentAbleFinish = Color.white;        
	public Color colorCurrentFinish = Color.white;        

	private XOperationBase xOperationBase;
	private AccumPaymentMainExcelEntity mainExcel;
	private XOperation_AccumPayment_Record record;
	private AccumPaymentSubExcelEntity subExcel;

	/// <summary>
	/// 初始化
	/// </summary>
	public void initData(XOperationBase xOperationBase, AccumPaymentMainExcelEntity mainExcel, XOperation_AccumPayment_Record record, AccumPaymentSubExcelEntity subExcel)
	{
		this.xOperationBase = xOperationBase;
		this.mainExcel = mainExcel;
		this.record = record;
		this.subExcel = subExcel;

		// 物品初始化。
		foreach (ItemObject itemObj in itemGainItem)
		{
			// Every slot is hidden first, so slots left over from a previous tier with more
			// rewards do not stay visible.
			itemObj.gameObject.SetActive(false);
		}

		int showItemCount = 0;
		foreach (ItemDBEntity itemInfo in subExcel.gainItemList)
		{   
            // Rewards beyond the number of slots are skipped without an error. With 3 slots and 5
            // rewards, only the first 3 are shown.
            if (showItemCount < itemGainItem.Count)
            {
                itemGainItem[showItemCount].gameObject.SetActive(true);
                itemGainItem[showItemCount].setItem(itemInfo);
                itemGainItem[showItemCount].setCallback(null, onDown_Item, onUp_Item);
            }
            showItemCount++;
		}

		reset(record);
	}

	public void reset(XOperation_AccumPayment_Record record)
	{
		this.record = record;

		// 累積數量
		int totalPayment = 0;
		// A null record counts as zero paid, nothing collected and nothing earned.
		if (record != null)
			totalPayment = record.totalPayment;
		txtCurrentValue.text = totalPayment.ToString();
		txtTargetValue.text = subExcel.totalPayment.ToString();

		int maxBonusShouldGet = 0;
		int aquireSubId = 0;
		if (record != null)
		{
			aquireSubId = record.aquireSubId;
			maxBonusShouldGet = record.maxBonusShouldGet;
		}

		// The checks run in order: collected first, then earned, then not yet. With aquireSubId 2
		// and maxBonusShouldGet 4, tier 2 shows as finished, tier 3 as collectable and tier 5 as
		// not yet.
		if (subExcel.subId <= aquireSubId)
		{
			// 滑鼠按了領取。
			setFinish();
		}
		else if (subExcel.subId <= maxBonusShouldGet)
		{
			setAbleFinish();
		}
		else
		{
			setNotYet();
		}
	}

	public void setFinish()
	{
		// Each state method sets the sprite and the colour of the current total, and shows exactly
		// one of the three areas.
		imgMain.sprite = sprMainFinish;
		txtCurrentValue.color = colorCurrentFinish;
		areaFinish.SetActive(true);
		areaAbleFinish.SetActive(false);
		areaNotYet.SetActive(false);
	}

	public void setAbleFinish()
	{
		imgMain.sprite = sprMainAbleFinish;
		txtCurrentValue.color = colorCurrentAbleFinish;
		areaFinish.SetActive(false);
		areaAbleFinish.SetActive(true);
		areaNotYet.SetActive(false);
	}

	public void setNotYet()
	{
		imgMain.sprite = sprMainNotYet;
		txtCurrentValue.color = colorCurrentNotYet;
		areaFinish.SetActive(false);
		areaAbleFinish.SetActive(false);
		areaNotYet.SetActive(true);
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
        // Tooltip placement is tried in list order: left of the icon, then centred on it, then
        // screen centre.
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
