/*
 * Claims the daily bonus for a given year, month and day. The local GetDailyBonusGOP runs first,
 * and its success only sets getNormal. The request is sent whatever that local result was. On
 * reply, a failed result triggers handleResponseError, and the base handler runs in both cases.
 */
using System;
using System.Collections.Generic;

public class GetDailyBonusClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.GetDailyBonusResponse> {
	
	public static bool isVip = false;
	int year;
	int month;
	int day;

	Action<Dorvimex.Game.Photon.Operations.GetDailyBonusResponse> callback;
	
	bool getNormal = false;
	bool getVIP = false;

	public GetDailyBonusClientRequest(int mYear, int mMonth, int mDay, Action<Dorvimex.Game.Photon.Operations.GetDailyBonusResponse> callback)
	{
		year = mYear;
		month = mMonth;
		day = mDay;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		Dorvimex.Game.Entity.GetDailyBonusGOP gopDaily = new Dorvimex.Game.Entity.GetDailyBonusGOP(year, month, day);
		// This changes live player data before the server answers, so the local claim is applied
		// even if the server later refuses.
		gopDaily.execute(DataManager.Instance.GetPlayerData);
		
		if(Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(gopDaily.result))
		{
			getNormal = true;
		}

		Dorvimex.Game.Photon.Operations.GetDailyBonusRequest req = new Dorvimex.Game.Photon.Operations.GetDailyBonusRequest(year, month, day);
		sendRequest(req, new List<Action>(),true, callback);
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.GetDailyBonusResponse response)
	{
		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.result))
		{
			
		}
		else
		{
			handleResponseError();
		}
		
		// Placed outside the if/else, so it runs after success and after error handling alike.
		base.receiveServerResponseCallBack(response);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
