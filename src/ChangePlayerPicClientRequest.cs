/*
 * Changes the player's picture and frame. It applies the change locally first through
 * ChangePlayerPicGOP and sends the request only if that step succeeds. A local failure is shown
 * through TextAlertSystem and nothing is sent. If the server later rejects the change, all data is
 * reloaded so the local copy matches the server again.
 */
using System;
using System.Collections.Generic;

public class ChangePlayerPicClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.ChangePlayerPicResponse> {
	
	string picName;
	string frameName;

	Action<Dorvimex.Game.Photon.Operations.ChangePlayerPicResponse> callback;
	
	public ChangePlayerPicClientRequest(string playerPic, string playerFrame, Action<Dorvimex.Game.Photon.Operations.ChangePlayerPicResponse> callback)
	{
		picName = playerPic;
		frameName = playerFrame;
		this.callback = callback;
	}
	
	public void doGopSendRequest()
	{
		Dorvimex.Game.Entity.ChangePlayerPicGOP gopChangePic = new Dorvimex.Game.Entity.ChangePlayerPicGOP(picName, frameName);
		
		// The GOP changes live player data before the server replies, so the change is visible
		// locally at once.
		gopChangePic.execute(DataManager.Instance.GetPlayerData);
		
		if(!Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(gopChangePic.result))
		{
			TextAlertSystem.Instance.Show(gopChangePic.result, 1.5f);
			return;
		}
		
		Dorvimex.Game.Photon.Operations.ChangePlayerPicRequest req = new Dorvimex.Game.Photon.Operations.ChangePlayerPicRequest(picName, frameName);

		sendRequest(req, new List<Action>(), true, callback);
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.ChangePlayerPicResponse response)
	{

		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.result))
		{

		}
		else
		{
			// The reload fetches the server's state afresh, which replaces the locally applied
			// picture and frame.
			C2S_ErrorHandleing.ReloadAllData();
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
