/*
 * Buys an exchange entry by main id. The server does the purchase; on success the client updates
 * its exchange row and removes the spent item locally. A failed local removal reloads all data.
 */
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;

public class BuyExceptionExchangeClientRequest : ClientRequestBaseClass<BuyExceptionExchangeResponse>
{
    int mainId;
    Action<BuyExceptionExchangeResponse> callback;
    public BuyExceptionExchangeClientRequest(int mainId, Action<BuyExceptionExchangeResponse> callback)
    {
        this.mainId = mainId;
        this.callback = callback;
    }

    public void doGopSendRequest()
    {
        BuyExceptionExchangeRequest request = new BuyExceptionExchangeRequest(mainId);
        sendRequest(request, new List<System.Action>(), true, callback);
    }

    protected override void receiveServerResponseCallBack(BuyExceptionExchangeResponse response)
    {
        // A non-success server result gets no handling here.
        if (response.resultCode.IsGeneralSuccsess())
        {
            base.receiveServerResponseCallBack(response);
            // The updated row replaces the local one before the cost is deducted, so it is kept
            // even if the deletion below fails.
            DataManager.Instance.GetPlayerData.exExchangeTable[response.mainId] = response.dbData;

            DeleteItemGOP deleteItemGOP = new DeleteItemGOP(response.deleteItem.itemId, response.deleteItem.quantity);
            // A non-success removal means local inventory does not match the response, so
            // handleResponseError reloads all data.
            var resultCode = deleteItemGOP.execute(DataManager.Instance.GetPlayerData);
            if (!resultCode.IsGeneralSuccsess())
            {
                handleResponseError();
                return;
            }
        }
    }
}
