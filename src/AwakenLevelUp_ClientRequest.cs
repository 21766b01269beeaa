/*
 * Runs an awaken equipment level-up for one hero and tier. A local game operation first checks and
 * applies the change against the cached player data. Only if it succeeds is the matching server
 * request sent with the caller's success action. Server replies go to the base handler on success
 * and to the error handler otherwise.
 */
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using System;
using Dorvimex.Game.Entity;

public class AwakenLevelUp_ClientRequest : ClientRequestBaseClass<AwakenEquipLevelUpResponse> {

	int m_heroId;
	int m_tier;

	public AwakenLevelUp_ClientRequest(int heroId, int tier)
	{
		m_heroId = heroId;
		m_tier = tier;
	}

	public void DoGOp_SendRequest(Action awakenSuccessAction)
	{
		AwakenEquipLevelUpGOP awakenGOP = new AwakenEquipLevelUpGOP (m_heroId, m_tier);
		awakenGOP.execute (DataManager.Instance.GetPlayerData);
		// A failed local check shows its result and returns, so nothing reaches the server and
		// awakenSuccessAction is never queued.
		if (!awakenGOP.result.IsGeneralSuccsess ()) {
			showGOP_result (awakenGOP);
			return;
		}

		AwakenEquipLevelUpRequest request = new AwakenEquipLevelUpRequest(m_heroId,m_tier);
		List<Action> aArray = new List<Action> (); 
		//successCallback
		aArray.Add (awakenSuccessAction);
		sendRequest(request, aArray, false, null);
	}

	protected override void receiveServerResponseCallBack(AwakenEquipLevelUpResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			base.receiveServerResponseCallBack(response);
		}
		else
		{
			handleResponseError();
		}

	}
}
