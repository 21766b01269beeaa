/*
 * Claims a daily reward. It checks locally first, then either sends the request or shows an alert.
 * The claim is executed locally once the server succeeds.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class XOpAquireDailyClientRequest : ClientRequestBaseClass<XOpAquireDailyResponse> 
{
	public Action<XOpAquireDailyResponse> callback;
	public int xOpId;
	public int targetDay;
	
	public XOpAquireDailyClientRequest(int xOpId, int targetDay, Action<XOpAquireDailyResponse> callback){
		this.callback = callback;
		this.xOpId = xOpId;
		this.targetDay = targetDay;
	}
	
	public void doGopSendRequest()
	{
		XOpAquireDailyGOP gop = new XOpAquireDailyGOP(xOpId, targetDay);

		GameOPResultCode result = gop.check(DataManager.Instance.GetPlayerData);
		if(result.IsGeneralSuccsess())
		{
			XOpAquireDailyRequest request = new XOpAquireDailyRequest(xOpId,targetDay);
			sendRequest (request, null, true, callback);
		}
		else{
			TextAlertSystem.Instance.Show(result, 1.5f) ;
		}
	}
	
	protected override void receiveServerResponseCallBack(XOpAquireDailyResponse response) 
	{
		// This stays NotExcute when the server failed, which makes the condition below call
		// handleResponseError.
		GameOPResultCode result = GameOPResultCode.NotExcute;
        if (response.resultCode.IsGeneralSuccsess())
		{
			// Executes with the server's aqurieDays rather than the requested targetDay, so the
			// local state uses the server's day count.
			XOpAquireDailyGOP gop = new XOpAquireDailyGOP(xOpId, response.aqurieDays);
			result = gop.execute(DataManager.Instance.GetPlayerData);		
		}
		
		if(!response.resultCode.IsGeneralSuccsess() || !result.IsGeneralSuccsess()){
			handleResponseError();
		}
	}
}
