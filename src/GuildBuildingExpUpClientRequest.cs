/*
 * Sends an experience increase for one guild building. On success the returned guild data is
 * merged into the player's cached guild container before the base handler runs, so the cache is
 * updated by then. Both outcomes set the static resultCode shared by all instances, and failures
 * also go to the error handler.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class GuildBuildingExpUpClientRequest : ClientRequestBaseClass<GuildBuildingExpUpResponse>
{
    public static GameOPResultCode resultCode;
    List<Action> actionList;
    int exp;
    int buildingId;
    Action<GuildBuildingExpUpResponse> callback;

    public GuildBuildingExpUpClientRequest(int exp ,int buildingId, List<Action> ac, Action<GuildBuildingExpUpResponse> callback = null)
    {
        actionList = ac;
        this.callback = callback;
        this.exp = exp;
        this.buildingId = buildingId;
    }

    public void doSendRequest()
    {
        // Arguments go in the same order the constructor takes them: exp, then buildingId.
        GuildBuildingExpUpRequest request = new GuildBuildingExpUpRequest(exp,buildingId);
        sendRequest(request, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(GuildBuildingExpUpResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            resultCode = response.resultCode;
            DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildContainer);
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            resultCode = response.resultCode;
            handleResponseError();
        }
    }
}
