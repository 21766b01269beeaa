/*
 * Asks the server to pass guild leadership to the member with the given player key. On success the
 * returned guild data is merged into the player's cached guild container both before and after the
 * base handler call. Failed replies return without error handling or base handling.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class TransferGuildMasterClientRequest : ClientRequestBaseClass<TransferGuildMasterResponse>
{
    List<Action> actionList;
    int playerKey;
    Action<TransferGuildMasterResponse> callback;

    public TransferGuildMasterClientRequest(int key, List<Action> ac, Action<TransferGuildMasterResponse> callback = null)
    {
        playerKey = key;
        actionList = ac;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        TransferGuildMasterRequest request = new TransferGuildMasterRequest(playerKey);
        sendRequest(request, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(TransferGuildMasterResponse response)
    {

        if (response.resultCode.IsGeneralSuccsess())
        {
            // Merging before the base call means the container is already updated while that call
            // runs.
            DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildCotainer);
            base.receiveServerResponseCallBack(response);
            DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildCotainer);
        }
        else
        {
            return;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
