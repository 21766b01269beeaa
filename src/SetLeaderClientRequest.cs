/*
 * Asks the server to make the given hero the leader and returns the answer through the callback
 * passed to sendRequest. The override checks the result but updates no local data.
 */
using System;
using System.Collections.Generic;

public class SetLeaderClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.SetLeaderResponse> {
	
	
	public System.Action<Dorvimex.Game.Photon.Operations.SetLeaderResponse> callback;

	int heroId;

	public SetLeaderClientRequest(int heroId, Action<Dorvimex.Game.Photon.Operations.SetLeaderResponse> callback)
	{
		this.heroId = heroId;
		this.callback = callback;
	}
	
	public void doGopSendRequest()
	{
		Dorvimex.Game.Photon.Operations.SetLeaderRequest req = new Dorvimex.Game.Photon.Operations.SetLeaderRequest(heroId);
		// A fresh empty action list is passed together with the callback.
		sendRequest(req, new List<Action>(), true, callback);
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.SetLeaderResponse response)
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
