/*
 * Requests a leader list of the given count and hands the reply to the caller's callback through
 * sendRequest. The override checks the result but stores nothing locally.
 */
using System;
using System.Collections.Generic;

public class GetLeaderListClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.GetLeaderListResponse> {
	int count;
	

	public System.Action<Dorvimex.Game.Photon.Operations.GetLeaderListResponse> callback;
	
	public GetLeaderListClientRequest(int count, Action<Dorvimex.Game.Photon.Operations.GetLeaderListResponse> callback)
	{
		// Stored as given and passed straight into the request.
		this.count = count;
		this.callback = callback;
	}
	
	public void doGopSendRequest()
	{
		Dorvimex.Game.Photon.Operations.GetLeaderListRequest req = new Dorvimex.Game.Photon.Operations.GetLeaderListRequest(count);
		sendRequest(req, new List<Action>(), true, callback);
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.GetLeaderListResponse response)
	{
		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.resultCode))
		{
			
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
