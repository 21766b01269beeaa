/*
 * Asks the server to take the player out of their guild. On success the returned guild data is
 * merged into the cached guild container before resultCode is set and the base handler runs. The
 * static resultCode is shared by all instances and set on both outcomes. Failures also go to the
 * error handler.
 */
using UnityEngine;
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class LeaveGuildClientRequest : ClientRequestBaseClass<LeaveGuildResponse>
{
    public static GameOPResultCode resultCode;
    List<Action> actionList;
    Action<LeaveGuildResponse> callback;

    public LeaveGuildClientRequest(List<Action> ac, Action<LeaveGuildResponse> callback = null)
    {
        actionList = ac;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        LeaveGuildRequest request = new LeaveGuildRequest(0);
        sendRequest(request, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(LeaveGuildResponse response)
    {

        if (response.resultCode.IsGeneralSuccsess())
        {
            DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildContainer);
            resultCode = response.resultCode;
            base.receiveServerResponseCallBack(response);

        }
        else
        {
            resultCode = response.resultCode;
            handleResponseError();
        }
    }


    void Start()
    {

    }

    void Update()
    {

    }
}
