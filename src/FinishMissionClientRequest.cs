/*
 * Completes one or more missions in one request. doGopSendRequest first runs
 * FinishMissionGOP.check on every id against local data, and any failure blocks sending and shows
 * an alert. After a general-success reply, each mission id returned by the server is executed
 * locally and the base handler runs; otherwise handleResponseError runs. The resultCode field is
 * shared by both passes and ends up holding the last check or execute result.
 */
using System;
using System.Collections.Generic;

public class FinishMissionClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.FinishMissionResponse> {

	public Dorvimex.Game.Utilities.GameOPResultCode resultCode;
	private List<int> missionId = new List<int>();
	List<Dorvimex.Game.Entity.ItemDBEntity> items = new List<Dorvimex.Game.Entity.ItemDBEntity>();
	Action<Dorvimex.Game.Photon.Operations.FinishMissionResponse> callback;

	public FinishMissionClientRequest(List<int> missionId, Action<Dorvimex.Game.Photon.Operations.FinishMissionResponse> callback)
	{
		// Keeps the caller's list itself rather than a copy, so changes made to it before sending
		// alter what is checked and sent.
		this.missionId = missionId;
		this.callback = callback;
	}
	
	public void doGopSendRequest()
	{
		// result starts as Success and takes every failing code, so after the loop it holds the
		// last failure. For example, ids 1, 2 and 3 where the checks for 2 and 3 fail leave 3's
		// code. Every id is checked even after a failure.
		Dorvimex.Game.Utilities.GameOPResultCode result = Dorvimex.Game.Utilities.GameOPResultCode.Success;
		items.Clear();

		foreach(int i in missionId)
		{
			Dorvimex.Game.Entity.FinishMissionGOP gopMission = new Dorvimex.Game.Entity.FinishMissionGOP(i);
			
			resultCode = gopMission.check(DataManager.Instance.GetPlayerData);
			
			if(!Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(resultCode))
			{
				result = resultCode;
			}
		}
		
		if(!Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(result))
		{
			TextAlertSystem.Instance.Show(result, 1.5f);
			return;
		}
		
		Dorvimex.Game.Photon.Operations.FinishMissionRequest req = new Dorvimex.Game.Photon.Operations.FinishMissionRequest(missionId);
		List<Action> nextActionList = new List<Action>();
		
		// An empty follow-up list is passed, and the callback is given by name so the other
		// optional arguments keep their defaults.
		sendRequest(req, nextActionList, withDataCallback: callback);
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.FinishMissionResponse response)
	{
		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.result))
		{
			// Loops over the ids in the reply rather than those sent, so local state follows what
			// the server accepted.
			foreach(int i in response.missionId)
			{
				Dorvimex.Game.Entity.FinishMissionGOP gopMission = new Dorvimex.Game.Entity.FinishMissionGOP(i);
				resultCode = gopMission.execute(DataManager.Instance.GetPlayerData);
			}
			
			base.receiveServerResponseCallBack(response);
		}
		else
		{
			//result error 
			handleResponseError();
			return;
		}
	}
}
