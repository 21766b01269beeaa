/*
 * Asks the server whether the item identified by paymentId can be bought, sending a sequence
 * counter along with it. A non-null milkGiftItemRecord in the reply replaces the player's record
 * whatever the result code. The caller learns the outcome through the callback passed to
 * sendRequest.
 */
using System;

public class CheckMilkGiftBuyable_ClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.CheckMilkGiftBuyableResponse> {
	public int sequenceCounter;
	public Action<Dorvimex.Game.Photon.Operations.CheckMilkGiftBuyableResponse> callback;
	public string paymentId = string.Empty;

	public CheckMilkGiftBuyable_ClientRequest(string paymentId, int sequenceCounter, Action<Dorvimex.Game.Photon.Operations.CheckMilkGiftBuyableResponse> callback)
	{
		this.paymentId = paymentId;
		this.sequenceCounter = sequenceCounter;
		this.callback = callback;
	}
	
	public void doGopSendRequest()
	{
		Dorvimex.Game.Photon.Operations.CheckMilkGiftBuyableRequest req = new Dorvimex.Game.Photon.Operations.CheckMilkGiftBuyableRequest(paymentId, sequenceCounter);
		sendRequest(req, null,true, callback);
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.CheckMilkGiftBuyableResponse response)
	{
		Dorvimex.Game.Entity.PlayerData data = DataManager.Instance.GetPlayerData;

		// This runs before the result check, so a refused check still refreshes the record.
		if(response.milkGiftItemRecord != null)
		{
			DataManager.Instance.GetPlayerData.milkGiftItemRecord = response.milkGiftItemRecord;
		}

		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.resultCode))
		{
}
	}
}
