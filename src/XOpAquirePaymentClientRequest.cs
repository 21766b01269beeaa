/*
 * Claims a payment bonus in two phases. XOpAquirePaymentBonusGOP.check gates the request and shows
 * an alert on failure. execute applies the bonus only after the server succeeds.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class XOpAquirePaymentClientRequest : ClientRequestBaseClass<XOpAquirePaymentBonusResponse> 
{
	public Action<XOpAquirePaymentBonusResponse> callback;
	public int xOpId;
	public int targetDay;
	
	public XOpAquirePaymentClientRequest(int xOpId, int targetDay, Action<XOpAquirePaymentBonusResponse> callback){
		this.callback = callback;
		this.xOpId = xOpId;
		this.targetDay = targetDay;
	}
	
	public void doGopSendRequest()
	{
		XOpAquirePaymentBonusGOP gop = new XOpAquirePaymentBonusGOP(xOpId, targetDay);

		GameOPResultCode result = gop.check(DataManager.Instance.GetPlayerData);
		if(result.IsGeneralSuccsess())
		{
			XOpAquirePaymentBonusRequest request = new XOpAquirePaymentBonusRequest(xOpId,targetDay);
			sendRequest (request, null, true, callback);
		}
		else{
			TextAlertSystem.Instance.Show(result, 1.5f);
		}
	}
	
	protected override void receiveServerResponseCallBack(XOpAquirePaymentBonusResponse response) 
	{
		GameOPResultCode result = GameOPResultCode.NotExcute;
        if (response.resultCode.IsGeneralSuccsess())
		{
			// Uses the server's aqurieDays rather than targetDay, so the local step applies the
			// days the server reports.
			XOpAquirePaymentBonusGOP gop = new XOpAquirePaymentBonusGOP(xOpId, response.aqurieDays);
			result = gop.execute(DataManager.Instance.GetPlayerData);		
		}
		
		// This covers both a server failure and a local execute failure, which stays NotExcute
		// when skipped.
		if(!response.resultCode.IsGeneralSuccsess() || !result.IsGeneralSuccsess()){
			handleResponseError();
		}
	}
}
