/*
 * Fetches the raid boss list and, on a general success, stores it in raidBossList before the base
 * handler runs. A failure returns without touching the list or calling any error handler.
 */
using System;
using System.Collections.Generic;

public class GetRaidBossListClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.GetRaidBossListResponse>{

	/// <summary>
	/// Static, so one list is shared by every instance and can be read without one.
	/// </summary>
	public static List<Dorvimex.Game.Entity.RaidBossDBEntity> raidBossList;
	Action<Dorvimex.Game.Photon.Operations.GetRaidBossListResponse> resCallback;
	/// <summary>
	/// The callback defaults to null and is passed to sendRequest as given.
	/// </summary>
	public GetRaidBossListClientRequest(Action<Dorvimex.Game.Photon.Operations.GetRaidBossListResponse> resCallback = null)
	{
		this.resCallback = resCallback;
	}

	public void doSendRequest()
	{
		Dorvimex.Game.Photon.Operations.GetRaidBossListRequest req = new Dorvimex.Game.Photon.Operations.GetRaidBossListRequest(0);
		sendRequest(req, null, true, resCallback); 
	}

	protected override void receiveServerResponseCallBack(Dorvimex.Game.Photon.Operations.GetRaidBossListResponse response)
	{
		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.resultCode))
		{
			raidBossList = response.raidBossList;
			base.receiveServerResponseCallBack(response);
		}
		else
		{
			return;
		}
	}
}
