/*
 * Redeems a gift code with the server and, when the reply counts as a general success, grants each
 * item in the returned category to the local player data through GainItemGOP. The caller builds
 * the request with the code and a callback, then calls doGopSendRequest. The callback goes to
 * sendRequest, while the override applies the items.
 */
using System;

public class AcceptGiftCodeClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.AcceptGiftCodeResponse> {
	public Action<Dorvimex.Game.Photon.Operations.AcceptGiftCodeResponse> callback;
	public string code = string.Empty;

	public AcceptGiftCodeClientRequest(string code, Action<Dorvimex.Game.Photon.Operations.AcceptGiftCodeResponse> callback)
	{
		this.code = code;
		this.callback = callback;
	}
	
	public void doGopSendRequest()
	{
		Dorvimex.Game.Photon.Operations.AcceptGiftCodeRequest req = new Dorvimex.Game.Photon.Operations.AcceptGiftCodeRequest(code);
		sendRequest(req, null,true, callback);
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.AcceptGiftCodeResponse response)
	{
		// On failure nothing local changes, so items are granted only after the server accepts the
		// code.
		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.result))
		{
			foreach(Dorvimex.Game.Entity.ItemDBEntity item in response.category.itemList)
			{
				Dorvimex.Game.Entity.GainItemGOP gopItem = new Dorvimex.Game.Entity.GainItemGOP(item);
				gopItem.execute(DataManager.Instance.GetPlayerData);
			}
		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// Ignores its argument and reloads all data through C2S_ErrorHandleing.
	/// </summary>
	public void afterResponse(Dorvimex.Game.Photon.Operations.DonePaymentResponse response){
		C2S_ErrorHandleing.ReloadAllData();
	}
}
