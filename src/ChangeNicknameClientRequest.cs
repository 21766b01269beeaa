/*
 * Sends a nickname change together with the change count this change would reach, which is worked
 * out when the request is built. The reply reaches the caller through the callback passed to
 * sendRequest, and the override makes no local change.
 */
using System;
using System.Collections.Generic;

public class ChangeNicknameClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.ChangeNickNameResponse> {
	string nickName;
	int count;
	
	public System.Action<Dorvimex.Game.Photon.Operations.ChangeNickNameResponse> callback;
	public ChangeNicknameClientRequest(string nickName, Action<Dorvimex.Game.Photon.Operations.ChangeNickNameResponse> callback)
	{
		this.nickName = nickName;
		// Stored changeNickNameCount plus one, read at construction. For example, a stored 2 sends
		// 3. Building the request therefore needs the player data to be loaded.
		count = DataManager.Instance.GetPlayerData.playerDBEntity.changeNickNameCount+1;
		this.callback = callback;
	}
	
	public void doGopSendRequest()
	{
		Dorvimex.Game.Photon.Operations.ChangeNickNameRequest req = new Dorvimex.Game.Photon.Operations.ChangeNickNameRequest(nickName, count);
		sendRequest(req, new List<Action>(), true, callback);
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.ChangeNickNameResponse response)
	{
		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.result))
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
