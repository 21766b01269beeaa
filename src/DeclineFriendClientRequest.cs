/*
 * Declines friend requests from one or more players in a single server request, passing the
 * caller's action list and callback to the base send. The base receive handling runs only when the
 * server reports success, and failures are dropped here.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class DeclineFriendClientRequest : ClientRequestBaseClass<DeclineFriendResponse>
{
    List<Action> actionList;
    /// <summary>
    /// Holds every player key to decline, and the whole list goes into one request.
    /// </summary>
    List<int> playerKey;
    Action<DeclineFriendResponse> callBackWithParam;

    public DeclineFriendClientRequest(List<Action> list, List<int> key, Action<DeclineFriendResponse> actionWithCallback)
    {
        actionList = list;
        playerKey = key;
        callBackWithParam = actionWithCallback;
    }

    public void doGopSendRequest()
    {
        DeclineFriendRequest fr = new DeclineFriendRequest(playerKey);
        sendRequest(fr, actionList, true, callBackWithParam);
    }

    protected override void receiveServerResponseCallBack(DeclineFriendResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            base.receiveServerResponseCallBack(response);
        }
    }

    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
	
	}
}
