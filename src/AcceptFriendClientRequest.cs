/*
 * Sends an accept-friend request for one player key through the shared base send path. The
 * caller's action list and typed callback are passed on, and the override forwards to the base
 * hook only on a general success.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;


public class AcceptFriendClientRequest : ClientRequestBaseClass<AcceptFriendResponse>
{

    private List<Action> actionList;

    private int playerKey;

    private Action<AcceptFriendResponse> callBackWithParam;

    public AcceptFriendClientRequest(List<Action> list , int key , Action<AcceptFriendResponse> actionWithCallback ) {
        actionList = list;
        playerKey = key;
        callBackWithParam = actionWithCallback;
    }

    public void doGopSendRequest() {
        AcceptFriendRequest request = new AcceptFriendRequest(playerKey);
        // The caller's list is passed as is, so sendRequest appends its own forwarder action to
        // that same list object.
        sendRequest(request , actionList , true , callBackWithParam);
    }

    protected override void receiveServerResponseCallBack(AcceptFriendResponse response)
    {
        // On failure nothing is done here. The base still stores the response, and the typed
        // callback stays in the action list.
        if ( response.result.IsGeneralSuccsess() )
        {
			base.receiveServerResponseCallBack(response);
        }

    }
	
    void Start()
    {

    }

    void Update()
    {

    }
}
