/*
 * Sends a leaderboard request for one key along with the caller's callback. The response handler
 * changes no local data, so the callback passed to sendRequest is the only consumer of the result.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class XOpGetLeaderBoard_ClientRequest : ClientRequestBaseClass<XOpGetLeaderBoardResponse> 
{
	public int xopKey;

	public Action<XOpGetLeaderBoardResponse> callback;

	public XOpGetLeaderBoard_ClientRequest(int xopKey, Action<XOpGetLeaderBoardResponse> callback){
		this.xopKey = xopKey;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		XOpGetLeaderBoardRequest request = new XOpGetLeaderBoardRequest(xopKey);
		sendRequest (request, null, true, callback);
	}

	protected override void receiveServerResponseCallBack(XOpGetLeaderBoardResponse response) 
	{
        PlayerData data = DataManager.Instance.GetPlayerData;
        if (response.resultCode.IsGeneralSuccsess())
        {
        }
	}
}
