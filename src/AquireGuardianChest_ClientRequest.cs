/*
 * Asks the server to claim a guardian chest, identified by a group id and a sub id, then applies
 * the reply to the local player data. The response handler stores any returned chest record under
 * its group id before it looks at the result code, so the table is updated even when the claim
 * fails. On success each returned item is granted through GainItemGOP; otherwise the result code
 * is shown as an alert.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex;

public class AquireGuardianChest_ClientRequest : ClientRequestBaseClass<AquireGuardianChestResponse>
{

    public int groupId;
    public int subId;

    private Action<AquireGuardianChestResponse> callback;

    public AquireGuardianChest_ClientRequest
        (int groupId, int subId, Action<AquireGuardianChestResponse> callback = null)
    {
        this.groupId = groupId;
        this.subId = subId;
        this.callback = callback;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        AquireGuardianChestRequest request = new AquireGuardianChestRequest(groupId, subId);

       // The caller's callback, which may be null, is passed to sendRequest, and no action list is
       // given.
       sendRequest(request, null,true, callback);
    }

    protected override void receiveServerResponseCallBack(AquireGuardianChestResponse response)
    {
        if(response.dbRecord != null)
        {
            DataManager.Instance.GetPlayerData.guardianChestTable[response.groupId] = response.dbRecord;
        }

        if (response.resultCode.IsGeneralSuccsess())
        {
            if(response.itemList != null)
            {
                foreach (ItemDBEntity i in response.itemList)
                {
                    GainItemGOP gainGop = new GainItemGOP(i);
                    gainGop.execute(DataManager.Instance.GetPlayerData);
                }
            }

        }
        else
        {
            TextAlertSystem.Instance.Show(response.resultCode);
        }
    }
}
