/*
 * Fetches one exchange entry by main id and stores the returned database row in the player's
 * exchange table.
 */
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using System;

public class AquireExceptionExchangeDataClientRequest : ClientRequestBaseClass<AquireExceptionExchangeDataResponse>
{
    int mainId;
    Action<AquireExceptionExchangeDataResponse> callback;
    public AquireExceptionExchangeDataClientRequest(int mainId, Action<AquireExceptionExchangeDataResponse> callback)
    {
        this.mainId = mainId;
        this.callback = callback;
    }

    public void doGopSendRequest()
    {
        AquireExceptionExchangeDataRequest request = new AquireExceptionExchangeDataRequest(mainId);
        // A fresh empty list is used, so the base's forwarder is the only action attached to this
        // request.
        sendRequest(request, new List<System.Action>(), true, callback);
    }

    protected override void receiveServerResponseCallBack(AquireExceptionExchangeDataResponse response)
    {
        // No result check is made: the entry at key response.mainId is written with whatever
        // dbData the response carries.
        DataManager.Instance.GetPlayerData.exExchangeTable[response.mainId] = response.dbData;
        base.receiveServerResponseCallBack(response);

    }
}
