/*
 * Requests the guild building data and records the result code of the latest response in a static
 * field. The field is set before either the base handling or the error handler runs.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class GetGuildBuildingClientRequest : ClientRequestBaseClass<GetGuildBuildingResponse>
{
    /// <summary>
    /// Shared by all instances, it holds the result code of whichever response arrived last,
    /// successful or not.
    /// </summary>
    public static GameOPResultCode resultCode;
    List<Action> actionList;
    Action<GetGuildBuildingResponse> callback;

    public GetGuildBuildingClientRequest(List<Action> ac, Action<GetGuildBuildingResponse> callback = null)
    {
        actionList = ac;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        GetGuildBuildingRequest fr = new GetGuildBuildingRequest(0);
        sendRequest(fr, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(GetGuildBuildingResponse response)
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
            return;
        }
    }
}
