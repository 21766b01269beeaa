/*
 * Fetches data for every merchant listed in the merchant configuration and stores it in player
 * data. The id list is built once, in the constructor. SendRequest either sends that list with the
 * success action queued, or, when told to skip, runs the success action directly without
 * contacting the server.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

public class GetMerchantData_ClientRequest : ClientRequestBaseClass<GetMerchantDataResponse>
{
	private List<string> m_merchantIdList = new List<string>();
	Action m_getMerchantSuccessAction;
	
	public GetMerchantData_ClientRequest(Action _getMerchantSuccessAction)
	{
		foreach (var merchant in DataWithIDManager<MerchantExcelEntity, string>.Instance.GetList)
		{
			m_merchantIdList.Add(merchant.id);
		}
		m_getMerchantSuccessAction = _getMerchantSuccessAction;
	}
	
	public void SendRequest(bool skipSendRequestDoAction = false)
	{
		GetMerchantDataRequest request = new GetMerchantDataRequest(m_merchantIdList);
		var actionList = new List<Action>();
		actionList.Add(m_getMerchantSuccessAction);
		// When skipping, a null success action is simply not called.
		if (!skipSendRequestDoAction)
		{
			sendRequest(request, actionList, true);
		}
		else if (m_getMerchantSuccessAction != null)
		{
			m_getMerchantSuccessAction();
		}
	}
	
	protected override void receiveServerResponseCallBack(GetMerchantDataResponse response)
	{
		foreach(string merchantId in m_merchantIdList){
			if(response.detailResult.ContainsKey(merchantId)){
			}
		}
		// The response data is stored against the full requested id list, whatever detailResult
		// contains.
		DataManager.Instance.GetPlayerData.setMerchantData(m_merchantIdList, response.merchantData);
		
		base.receiveServerResponseCallBack(response);
	}
}
