/*
 * Requests the condition gifts for a player key, handing both the action list and the optional
 * callback to sendRequest. The override runs the base handler only on a general success. The send
 * method here is named doSendRequest.
 */
using System;
using System.Collections.Generic;

public class GetConditionGiftClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.GetConditionGiftResponse> {
	
	int playerKey;
	List<Action> actionList;

	Action<Dorvimex.Game.Photon.Operations.GetConditionGiftResponse> callback;

	/// <summary>
	/// callback defaults to null, so callers may leave it out.
	/// </summary>
	public GetConditionGiftClientRequest(int key, List<Action> ac, Action<Dorvimex.Game.Photon.Operations.GetConditionGiftResponse> callback = null)
	{
		playerKey = key;
		actionList = ac;
		this.callback = callback;
	}
	
	public void doSendRequest()
	{
		Dorvimex.Game.Photon.Operations.GetConditionGiftRequest req = new Dorvimex.Game.Photon.Operations.GetConditionGiftRequest(playerKey);
		sendRequest(req, actionList, true, callback); 
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.GetConditionGiftResponse response)
	{
		// A failure skips the base handler and calls no error handler.
		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.result))
		{
			//result is OK
			
			base.receiveServerResponseCallBack(response);
		}
		else
		{
			//result error 
			
			return;
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
