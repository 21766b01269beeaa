/*
 * Fetches guild dungeon data from the server with the caller's actions and callback. Every reply,
 * success or failure, records its result code in the static resultCode. All instances share that
 * field, so it reflects whichever response arrived last. Failures also go to the error handler.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class GetGuildDungeonClientRequest : ClientRequestBaseClass<GetGuildDungeonResponse>
{
    public static GameOPResultCode resultCode;
    List<Action> actionList;
    Action<GetGuildDungeonResponse> callback;

    public GetGuildDungeonClientRequest(List<Action> ac, Action<GetGuildDungeonResponse> callback = null)
    {
        actionList = ac;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        // The request is built with a constant 0; no caller input is sent.
        GetGuildDungeonRequest request = new GetGuildDungeonRequest(0);
        sendRequest(request, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(GetGuildDungeonResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            resultCode = response.resultCode;
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            resultCode = response.resultCode;
            handleResponseError();
        }
    }
}
