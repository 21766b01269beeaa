/*
 * Requests a legacy code for an email address. On a general success the returned code is written
 * into playerDBEntity.legacyCode; on failure the stored code is kept. The callback is passed to
 * sendRequest.
 */
using System;

public class GetLegacyCodeClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.GetLegacyCodeResponse> {

	
	Action<Dorvimex.Game.Photon.Operations.GetLegacyCodeResponse> callback;
	string email = string.Empty;
	
	public GetLegacyCodeClientRequest(string email, Action<Dorvimex.Game.Photon.Operations.GetLegacyCodeResponse> callback)
	{
		this.email = email;
		this.callback = callback;
	}
	
	public void doGopSendRequest()
	{
		Dorvimex.Game.Photon.Operations.GetLegacyCodeRequest req = new Dorvimex.Game.Photon.Operations.GetLegacyCodeRequest (email);
		
		// No action list is passed, only the callback.
		sendRequest(req, null,true, callback);
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.GetLegacyCodeResponse response)
	{
		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.resultCode))
		{
			DataManager.Instance.GetPlayerData.playerDBEntity.legacyCode = response.legacyCode;
		}
	}
}
