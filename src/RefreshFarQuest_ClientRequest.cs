/*
 * Refreshes the far quest enemy and chest tables. A local RefreshFarQuestGOP runs first, and only
 * on success are new tables requested from the server. Those tables then replace the player's
 * local tables and rank id.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;


public class RefreshFarQuest_ClientRequest : ClientRequestBaseClass<RefreshFarQuestResponse>
{
    Action<RefreshFarQuestResponse> callback;

    public RefreshFarQuest_ClientRequest(Action<RefreshFarQuestResponse> callback)
    {
        this.callback = callback;
    }

    public void DoGop_AndSendRequest(bool skipSendRequestDoAction = false)
    {
        RefreshFarQuestGOP GOP_refreshFarQuest = new RefreshFarQuestGOP();
        GOP_refreshFarQuest.execute(DataManager.Instance.GetPlayerData);

        if (!GOP_refreshFarQuest.result.IsGeneralSuccsess())
        {
            // On local failure the callback is called directly with a response built from the GOP
            // result and empty values, so callers see both outcomes through one callback. The
            // callback must be non-null on this path.
            callback(new RefreshFarQuestResponse(GOP_refreshFarQuest.result
                , null , null, 0,string.Empty));
        }
        else if (!skipSendRequestDoAction)
        {
            RefreshFarQuestRequest request = new RefreshFarQuestRequest(0);
            // With skip set and a successful GOP, nothing is sent and the callback is not called.
            sendRequest(request, null, true, callback);
        }
    }

    protected override void receiveServerResponseCallBack(RefreshFarQuestResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            // All three values are replaced only on success.
            DataManager.Instance.GetPlayerData.farQuestEnemyTable = response.farQuestEnemyTable;
            DataManager.Instance.GetPlayerData.farQuestChestTable = response.farQuestChestTable;
            DataManager.Instance.GetPlayerData.playerDBEntity.farQuestRankId = response.farQuestRankId;
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            handleResponseError();
            return;
        }
    }
}
