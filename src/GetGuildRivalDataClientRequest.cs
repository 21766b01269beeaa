/*
 * Fetches guild rival season data. On success, each round record's guild1 and guild2 are filled
 * from its guild1Data and guild2Data before the base handler runs. Every reply sets the static
 * resultCode shared by all instances. Failures go no further.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class GetGuildRivalDataClientRequest : ClientRequestBaseClass<GetGuildRivalDataResponse>
{
    public static GameOPResultCode resultCode;
    List<Action> actionList;
    Action<GetGuildRivalDataResponse> callback;

    public GetGuildRivalDataClientRequest(List<Action> ac, Action<GetGuildRivalDataResponse> callback = null)
    {
        actionList = ac;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        GetGuildRivalDataRequest request = new GetGuildRivalDataRequest(0);
        sendRequest(request, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(GetGuildRivalDataResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            // Done before the base call, so every round record is complete by the time it runs.
            foreach(RivalSingleRoundData data in response.seasonData.Values)
            {
                data.roundRecord.guild1 = data.roundRecord.guild1Data;
                data.roundRecord.guild2 = data.roundRecord.guild2Data;
            }

            resultCode = response.resultCode;
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            resultCode = response.resultCode;
        }
    }
}
