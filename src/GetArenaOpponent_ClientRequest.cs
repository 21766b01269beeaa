/*
 * Fetches arena opponents from the server and stores them. The request carries a fixed 0 and an
 * empty action list, and the caller's callback goes to sendRequest. After the base handling, a
 * successful result hands the opponent list to DataManager with null as the second argument; a
 * failure changes no stored data here.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class GetArenaOpponent_ClientRequest : ClientRequestBaseClass<GetArenaOpponentResponse>
{
    private Action<GetArenaOpponentResponse> m_callback;

    public GetArenaOpponent_ClientRequest(Action<GetArenaOpponentResponse> callback)
    {
        this.m_callback = callback;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        GetArenaOpponentRequest request = new GetArenaOpponentRequest(0);
        List<Action> actionList = new List<Action>();

		this.sendRequest(request, actionList, true, m_callback);
    }

	protected override void receiveServerResponseCallBack(GetArenaOpponentResponse response){
        base.receiveServerResponseCallBack(response);

        if(response.result.IsGeneralSuccsess())
        {
            DataManager.Instance.setArenaOpponentList(response.opponentList, null);
        }
	}

}
