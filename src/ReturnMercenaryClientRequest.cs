/*
 * Brings a hero back from mercenary service. On a general success it replaces the hero with the
 * server's copy and records two income figures in static fields. It then grants response.totalGold
 * as gold through GainItemGOP before running the base handler. On failure it calls
 * handleResponseError.
 */
using System;
using System.Collections.Generic;

public class ReturnMercenaryClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.ReturnMercenaryResponse> {
	
	public static int timeIncome;
	public static int hireIncome;
	Dorvimex.Game.Entity.HeroDBEntity hero;
	int heroID;
	List<Action> mActionList;
	
	public ReturnMercenaryClientRequest(Dorvimex.Game.Entity.HeroDBEntity targetHero, List<Action> actionList)
	{
		hero = targetHero;
		mActionList = actionList;
	}
	
	public void doGopSendRequest()
	{
		// The id is read at send time, so the hero must be non-null when this is called.
		heroID = hero.heroId;

		
		Dorvimex.Game.Photon.Operations.ReturnMercenaryRequest req = new Dorvimex.Game.Photon.Operations.ReturnMercenaryRequest(heroID);
		sendRequest(req, mActionList, true);
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.ReturnMercenaryResponse response)
	{
		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.resultCode))
		{
			//result is OK
			hero = response.yourHero;
			// timeIncome comes from the hero using the synchronized current time, and hireIncome
			// is read from the hero. Both are static, so each success overwrites the earlier
			// values. Neither feeds the gold grant, which uses totalGold alone.
			timeIncome = hero.mercenaryReturnGoldByTime(DataManager.Instance.GetPlayerData.synchronizedNowTime);
			hireIncome = hero.mercenaryGoldValue;

			Dorvimex.Game.Entity.GainItemGOP gopGold = new Dorvimex.Game.Entity.GainItemGOP(Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_GOLD_ID, response.totalGold, 0f);
			gopGold.execute(DataManager.Instance.GetPlayerData);

			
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
