/*
 * Requests player data of the chosen types and passes the returned xWholeDatas to
 * XDataHelper.handleXData.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

public class GetXDataClientRequest : ClientRequestBaseClass<GetXDataResponse> 
{
	public Action<GetXDataResponse> callback;

	public HashSet<PlayerDataType> includeType = new HashSet<PlayerDataType>();
	
	public GetXDataClientRequest(HashSet<PlayerDataType> includeType, Action<GetXDataResponse> callback){
		this.includeType = includeType;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		GetXDataRequest request = new GetXDataRequest(includeType);
		sendRequest(request, null, true, callback);
	}

	/// <summary>
	/// The base handler is not called here. The callback is only handed to sendRequest.
	/// </summary>
	protected override void receiveServerResponseCallBack(GetXDataResponse response) 
	{
		XDataHelper.handleXData(response.xWholeDatas);
	}
}
