/*
 * Asks the server to refresh the guardian chests and replaces the whole local chest table with the
 * one returned. The replacement happens before the base handling and without checking the result
 * code, so whatever table the reply carries, null included, is stored. The caller's optional
 * callback goes to sendRequest.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex;

public class RefreshGuardianChest_ClientRequest : ClientRequestBaseClass<RefreshGuardianChestResponse>
{
    private Action<RefreshGuardianChestResponse> callback;

    public RefreshGuardianChest_ClientRequest
        (Action<RefreshGuardianChestResponse> callback = null)
    {
        this.callback = callback;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        RefreshGuardianChestRequest request = new RefreshGuardianChestRequest(0);

        this.sendRequest(request, null, true, callback);
    }

    protected override void receiveServerResponseCallBack(RefreshGuardianChestResponse response)
    {
        DataManager.Instance.GetPlayerData.guardianChestTable = response.guardianChestTable;

        base.receiveServerResponseCallBack(response);
    }
}
