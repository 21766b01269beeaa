/*
 * Asks the server to remove the member with the given player key from the guild. Successful
 * replies go to the base handler and failures to the error handler. No cached guild data is
 * changed here.
 */
using UnityEngine;
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class KickMemberClientRequest : ClientRequestBaseClass<KickMemberResponse>
{
    int playerKey;
    List<Action> actionList;
    Action<KickMemberResponse> callback;

    public KickMemberClientRequest(int key, List<Action> ac, Action<KickMemberResponse> callback = null)
    {
        playerKey = key;
        actionList = ac;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        KickMemberRequest request = new KickMemberRequest(playerKey);
        sendRequest(request, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(KickMemberResponse response)
    {
        
        if (response.resultCode.IsGeneralSuccsess())
        {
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
