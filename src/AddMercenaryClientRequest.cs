/*
 * Asks the server to add a hero as a mercenary, sending only the hero's id. On a general success
 * the returned hero replaces the stored reference and the base handler runs. On failure
 * handleResponseError runs instead and the base handler is skipped.
 */
using System;
using System.Collections.Generic;

public class AddMercenaryClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.AddMercenaryResponse>   {

	Dorvimex.Game.Entity.HeroDBEntity hero;
	int heroID;
	List<Action> mActionList;

	public AddMercenaryClientRequest(Dorvimex.Game.Entity.HeroDBEntity targetHero, List<Action> actionList)
	{
		hero = targetHero;
		mActionList = actionList;
	}

	public void doGopSendRequest()
	{
		// The id is read at send time, so the hero given to the constructor must still be non-null
		// when this is called.
		heroID = hero.heroId;

		Dorvimex.Game.Photon.Operations.AddMercenaryRequest req = new Dorvimex.Game.Photon.Operations.AddMercenaryRequest(heroID);

		sendRequest(req, mActionList, true);
	}

	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.AddMercenaryResponse response)
	{
		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.resultCode))
		{
			//result is OK
			hero = response.yourHero;
			// Only the hero field is replaced here, and the player's hero dictionary is left
			// unchanged.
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
