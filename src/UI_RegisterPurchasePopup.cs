/*
 * Presents a purchase offer for one payment entry: background art, description, original and sale
 * prices, the included items with a press-and-hold tooltip each, and a countdown from the player's
 * registration to registration plus timeAfterRegister. Buying first asks the server whether the
 * offer is still available. On success the entry goes to the main UI manager's payment flow. On
 * failure the popup closes and the main page button re-checks itself.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_RegisterPurchasePopup : MultiUIPopUpPanel
{
	public PaymentExcelEntity		excel;

	public Image                    imgBG;
	public UI_XOperation_Timer      timer;
	public Text                     txtDesc;
	public Text                     txtOriPrice;
	public Text                     txtOnsalePrice;
	public GridLayoutGroup          gridItems;

	private static UI_RegisterPurchasePopup m_instance;
	/// <summary>
	/// Nothing registers the instance in Awake, so it always comes from the main UI manager lookup
	/// until OnDestroy clears it.
	/// </summary>
	public static UI_RegisterPurchasePopup Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RegisterPurchasePopup>();
			}
			return m_instance;
		}
	}

	void OnDestroy()
	{
		m_instance = null;
	}
	
	public void Show(PaymentExcelEntity excel)
	{
		this.excel = excel;

		// Pictures starting with "http" are downloaded through the coroutine runner; any other
		// value is loaded as a local sprite name.
		if (excel.picture.StartsWith("http"))
		{
			ImageLoader.loadImageFromWWW(CoroutineRunner.Instance, imgBG, excel.picture);
		}
		else
		{
			imgBG.sprite = ImageLoader.LoadOtherPic(excel.picture);
		}

		txtDesc.text = excel.description;
		txtOriPrice.text = excel.oriCashPaid.ToString();
		txtOnsalePrice.text = excel.cashPaid.ToString();

		// Holds the registration time, not the current time, as the timer's open moment.
		string nowTimeText = DataManager.Instance.GetPlayerData.playerDBEntity.registerTime.ToString("yyyy-MM-dd HH-mm-ss");
		DateTime endTime = DataManager.Instance.GetPlayerData.playerDBEntity.registerTime.Add(excel.timeAfterRegister);
		string endTimeText = endTime.ToString("yyyy-MM-dd HH-mm-ss");

		string strWorkingTimeJudger = string.Format("Open:OneTime:{0}:0-0-0-0;Close:OneTime:{1}:0-0-0-0", nowTimeText, endTimeText);
		XOperationBase temp = new XOperationBase()
		{
			key                     = int.MaxValue,
			strWorkingTimeJudger    = strWorkingTimeJudger,
			strDisplayTimeJudger    = "ALL",
			isEnable                = true,
			isDisplayTime           = true,
		};
		timer.setData(temp);

		// Clears earlier item rows so that reopening for another entry does not stack items.
		MultiUIPanelBase.DestroyAllChildGameObject(gridItems.gameObject);
		foreach (var item in excel.basicItemGainList)
		{
			ItemObject obj = UI_PrefabLoader.Load(PrefabName.ItemObject, gridItems.gameObject, GetType()).GetComponent<ItemObject>();
			obj.setItem(item);
			obj.setDisplayParameter(true, true, true, true);
			obj.setCallback(null, onItemDown, onItemUp);
		}
		Show();
	}

	public void onClick_Buy()
	{
		CheckRegisterPurchaseClientRequest request = new CheckRegisterPurchaseClientRequest(excel.id, buyItemAfterResponse);
		request.DoGOP_SendRequest();
	}

	private void buyItemAfterResponse(CheckRegisterPurchaseResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			UI_MainUIManager.Instance.handlePayment(excel);
		}
		else
		{
			TextAlertSystem.Instance.Show(response.result, 1.5f);
			Hide();
			// Re-running the button's check lets it hide itself when the offer is no longer
			// available.
			UI_MainPagePanel.Instance.registerPurchaseButton.setData(excel);
		}
	}

	private void onItemDown(ItemObject itemObj)
	{
		RectTransform rect = itemObj.GetComponent<RectTransform>();
		NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
		content.item = itemObj.item;
		// Candidate sides for placing the tooltip around the pressed item.
		NewToolTip.instance.Show(rect, content, new List<ToolTipSide> { ToolTipSide.Top, ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
	}
	private void onItemUp(ItemObject obj)
	{
		NewToolTip.instance.closeAll();
	}
}
