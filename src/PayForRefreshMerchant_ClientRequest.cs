/*
 * Pays to refresh one merchant's stock. DoGop_AndSendRequest first applies the refresh locally
 * with the next refresh count. If that local step fails, the callback receives a built failure
 * response and nothing is sent. On a successful reply, the server's merchant replaces the local
 * one, the base handler runs, and an analytics event records the paid item.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class PayForRefreshMerchant_ClientRequest : ClientRequestBaseClass<PayForRefreshMerchantResponse>
{
	private string m_merchantId = string.Empty;
	Action<PayForRefreshMerchantResponse> callback;
	
	public PayForRefreshMerchant_ClientRequest(string _merchantId, Action<PayForRefreshMerchantResponse> callback)
	{
		this.m_merchantId = _merchantId;
		this.callback = callback;
	}
	
	public void DoGop_AndSendRequest()
	{
		// Uses the stored count plus one. For example, a merchant already refreshed 2 times sends
		// 3.
		int refreshCount = DataManager.Instance.GetPlayerData.merchantDictionary[m_merchantId].refreshCount+1;
		PayForRefreshMerchantGOP gop = new PayForRefreshMerchantGOP(m_merchantId,refreshCount);
		gop.execute(DataManager.Instance.GetPlayerData);
		if(!gop.result.IsGeneralSuccsess())
		{
			// This response carries the local result code, an empty item and a null merchant, so
			// callbacks must not assume merchant is set.
			callback(new PayForRefreshMerchantResponse(gop.result,new ItemDBEntity(0,0,0f),null));
			return;
		}
		
		PayForRefreshMerchantRequest request = new PayForRefreshMerchantRequest(m_merchantId,refreshCount);
		sendRequest(request, new List<Action>(), true,callback);
	}
	
	protected override void receiveServerResponseCallBack(PayForRefreshMerchantResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			DataManager.Instance.GetPlayerData.setMerchantData(response.merchant);
			
			base.receiveServerResponseCallBack(response);
			
			var dimensionDic = DataManager.Instance.GetDimensionDic();
			switch (m_merchantId) {
			case "BasicMerchant":
				dimensionDic.Add (DimensionName.Path, PathName.Shop_Normal_Refresh.ToString());
				break;
			case "RaidMerchant":
				dimensionDic.Add (DimensionName.Path, PathName.Shop_Raid_Refresh.ToString());
				break;
			case "ArenaMerchant":
				dimensionDic.Add (DimensionName.Path, PathName.Shop_Arena_Refresh.ToString());
				break;
			case "BlackMerchant":
				dimensionDic.Add (DimensionName.Path, PathName.Shop_Black_Refresh.ToString());
				break;
			default:
				break;
			}
			// The payment is logged as a removal.
			dimensionDic.Add(DimensionName.Result,"Delete");

			var listItem = new List<ItemDBEntity>();
			listItem.Add(response.payItem);
			var metricDic = Utility.GetMetricDicByItemList(listItem);

			GoogleAnalyticsV4.instance.LogEvent("RefreshShop", m_merchantId, m_merchantId
			                                    , response.merchant.refreshCount
			                                    , dimensionDic
			                                    , metricDic);
		}
		else{
			return;
		}
	}
}
