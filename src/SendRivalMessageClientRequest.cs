/*
 * Posts a rival message to the server. Every reply sets the static resultCode shared by all
 * instances. Only successes reach the base handler, and failures are recorded without error
 * handling.
 */
using UnityEngine;
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class SendRivalMessageClientRequest : ClientRequestBaseClass<SendRivalMessageResponse>
{
    public static GameOPResultCode resultCode;
    List<Action> actionList;
    Action<SendRivalMessageResponse> callback;
    /// <summary>
    /// Starts as an empty string, but the constructor always overwrites it with its argument, which
    /// may be null.
    /// </summary>
    string message = string.Empty;

    public SendRivalMessageClientRequest(string message, List<Action> ac, Action<SendRivalMessageResponse> callback = null)
    {
        actionList = ac;
        this.callback = callback;
        this.message = message;
    }

    public void doSendRequest()
    {
        SendRivalMessageRequest request = new SendRivalMessageRequest(message);
        sendRequest(request, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(SendRivalMessageResponse response)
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
