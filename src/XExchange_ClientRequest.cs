/*
 * Runs an exchange through XOpExchangeGOP in two phases. First, check validates against local
 * player data before anything is sent. The same operation is executed locally only after the
 * server reports success.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class XExchange_ClientRequest : ClientRequestBaseClass<XExchangeResponse>
{
	public Action<XExchangeResponse> callback;
	
	public int xOpId;
	public int exchangeKey;
	public int exchangeCount;
	
	public XExchange_ClientRequest(int xOpId, int exchangeKey, int exchangeCount, Action<XExchangeResponse> callback){
		this.callback = callback;
		
		this.xOpId = xOpId;
		this.exchangeKey = exchangeKey;
		this.exchangeCount = exchangeCount;
	}
	
	public void doGopSendRequest()
	{
		XOpExchangeGOP gop = new XOpExchangeGOP(xOpId, exchangeKey,exchangeCount);
		
		// check only validates. A failing code is shown as an alert and no request is sent.
		GameOPResultCode result = gop.check(DataManager.Instance.GetPlayerData);
		if(result.IsGeneralSuccsess())
		{
			XExchangeRequest request = new XExchangeRequest(xOpId, exchangeKey, exchangeCount);
			sendRequest (request,null,true, callback);
		}
		else{
			TextAlertSystem.Instance.Show(result, 1.5f) ;
		}
	}
	
	protected override void receiveServerResponseCallBack(XExchangeResponse response) 
	{
		// NotExcute stays as the result when the server failed. That way either a server failure
		// or a failing local execute reaches handleResponseError.
		GameOPResultCode result = GameOPResultCode.NotExcute;
		if (response.resultCode.IsGeneralSuccsess())
		{
			XOpExchangeGOP gop = new XOpExchangeGOP(xOpId, exchangeKey,exchangeCount);
			result = gop.execute(DataManager.Instance.GetPlayerData);
		}
		
		if(!response.resultCode.IsGeneralSuccsess() || !result.IsGeneralSuccsess()){
			handleResponseError();
		}
	}
}
