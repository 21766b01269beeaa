/*
 * Saves a guild dungeon checkpoint, with its start wave and stage id, to the server. Both outcomes
 * set the static resultCode, which every instance shares. Success then calls the base handler and
 * failure the error handler.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class SetGuildDungeonCheckPointClientRequest : ClientRequestBaseClass<SetGuildDungeonCheckPointResponse>
{
    public static GameOPResultCode resultCode;
    List<Action> actionList;
    int checkPoint;
    int startWave;
    string stageId;
    Action<SetGuildDungeonCheckPointResponse> callback;

    /// <summary>
    /// The id parameter becomes stageId, and all three values are sent unchanged in the order
    /// checkPoint, startWave, stageId.
    /// </summary>
    public SetGuildDungeonCheckPointClientRequest(int checkPoint, int startWave, string id, List<Action> ac, Action<SetGuildDungeonCheckPointResponse> callback = null)
    {
        actionList = ac;
        this.callback = callback;
        this.checkPoint = checkPoint;
        this.startWave = startWave;
        this.stageId = id;
    }

    public void doSendRequest()
    {
        SetGuildDungeonCheckPointRequest request = new SetGuildDungeonCheckPointRequest(checkPoint, startWave, stageId);
        sendRequest(request, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(SetGuildDungeonCheckPointResponse response)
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
