/*
 * Starts a full player data reload and passes the caller's callback to the get-all request.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using UnityEngine;

public static class UIHandleError{

	public static void ReloadAllData(Action<GetAllDataResponse> c){
		var dataReq = new GetAllDataClientRequest(c);
		dataReq.doGopSendRequest();
	}
	
	static void HandleGetAllResponseEvents(GetAllDataResponse response){
	}
}
