/*
 * Fetches rival messages, building the request with a constant 0. Every reply sets the static
 * resultCode, which all instances share. Only successes reach the base handler, and failures are
 * recorded without error handling.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class GetRivalMessageClientRequest : ClientRequestBaseClass<GetRivalMessageResponse>
{
    public static GameOPResultCode resultCode;
    List<Action> actionList;
    Action<GetRivalMessageResponse> callback;

    public GetRivalMessageClientRequest(List<Action> ac, Action<GetRivalMessageResponse> callback = null)
    {
        actionList = ac;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        GetRivalMessageRequest request = new GetRivalMessageRequest(0);
        sendRequest(request, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(GetRivalMessageResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            resultCode = response.resultCode;
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            resultCode = response.resultCode;
        }
    }
}
