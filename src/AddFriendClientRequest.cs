/*
 * Sends a friend request for one player key and lets the base class handle the reply only when the
 * server reports success. The action list and the callback are stored at construction and passed
 * unchanged to sendRequest.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class AddFriendClientRequest : ClientRequestBaseClass<AddFriendResponse>
{
    private List<Action> actionList;
    private int playerKey;
    private Action<AddFriendResponse> callBackWithParam;

    public AddFriendClientRequest(List<Action> list, int key, Action<AddFriendResponse> actionWithCallback)
    {
        actionList = list;
        playerKey = key;
        callBackWithParam = actionWithCallback;
    }

    public void doGopSendRequest()
    {
        AddFriendRequest fr = new AddFriendRequest(playerKey);
        sendRequest(fr, actionList, true, callBackWithParam);
    }

    protected override void receiveServerResponseCallBack(AddFriendResponse response)
    {
        // A failed result skips the base handling entirely, and no error handler is called from
        // here.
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
