/*
 * Buys one item from a merchant's stock by its position. DoGop_AndSendRequest wraps the position
 * in a one-element list and sends it with the caller's callback. When the overall result succeeds,
 * the response handler applies the purchase locally through BuyMerchantItemGOP and then checks
 * each per-entry result. After that it logs analytics events for the item gained and the price
 * paid. The merchant id and position are fixed at construction and used on both sides, so the
 * local merchant table must still hold that position when the response arrives.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class BuyMerchantItem_ClientRequest : ClientRequestBaseClass<BuyMerchantItemResponse>
{
	string m_merchantId = string.Empty;
	int m_itemPos;
	Action<BuyMerchantItemResponse> m_callback;
	
	public BuyMerchantItem_ClientRequest(string _merchantId, int _itemPos,Action<BuyMerchantItemResponse> callback)
	{
		this.m_merchantId = _merchantId;
		this.m_itemPos = _itemPos;
		m_callback = callback;
	}

	public void DoGop_AndSendRequest()
	{
		MerchantDBEntity merchant = DataManager.Instance.GetPlayerData.merchantDictionary[m_merchantId];
		MerchantItemDBEntity item = merchant.itemTable[m_itemPos];
		// The request accepts a list of positions, but this class always sends exactly one.
		var IntList = new List<int>();
		IntList.Add(m_itemPos);
		BuyMerchantItemRequest request = new BuyMerchantItemRequest(m_merchantId,IntList);
		sendRequest(request, new List<Action>(),true, m_callback);
	}
	
	protected override void receiveServerResponseCallBack(BuyMerchantItemResponse response)
	{

		if (response.result.IsGeneralSuccsess())
		{
			// The local purchase is applied before the per-entry results are inspected. If any
			// entry failed, handleResponseError runs with the local change already made, and no
			// analytics events are logged.
			BuyMerchantItemGOP gop = new BuyMerchantItemGOP(m_merchantId, m_itemPos);
			gop.execute(DataManager.Instance.GetPlayerData);
			foreach (var detailResult in response.detailResult) 
			{
				if(!detailResult.Value.IsGeneralSuccsess()){
					handleResponseError();
					return;
				}
			}
			MerchantDBEntity merchant = DataManager.Instance.GetPlayerData.merchantDictionary[m_merchantId];
			MerchantItemDBEntity item = merchant.itemTable[m_itemPos];

			//商品數量(有編號的道具) 玩家數量 金錢
			var dimensionDic = DataManager.Instance.GetDimensionDic();
			// Maps the four known merchant ids to an analytics path. Any other id adds no Path
			// dimension to the events.
			switch (m_merchantId)
			{
				case "BasicMerchant":
					dimensionDic.Add (DimensionName.Path, PathName.Shop_General_Buy.ToString());
					break;
				case "RaidMerchant":
					dimensionDic.Add (DimensionName.Path, PathName.Shop_Raid_Buy.ToString());
					break;
				case "ArenaMerchant":
					dimensionDic.Add (DimensionName.Path, PathName.Shop_Arena_Buy.ToString());
					break;
				case "BlackMerchant":
					dimensionDic.Add (DimensionName.Path, PathName.Shop_KingHighWay_Buy.ToString());
					break;
				default:
					break;
			}

			// The copy is taken before Result is added, so both events share the same path. The
			// gained event then gets Result=Gain and the spent event gets Result=Delete.
			var dimensionDic2 = new Dictionary<DimensionName, string>(dimensionDic);
			dimensionDic.Add(DimensionName.Result,"Gain");
			dimensionDic2.Add(DimensionName.Result,"Delete");
			var list = new List<ItemDBEntity>();
			list.Add(item.soldItem);

			var metricDic = Utility.GetMetricDicByItemList(list, true);

			var list2 = new List<ItemDBEntity>();
			list2.Add(item.priceItem);
			var metricDic2 = Utility.GetMetricDicByItemList(list2);
			GoogleAnalyticsV4.instance.LogEvent("ShopBuy", m_merchantId , "ItemId:" + item.soldItemId
			                                    , item.soldItemQuantity, dimensionDic, metricDic);//被買東西
			GoogleAnalyticsV4.instance.LogEvent("ShopBuy", m_merchantId,"ItemId:" + item.priceItemId
			                                    , item.priceItemQuantity, dimensionDic2,metricDic2);//被花掉的東西
			
			//道具商品的另外 與英雄如果是新英雄有不一樣的Flow 所以另外記
			var itemResult = item.soldItem;
			// A FullHero purchase logs one more event. It carries the hero id from the item's
			// ItemHero attribute and the summon price for that hero's starting star.
			if(itemResult.excelData.itemType == ItemType.FullHero)
			{
				
				// This is copied from the gain dimensions, so it also carries Path and
				// Result=Gain.
				Dictionary<DimensionName, string> dimensionDicHero = new Dictionary<DimensionName, string>(dimensionDic);
				 

				int heroBaseval = itemResult.excelData.itemAttributes [AttributeType.ItemHero].baseValue;
				dimensionDicHero.Add (DimensionName.HeroId,heroBaseval.ToString());
				Dictionary<MetricName, string> metricDicHero = new Dictionary<MetricName, string>();
				var heroExcel = HeroExcelManager.Instance.GetDataByID(heroBaseval);
				var heroStarPriceExcel = HeroStarPriceExcelManager.Instance.GetDataByID (heroExcel.startingStar);
				metricDicHero.Add (MetricName.HeroPrice, heroStarPriceExcel.summonPrice.ToString());
				GoogleAnalyticsV4.instance.LogEvent("ShopBuy", m_merchantId
				                                    , "ItemId:" + item.soldItemId
				                                    , item.soldItemQuantity, dimensionDicHero, metricDicHero);
				
				
			}
			else if(itemResult.excelData.itemType == ItemType.HeroSoulGem)
			{
				Dictionary<DimensionName, string> dimensionDicHeroGem = new Dictionary<DimensionName, string>(dimensionDic);;
				dimensionDicHeroGem.Add (DimensionName.HeroId,itemResult.excelData.itemAttributes [AttributeType.ItemHeroSoulGem].baseValue.ToString());
				Dictionary<MetricName, string> metricDicHeroGem = new Dictionary<MetricName, string>();
				// For soul gems, the HeroPrice metric holds the sold item's quantity rather than a
				// looked-up price.
				metricDicHeroGem.Add (MetricName.HeroPrice, itemResult.quantity.ToString());
							GoogleAnalyticsV4.instance.LogEvent("ShopBuy", m_merchantId
				                                    , "ItemId:" + item.soldItemId
				                                    , item.soldItemQuantity, dimensionDicHeroGem, metricDicHeroGem);
				
				
				
			}
			
			
			
			
			
			
			
			// This is reached only on full success. On an overall failure the method returns
			// without calling the base handler.
			base.receiveServerResponseCallBack(response);
		}
		else{
			return;
		}
	}
}
