/*
 * Starts an arena fight in two phases. Before sending, an ArenaFightGOP is checked against the
 * local player data; a failed check is shown through TextAlertSystem and no request goes out. When
 * the server answers with success, a new ArenaFightGOP executes on the same data and the reply is
 * stored in the public response field. On failure, handleResponseError runs instead. fightData is
 * filled from the chosen team and defender at construction, with isAttackerWin false.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;

public class ArenaStartFight_ClientRequest : ClientRequestBaseClass<ArenaStartFightResponse>
{

    HeroTeamDBEntity yourHeroTeam = null;

    PlayerArenaData defenderData = null;

    System.Action<ArenaStartFightResponse> callback ;

    public ArenaFightData fightData = null;

    public ArenaStartFightResponse response = null;

    public ArenaStartFight_ClientRequest(HeroTeamDBEntity yourHeroTeam, PlayerArenaData defenderData, System.Action<ArenaStartFightResponse> callback)
    {
        
        this.yourHeroTeam = yourHeroTeam;
        this.defenderData = defenderData;

        this.callback = callback;

        // Built in the constructor, so callers can read the team and defender from fightData
        // before any response exists.
        this.fightData = new ArenaFightData() { enemyData = defenderData, isAttackerWin = false, playerHeroTeam = yourHeroTeam };

    }

    /// <summary>
    /// 送出Request
    /// </summary>
    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {

        ArenaFightGOP gop = new ArenaFightGOP(yourHeroTeam);
        GameOPResultCode check = gop.check(DataManager.Instance.GetPlayerData);

        if (check.IsGeneralSuccsess())
        {
            // 比對是否能有這次行動
            ArenaStartFightRequest request = new ArenaStartFightRequest(yourHeroTeam, defenderData);

            // An empty list is sent rather than null; nothing is added to it before sending.
            List<Action> receiverCallbackFuncs = new List<Action>();

            sendRequest(request, receiverCallbackFuncs, true, callback);
        }
        else
        {
            TextAlertSystem.Instance.Show(check, 1.5f);
        }

    }

    protected override void receiveServerResponseCallBack(ArenaStartFightResponse response)
    {
        base.receiveServerResponseCallBack(response);

        if (response.result.IsGeneralSuccsess())
        {
            // A fresh GOP performs the change; the instance used for the earlier check in
            // DoGOP_SendRequest is not kept.
            ArenaFightGOP gop = new ArenaFightGOP(yourHeroTeam);
            gop.execute(DataManager.Instance.GetPlayerData);
        }
        else
        {
            handleResponseError();
            // Returning early leaves the response field as it was (null for a new request), so it
            // is set only after a successful execute.
            return;
        }

        this.response = response;
    }

}
