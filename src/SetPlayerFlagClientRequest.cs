/*
 * Sends a player flag to the server only when it is new. A null or empty id returns at once, and a
 * flag the player already has is not sent again. Before sending,
 * CheckTutorialWhenSetPlayerFlag_GOP runs against local data. A failed reply calls
 * handleResponseError.
 */
using Dorvimex.Game.Utilities;
using UnityEngine;

public class SetPlayerFlagClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.SetPlayerFlagResponse>
{
	
	private string flagId = string.Empty;
	
	public SetPlayerFlagClientRequest(string flagId)
	{
		this.flagId = flagId;
	}

	public void doGopSendRequest()
	{
		if(flagId == null || flagId == string.Empty)
		{

			return;
		}
		//如果尚未擁有該flag，則送出SetFlagRequest
		if(!DataManager.Instance.GetPlayerData.hasFlag(flagId))
		{
			//如果是送出HowToUse相關等flag，開始檢查教學次數
			{
				// No condition guards this block, so the GOP runs for every flag not yet owned.
				Dorvimex.Game.Entity.CheckTutorialWhenSetPlayerFlag_GOP gop = new global::Dorvimex.Game.Entity.CheckTutorialWhenSetPlayerFlag_GOP(flagId);
				gop.execute(DataManager.Instance.GetPlayerData);
			}

			Dorvimex.Game.Photon.Operations.SetPlayerFlagRequest req = new Dorvimex.Game.Photon.Operations.SetPlayerFlagRequest(flagId);
			// No follow-up actions and no callback are passed, so nothing here waits on the reply.
			sendRequest(req, null, false, null);
		}
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.SetPlayerFlagResponse response)
	{
		if (!Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.resultCode))
		{

			handleResponseError();
			return; 
		}
	}

	/// <summary>
	/// Builds a new request for a fixed flag id and sends it. doGopSendRequest itself skips sending
	/// if the flag is already owned.
	/// </summary>
	void howToUse(){
		string flagId = "EquipTutorial_1";
		bool result = DataManager.Instance.GetPlayerData.hasFlag(flagId);
		SetPlayerFlagClientRequest req = new SetPlayerFlagClientRequest(flagId);
		req.doGopSendRequest();
	}

	void Start () {
		
	}
	
	void Update () {
		
	}
}
