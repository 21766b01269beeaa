/*
 * Sends a purchase-registration check for one target id and hands the caller's callback to
 * sendRequest. Handling the reply runs only the base class handling. The success branch is empty
 * and a failed result just returns, so nothing in this class reacts to the result beyond the base
 * handling and that callback.
 */
using System;
using Dorvimex.Game.Photon;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex;

public class CheckRegisterPurchaseClientRequest : ClientRequestBaseClass<CheckRegisterPurchaseResponse>
{
    private Action<CheckRegisterPurchaseResponse> callback;

    private string targetId = string.Empty;

    public CheckRegisterPurchaseClientRequest(string targetId, Action<CheckRegisterPurchaseResponse> callback)
    {
        this.targetId = targetId;
        this.callback = callback;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        CheckRegisterPurchaseRequest request = new CheckRegisterPurchaseRequest(targetId);
        this.sendRequest(request, null,true, callback);
    }

    override protected void receiveServerResponseCallBack(CheckRegisterPurchaseResponse response)
    {
        base.receiveServerResponseCallBack(response);
        if (response.result.IsGeneralSuccsess())
        {

        }
        else { return; }
    }
}
