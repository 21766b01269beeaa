/*
 * Starts a hyper arena fight against one defender. The constructor builds the SummitPVPFightData
 * from both teams, converting each flat hero list into the nested list form the fight data holds.
 * DoGOP_SendRequest runs only the check step of HyperArenaFightGOP and sends the request if it
 * passes; otherwise it shows an alert. The GOP's execute step runs only once the server reports
 * success, and the successful reply is kept in the public response field.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex;
using UnityEngine;

public class HyperArenaStartFight_ClientRequest : ClientRequestBaseClass<HyperArenaStartFightResponse>
{
    private HeroTeamDBEntity yourHeroTeam;

    private PlayerSummitArenaData defenderData;
    private Action<HyperArenaStartFightResponse> callback;

    /// <summary>
    /// The constructor fills this fully: enemy data, both hero line-ups and the player's team.
    /// </summary>
    public SummitPVPFightData fightData;
    public HyperArenaStartFightResponse response;

    public HyperArenaStartFight_ClientRequest(HeroTeamDBEntity yourHeroTeam, PlayerSummitArenaData defenderData, Action<HyperArenaStartFightResponse> callback)
    {
        this.yourHeroTeam = yourHeroTeam;
        this.defenderData = defenderData;
        this.fightData = new SummitPVPFightData() { enemyData = defenderData };
        this.callback = callback;

        fightData.enemyHeroes = SummitPVPFightData.convertListOfHeroDBEntity_to_ListOfListOfHeroDBEntity(defenderData.heroTeam);
        fightData.playerHeroes = SummitPVPFightData.convertListOfHeroDBEntity_to_ListOfListOfHeroDBEntity(yourHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, true));

        fightData.playerHeroTeam = yourHeroTeam;

    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        HyperArenaFightGOP gop = new HyperArenaFightGOP(yourHeroTeam);
        // Only check is called here, so the player data is not changed before the server agrees.
        GameOPResultCode gopResult = gop.check(DataManager.Instance.GetPlayerData);

        if (gopResult.IsGeneralSuccsess())
        {
            HyperArenaStartFightRequest request = new HyperArenaStartFightRequest(yourHeroTeam, defenderData);

            List<Action> actionList = new List<Action>();
			this.sendRequest(request, actionList, true, callback);


        }
        else
        {
            // The failed check's code is shown as an alert with 1.5 passed as its duration, and no
            // request is sent.
            TextAlertSystem.Instance.Show(gopResult, 1.5f);
        }

    }

	protected override void receiveServerResponseCallBack(HyperArenaStartFightResponse response){
        base.receiveServerResponseCallBack(response);
        
        if(response.result.IsGeneralSuccsess())
        {

            HyperArenaFightGOP gop = new HyperArenaFightGOP(yourHeroTeam);
            gop.execute(DataManager.Instance.GetPlayerData);
        }
        else
        {
            // On failure the method returns before storing the reply, so response keeps its
            // earlier value, which is null if no fight has succeeded.
            this.handleResponseError();
            return;
        }
        this.response = response;
	}

}
