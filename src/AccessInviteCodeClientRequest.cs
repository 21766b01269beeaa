/*
 * Redeems an inviter code with the server. On success, the returned gift item is added to the
 * local player data before the response is handed on.
 */
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class AccessInviteCodeClientRequest : ClientRequestBaseClass<AcceptInviterCodeResponse>
{

    private List<Action> actionList;

    private string inviteCode;

    private Action<AcceptInviterCodeResponse> callback;

    public AccessInviteCodeClientRequest(string code,List<Action> ac , Action<AcceptInviterCodeResponse> action) {
        actionList = ac;
        inviteCode = code;
        callback = action;
    }

    public void doGopSendRequest() {
        AcceptInviterCodeRequest request = new AcceptInviterCodeRequest(inviteCode);
        sendRequest(request , actionList, true , callback);
    }

    protected override void receiveServerResponseCallBack(AcceptInviterCodeResponse response)
    {
        if ( response.result.IsGeneralSuccsess() )
        {
            // The gift is granted locally from the response's item id, quantity and point
            // quantity. The GainItemGOP result is not checked.
            GainItemGOP deliverItem = new GainItemGOP(response.giftItem.itemId, response.giftItem.quantity, response.giftItem.quantityPoint); 
            deliverItem.execute(DataManager.Instance.GetPlayerData);
		} 
        // Runs for success and failure alike, so the base hook always sees the response.
        base.receiveServerResponseCallBack(response);
    }

    void Start() {

    }

    void Update() {

    }
}
