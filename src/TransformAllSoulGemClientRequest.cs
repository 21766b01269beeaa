/*
 * Converts all excess soul gems. The local operation runs first, and the request is sent with the
 * caller's action list only if it succeeds. The local result is shown as a text alert in both
 * cases.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class TransformAllSoulGemClientRequest : ClientRequestBaseClass<TranformAllExceedSoulGemResponse> 
{
	List<Action> actionList;

	public TransformAllSoulGemClientRequest(List<Action> ac){
		actionList = ac;
	}

	public void doGopSendRequest()
	{
		TranformAllExceedSoulGemGOP gop = new TranformAllExceedSoulGemGOP();

		gop.execute(DataManager.Instance.GetPlayerData);
		if(gop.result.IsGeneralSuccsess())
		{
			TranformAllExceedSoulGemRequest request = new TranformAllExceedSoulGemRequest(0);
			sendRequest (request , actionList, true);
			TextAlertSystem.Instance.Show(gop.result,1.5f) ;
		}
		else{
			TextAlertSystem.Instance.Show(gop.result,1.5f) ;
		}
	}

	protected override void receiveServerResponseCallBack(TranformAllExceedSoulGemResponse response) 
	{                                                          
		if(response.result.IsGeneralSuccsess()){
			base.receiveServerResponseCallBack(response);
		}
		else{
			// A server failure arrives after the local change was already applied. It triggers a
			// full data reload instead of the base handler.
			C2S_ErrorHandleing.ReloadAllData();
		}
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}
