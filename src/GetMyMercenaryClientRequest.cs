/*
 * Fetches the player's mercenary heroes and copies each one over the matching entry in the
 * player's hero dictionary. The whole returned dictionary is also kept in the static res field,
 * which every instance shares. The base handler runs whatever the outcome.
 */
using System;
using System.Collections.Generic;

public class GetMyMercenaryClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.GetYourMercenaryResponse> {
	
	public static Dictionary<int, Dorvimex.Game.Entity.HeroDBEntity> res;
	List<Action> mActionList;

	public GetMyMercenaryClientRequest(List<Action> actionList)
	{
		mActionList = actionList;
	}
	
	
	public void doGopSendRequest()
	{
		Dorvimex.Game.Photon.Operations.GetYourMercenaryRequest req = new Dorvimex.Game.Photon.Operations.GetYourMercenaryRequest(0);
		sendRequest(req, mActionList);
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.GetYourMercenaryResponse response)
	{
		//將hero列表內hire資料更新
		foreach(Dorvimex.Game.Entity.HeroDBEntity h in response.yourHeroes.Values)
		{
			// Checked per hero: an id missing from the dictionary calls handleResponseError for
			// that hero and is not added, and the loop goes on. For example, two unknown heroes
			// give two calls.
			if(DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(h.heroId))
			{
				DataManager.Instance.GetPlayerData.heroDictionary[h.heroId] = h;
			}
			else
			{
				handleResponseError();
			}
		}
		res = response.yourHeroes;
		base.receiveServerResponseCallBack(response);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
