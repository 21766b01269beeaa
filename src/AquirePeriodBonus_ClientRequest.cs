/*
 * Claims a period bonus by id. A non-null bonus record from the server is stored in the player's
 * periodBonusTable under its own periodId, whatever the result code. Only on a general success are
 * the returned items granted one by one through GainItemGOP. The callback is handed to
 * sendRequest.
 */
using System;

public class AquirePeriodBonus_ClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.AquirePeriodBonusResponse> {
	public Action<Dorvimex.Game.Photon.Operations.AquirePeriodBonusResponse> callback;
	public string periodId = string.Empty;

	public AquirePeriodBonus_ClientRequest(string periodId, Action<Dorvimex.Game.Photon.Operations.AquirePeriodBonusResponse> callback)
	{
		this.periodId = periodId;
		this.callback = callback;
	}
	
	public void doGopSendRequest()
	{
		Dorvimex.Game.Photon.Operations.AquirePeriodBonusRequest req = new Dorvimex.Game.Photon.Operations.AquirePeriodBonusRequest(periodId);
		sendRequest(req, null, true, callback);
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.AquirePeriodBonusResponse response)
	{
		// This runs before the result check, so the record is refreshed even when the claim is
		// rejected.
		if(response.dbEntity != null)
		{
			DataManager.Instance.GetPlayerData.periodBonusTable[response.dbEntity.periodId] = response.dbEntity;
		}

		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.result))
		{
			// A null gainItems list on success grants nothing.
			if(response.gainItems != null)
			{
				foreach(Dorvimex.Game.Entity.ItemDBEntity item in response.gainItems)
				{
					Dorvimex.Game.Entity.GainItemGOP gopItem = new Dorvimex.Game.Entity.GainItemGOP(item);
					gopItem.execute(DataManager.Instance.GetPlayerData);
				}
			}
		}
		else
		{
			return;
		}
	}
}
