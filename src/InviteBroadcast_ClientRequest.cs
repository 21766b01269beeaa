/*
 * Broadcasts an invite limited by a player level and passes the caller's optional callback to
 * sendRequest with no action list. The base response handling runs only for a successful result. A
 * failed result returns at once, so the base handling is skipped for it. The empty Start and
 * Update methods do nothing.
 */
using UnityEngine;
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class InviteBroadcast_ClientRequest : ClientRequestBaseClass<InviteBroadcastResponse> {


	private Action<InviteBroadcastResponse> callback;
	private int playerLevelLimit;
	public InviteBroadcast_ClientRequest(int playerLevelLimit, Action<InviteBroadcastResponse> callback = null)
	{
		this.playerLevelLimit = playerLevelLimit;
		this.callback = callback;
	}

	public void doSendRequest()
	{
		InviteBroadcastRequest request = new InviteBroadcastRequest(playerLevelLimit);

		this.sendRequest(request, null, true, callback);
	}

	protected override void receiveServerResponseCallBack(InviteBroadcastResponse response)
	{
		if(response.result.IsGeneralSuccsess())
		{
            base.receiveServerResponseCallBack(response);
		}
		else
		{
            return;
		}
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}
