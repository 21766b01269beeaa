/*
 * Looks up guilds by name on the server. On a successful reply the returned guild map is kept in
 * guildDataDic before the base handler runs. Failed replies go to the error handler.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class GetGuildByNameClientRequest : ClientRequestBaseClass<GetGuildInfoByNameResponse>
{
    /// <summary>
    /// Null until a successful response arrives; each later success replaces it wholesale.
    /// </summary>
    public Dictionary<int, GuildContainer> guildDataDic;
    string guildName;
    List<Action> actionList;
    Action<GetGuildInfoByNameResponse> callback;

    public GetGuildByNameClientRequest(string name, List<Action> ac, Action<GetGuildInfoByNameResponse> callback = null)
    {
        guildName = name;
        actionList = ac;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        GetGuildInfoByNameRequest request = new GetGuildInfoByNameRequest(guildName);
        sendRequest(request, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(GetGuildInfoByNameResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            guildDataDic = response.guildDataDic;
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            handleResponseError();
        }
    }
}
