/*
 * Awakens one hero. A local GOP checks and applies the awakening first; on failure its result is
 * shown and nothing is sent. On success the request goes out with the caller's action as its only
 * list entry. A successful reply replaces the hero's entry in the hero dictionary before the base
 * handler runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class HeroAwaken_ClientRequest : ClientRequestBaseClass<HeroAwakenResponse>
{
    private int m_heroId;

    public HeroAwaken_ClientRequest(int heroId)
    {
        m_heroId = heroId;
    }

	public void DoGOp_SendRequest( System.Action awakenSuccessAction )
	{
        HeroAwakeUnlockGOP gop = new HeroAwakeUnlockGOP(m_heroId);
        gop.execute(DataManager.Instance.GetPlayerData);

		if( !gop.result.IsGeneralSuccsess() )
		{
			showGOP_result( gop );
			return;
		}

        HeroAwakenRequest request = new HeroAwakenRequest(m_heroId);
        List<System.Action> ActionList = new List<System.Action>();
		ActionList.Add( awakenSuccessAction );

        sendRequest(request, ActionList);
	}

    protected override void receiveServerResponseCallBack(HeroAwakenResponse response)
    {
		if( response.result.IsGeneralSuccsess() == true )
		{
			// 做 觉醒
			DataManager.Instance.GetPlayerData.heroDictionary[response.heroId] = response.newHeroData;
            base.receiveServerResponseCallBack(response);
		}
		else
		{
			handleResponseError();
			return;
		}
    }
}
