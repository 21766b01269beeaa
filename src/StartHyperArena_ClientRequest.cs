/*
 * Starts the hyper arena for the player, with the caller's action in the action list and no
 * callback. On success the base handling runs first. Then the player record is replaced with the
 * server's copy, marked as in the hyper arena, and given the returned defence team under
 * HyperArenaDefence. A failed reply calls handleResponseError and skips the base handling. The
 * empty Start and Update methods do nothing.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex;
using UnityEngine;

public class StartHyperArena_ClientRequest : ClientRequestBaseClass<StartingHyperArenaResponse>
{
    
    private Action m_callback;

    public StartHyperArena_ClientRequest(Action callback)
    {
        this.m_callback = callback;
    }

    public void doGopSendRequest()
    {
        StartingHyperArenaRequest request = new StartingHyperArenaRequest(0);

        List<Action> actionList = new List<Action>();

        actionList.Add(m_callback);

        this.sendRequest(request, actionList, true, null);
    }

    protected override void receiveServerResponseCallBack(StartingHyperArenaResponse response)
    {
        if(response.result.IsGeneralSuccsess())
        {
            base.receiveServerResponseCallBack(response);
            DataManager.Instance.GetPlayerData.playerDBEntity = response.playerDBEntity;
            DataManager.Instance.GetPlayerData.playerDBEntity.isHyperArena = true;
            DataManager.Instance.GetPlayerData.setHeroTeam(Dorvimex.Game.Entity.HeroTeamType.HyperArenaDefence, response.arenaDefendTeam);

            //發石頭
            if(!DataManager.Instance.GetPlayerData.itemDictionary.ContainsKey(response.gainTalent.itemId))
            {
                DataManager.Instance.GetPlayerData.itemDictionary.Add(response.gainTalent.itemId, response.gainTalent);
            }
            else
            {
                DataManager.Instance.GetPlayerData.itemDictionary[response.gainTalent.itemId].quantity += response.gainTalent.quantity;
            }

        }
        else
        {
            this.handleResponseError();
            return;
        }

    }


    void Start()
    {

    }

    void Update()
    {

    }
}
