/*
 * Fetches the full mercenary list. On a general success it stores the list in
 * DataManager.allMercenaryData before running the base handler. On failure the stored list is left
 * as it was and handleResponseError runs.
 */
using System;
using System.Collections.Generic;

public class GetAllMercenaryClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.GetAllMercenaryResponse> {
	
	List<Action> mActionList;

	public GetAllMercenaryClientRequest(List<Action> actionList)
	{
		// The list is kept by reference and later handed to sendRequest.
		mActionList = actionList;
	}
	
	
	public void doGopSendRequest()
	{
		Dorvimex.Game.Photon.Operations.GetAllMercenaryRequest req = new Dorvimex.Game.Photon.Operations.GetAllMercenaryRequest(0);
		sendRequest(req, mActionList);
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.GetAllMercenaryResponse response)
	{
		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.resultCode))
		{
			//result is OK
			
			DataManager.Instance.allMercenaryData = response.mercenaryList;
			

			base.receiveServerResponseCallBack(response);
		}
		else
		{
			//result error 
			handleResponseError();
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
