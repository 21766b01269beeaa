/*
 * Fetches a guild's info with hero data for the given guild key. The static resultCode, shared by
 * all instances, is set from every reply. Only successful replies reach the base handler. Failures
 * are recorded without calling the error handler, so they show only through resultCode.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class GetGuildInfoWithHeroClientRequest : ClientRequestBaseClass<GetGuildInfoWithHeroResponse>
{
    public static GameOPResultCode resultCode;
    List<Action> actionList;
    int guildKey;
    Action<GetGuildInfoWithHeroResponse> callback;


    public GetGuildInfoWithHeroClientRequest(int guildKey, List<Action> ac, Action<GetGuildInfoWithHeroResponse> callback = null)
    {
        actionList = ac;
        this.guildKey = guildKey;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        GetGuildInfoWithHeroRequest request = new GetGuildInfoWithHeroRequest(guildKey);
        sendRequest(request, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(GetGuildInfoWithHeroResponse response)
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
