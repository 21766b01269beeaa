/*
 * Buys a VIP gift by id. Before sending, the local BuyVIPGiftGOP is only checked, and a failing
 * check shows an alert instead of sending. Once the server agrees, a new GOP executes the purchase
 * against local data. If that local step fails, handleResponseError runs, but the base handler
 * still runs afterwards. A server failure calls only handleResponseError.
 */
using System;

public class VIPGiftClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.BuyVIPGiftResponse> {
	
	Action<Dorvimex.Game.Photon.Operations.BuyVIPGiftResponse> callback;
	int id;

	public VIPGiftClientRequest(int vipID, Action<Dorvimex.Game.Photon.Operations.BuyVIPGiftResponse> callback)
	{
		this.id = vipID;
		this.callback = callback;
	}
	
	public void doGopSendRequest()
	{
		Dorvimex.Game.Entity.BuyVIPGiftGOP gopVIPGift = new Dorvimex.Game.Entity.BuyVIPGiftGOP(id);
		// check leaves player data unchanged, so nothing is applied if the server later refuses.
		Dorvimex.Game.Utilities.GameOPResultCode result = gopVIPGift.check(DataManager.Instance.GetPlayerData);
		
		if(Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(result))
		{
			Dorvimex.Game.Photon.Operations.BuyVIPGiftRequest req = new Dorvimex.Game.Photon.Operations.BuyVIPGiftRequest(id);
			sendRequest(req, null,true, callback);
		}
		else
		{
			TextAlertSystem.Instance.Show(result, 1.5f);
		}
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.BuyVIPGiftResponse response)
	{
		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.resultCode))
		{
			// A new GOP is needed because the one used for checking belongs to doGopSendRequest.
			// The purchase is applied only after the server's approval.
			Dorvimex.Game.Entity.BuyVIPGiftGOP gopVIPGift = new Dorvimex.Game.Entity.BuyVIPGiftGOP(id);
			gopVIPGift.execute(DataManager.Instance.GetPlayerData);
			
			if(!Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(gopVIPGift.result))
			{
				handleResponseError();
			}
			
			base.receiveServerResponseCallBack(response);
		}
		else
		{
			handleResponseError();
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
