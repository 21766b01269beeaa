/*
 * Sends a join request for the guild with the given key. On success the returned guild data is
 * merged into the player's cached guild container before the base handler runs. Failures go to the
 * error handler.
 */
using UnityEngine;
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class RequestJoinClientRequest : ClientRequestBaseClass<RequestForJoinGuildResponse>
{
    int guildKey;
    List<Action> actionList;
    Action<RequestForJoinGuildResponse> callback;

    public RequestJoinClientRequest(int key, List<Action> ac,Action<RequestForJoinGuildResponse> callback = null)
    {
        guildKey = key;
        actionList = ac;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        RequestForJoinGuildRequest request = new RequestForJoinGuildRequest (guildKey);
        sendRequest(request, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(RequestForJoinGuildResponse response)
    {

        if (response.resultCode.IsGeneralSuccsess())
        {

            DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildContainer);
            base.receiveServerResponseCallBack(response);

        }
        else
        {
            handleResponseError();
        }
    }


    void Start()
    {

    }

    void Update()
    {

    }
}
