/*
 * Shows one VIP level row with its description and, when the level has a sale pack, the pack's
 * items, prices and buy button. SetParameter fills the row and sets vipData. checkBuyButton, the
 * buy click and the purchase response all read vipData, so SetParameter has to run first. A
 * purchase goes out as a request whose response handler refreshes the button, shows what was
 * gained and logs analytics events for the price paid and the items gained. Pressing and releasing
 * on an item shows and closes its tooltip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;

public class VIP_Rule_SItem: ScrollViewSingleItem {
	
	public Image VIP_Level;
	public Text VIP_Content;

	public GameObject salePackArea;
	public Text salePackName;
	public Text originalPrice;
	public Text onSalePrice;
	public Transform itemArea;
	public Button buyButton;
	public GameObject lockObject;
	public Text originalPriceTitle;
	public Text onSalePriceTitle;
	public Text buyButtonText;
	
	private VIPExcelEntity vipData;
	
	/// <summary>
	/// A null vipData returns at once, leaving the row's earlier contents and vipData unchanged.
	/// </summary>
	public void SetParameter(string level, VIPExcelEntity vipData) {
		if(vipData == null) {
			return;
		}
		this.vipData = vipData;
		originalPriceTitle.text = PanelContentExcelManager.GetContentText("Payment_VIPPackOriginalPrice");
		onSalePriceTitle.text = PanelContentExcelManager.GetContentText("Payment_VIPPackOnSalePrice");
		buyButtonText.text = PanelContentExcelManager.GetContentText("Payment_VIPPackBuyButton");
		VIP_Level.sprite = ImageLoader.LoadOtherPic(vipData.picSmall);
		VIP_Content.text = vipData.getDescription;
		if(vipData.itemList != null && vipData.itemList.Count > 0) {
			salePackArea.SetActive(true);
			salePackName.text = vipData.salePackName + PanelContentExcelManager.GetContentText("Merchant_SalePackLower");
			originalPrice.text = vipData.originalPrice.ToString();
			onSalePrice.text = vipData.onSalePrice.ToString();
			// Old item objects are destroyed first, so calling this again on a reused row does not
			// stack items.
			MultiUIPanelBase.DestroyAllChildGameObject(itemArea.gameObject);
			for (int i = 0; i < vipData.itemList.Count; i++) {
				GameObject itemObject = UI_PrefabLoader.Load(PrefabName.ItemObject, itemArea.gameObject, this.GetType());
				ItemObject temp = itemObject.GetComponent<ItemObject>();
				itemObject.transform.localScale = Vector3.one * 0.8f;
				temp.setItem(vipData.itemList[i]);
				temp.setDisplayParameter(true, true, true, true);
				temp.setCallback(null, onDown_Item, onUp_Item);
			}
			// The buy button state is only worked out when a sale pack exists, since the button
			// sits inside the pack area.
			checkBuyButton();
		} else {
			salePackArea.SetActive(false);
		}
	}

	public void checkBuyButton() {
		BuyVIPGiftGOP buyVIPGiftGOP = new BuyVIPGiftGOP(vipData.level);
		Dorvimex.Game.Utilities.GameOPResultCode result = buyVIPGiftGOP.check(DataManager.Instance.GetPlayerData);
		MaterialName mat = MaterialName.GreyScaleMat_Normal;
		bool showLock = false;
		string buttomText = string.Empty;
		bool buttonActive = true;
		
		// Branch example: below the VIP level gives a grey button with the lock and no text;
		// already bought gives a grey button with the "already bought" text; too few diamonds
		// still shows a normal, buyable button; any other failure hides the button.
		if(result == Dorvimex.Game.Utilities.GameOPResultCode.YouDoNotReachVIPLevel) {
			mat = MaterialName.GreyScaleMat_GreyScale;
			showLock = true;
			buttomText = string.Empty;
		} else if(result == Dorvimex.Game.Utilities.GameOPResultCode.YouAlreadyBuyThisVIPGift) {
			mat = MaterialName.GreyScaleMat_GreyScale;
			buttomText = PanelContentExcelManager.GetContentText("VIP_Gift_AlreadyBuy");
		} else if(result == Dorvimex.Game.Utilities.GameOPResultCode.NoSufficentDiamond) {
			buttomText = PanelContentExcelManager.GetContentText("VIP_Gift_Buyable");
		} else if(result.IsGeneralSuccsess()) {
			buttomText = PanelContentExcelManager.GetContentText("VIP_Gift_Buyable");
		} else {
			buttonActive = false;
		}
		
		UI_Utility.ChangeImageMaterial(buyButton.image, mat);
		buyButtonText.text = buttomText;
		lockObject.SetActive(showLock);
		buyButton.gameObject.SetActive(buttonActive);
	}

	public void onCLickBuyButton() {
		checkBuyButton();
		// The request is sent even when the check above fails; a server-side failure comes back in
		// the response and is shown as an alert.
		VIPGiftClientRequest request = new VIPGiftClientRequest(vipData.level, BuyVIPGiftResponse);
		request.doGopSendRequest();
	}
	
	public void BuyVIPGiftResponse(Dorvimex.Game.Photon.Operations.BuyVIPGiftResponse response) {
		// Refreshing first lets a successful purchase switch the button to its already-bought
		// state.
		checkBuyButton();
		if(response.resultCode.IsGeneralSuccsess()) {
			UI_MainUIManager.Instance.RenewResourcesPanelAction();
			UI_GetVIPItemPopUp.Instance.Show(response.gainItemList);
			Dictionary<DimensionName,string> dimensionDict = DataManager.Instance.GetDimensionDic();
			dimensionDict.Add(DimensionName.Function, PathName.VIPGift.ToString());
			dimensionDict.Add(DimensionName.Action, "BuyVIPGiftOperation");
			
			// The delete dictionary is copied before Location is added to dimensionDict, so each
			// copy can take its own Location value without a clash.
			Dictionary<DimensionName,string> deleteDict = new Dictionary<DimensionName, string>(dimensionDict);
			deleteDict.Add(DimensionName.Location, "Delete");
			List<ItemDBEntity> priceList = new List<ItemDBEntity>();
			priceList.Add(response.priceItem);
			Dictionary<MetricName,string> deleteMetric = Utility.GetMetricDicByItemList(priceList, false);
			
			GoogleAnalyticsV4.instance.LogEvent("BuyVIPGift", "Delete", response.priceItem.itemId.ToString(), response.priceItem.quantity, 
			                                    deleteDict, deleteMetric);
			
			// Every gain event below reuses dimensionDict with Location set to "Gain", plus a
			// per-item String dimension where present.
			dimensionDict.Add(DimensionName.Location, "Gain");
			Dictionary<MetricName,string> gainMetric = Utility.GetMetricDicByItemList(response.gainItemList, true);
			
			GoogleAnalyticsV4.instance.LogEvent("BuyVIPGift", "Gain", response.priceItem.itemId.ToString(), response.priceItem.quantity, 
			                                    dimensionDict, gainMetric);
			
			foreach(ItemDBEntity item in response.gainItemList) {
				if(item.excelData.itemType == Dorvimex.Game.Utilities.ItemType.FullHero) {
					Dictionary<DimensionName,string> gainDimensionDict = new Dictionary<DimensionName, string>(dimensionDict);
					// For a full hero, the logged value is the summon price for the hero's
					// starting star, not the item quantity.
					int id = item.excelData.itemAttributes[Dorvimex.Game.Utilities.AttributeType.ItemHero].baseValue;
					gainDimensionDict.Add(DimensionName.String, id.ToString());
					Dictionary<MetricName,string> lotteryPointDict = new Dictionary<MetricName, string>();
					HeroExcelEntity heroData = HeroExcelManager.Instance.GetDataByID(id);
					HeroStarPriceExcelEntity heroStarPriceData = HeroStarPriceExcelManager.Instance.GetDataByID(heroData.startingStar);
					lotteryPointDict.Add(MetricName.Value, heroStarPriceData.summonPrice.ToString());
					
					GoogleAnalyticsV4.instance.LogEvent("BuyVIPGift", "Gain", response.priceItem.itemId.ToString(), response.priceItem.quantity, 
					                                    gainDimensionDict, lotteryPointDict);
				} else if(item.excelData.itemType == Dorvimex.Game.Utilities.ItemType.HeroSoulGem) {
					Dictionary<DimensionName,string> gainDimensionDict = new Dictionary<DimensionName, string>(dimensionDict);
					// For soul gems, the id comes from the soul gem attribute and the logged value
					// is the quantity gained.
					gainDimensionDict.Add(DimensionName.String, item.excelData.itemAttributes[Dorvimex.Game.Utilities.AttributeType.ItemHeroSoulGem].baseValue.ToString());
					Dictionary<MetricName,string> lotteryPointDict = new Dictionary<MetricName, string>();
					lotteryPointDict.Add(MetricName.Value, item.quantity.ToString());
					
					GoogleAnalyticsV4.instance.LogEvent("BuyVIPGift", "Gain", response.priceItem.itemId.ToString(), response.priceItem.quantity, 
					                                    gainDimensionDict, lotteryPointDict);
				}
			}
		} else {
			TextAlertSystem.Instance.Show(response.resultCode);
		}
	}
	
	//--------event-------
	private void onDown_Item(ItemObject obj) {
		ItemDBEntity item = obj.item;
		
		RectTransform rT = obj.GetComponent<RectTransform>();
		NewToolTipContent_Item content =  NewToolTip.instance.getContent<NewToolTipContent_Item>();
		content.item = item;
		// The list gives the tooltip's preferred placements, tried in order from top to bottom to
		// the centre of the screen.
		NewToolTip.instance.Show(rT, content, new List<ToolTipSide>() {ToolTipSide.Top, ToolTipSide.Bottom, ToolTipSide.CenterOfScreen});
	}
	private void onUp_Item(ItemObject obj) {			
		// Closes every open tooltip, not only the one opened by this item.
		NewToolTip.instance.closeAll();
	}

	
	
	
	//--------------------------
	private void Awake() {

	}

	private void Start() {

	}

	private void Update() {

	}


}
