/*
 * Opens a far quest chest at a given progress. The opening is applied locally through
 * OpenFarQuestChestGOP and then sent to the server unless sending is skipped. The server's reward
 * item list is kept in the static RewardItemList.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;


public class OpenFarQuestChest_ClientRequest : ClientRequestBaseClass<OpenFarQuestChestResponse>
{
    /// <summary>
    /// Shared across instances; holds the last rewards received, or null after a failed response.
    /// </summary>
    public static List<ItemDBEntity> RewardItemList;

    int m_farquestChestProgress;
    Action<OpenFarQuestChestResponse> m_openChestSuccessAction;

    public OpenFarQuestChest_ClientRequest(int farquestChestProgress , Action<OpenFarQuestChestResponse> openChestSuccessAction)
    {
        this.m_farquestChestProgress = farquestChestProgress;
        this.m_openChestSuccessAction = openChestSuccessAction;
    }

    /// <summary>
    /// With skipSendRequestDoAction true, only the local GOP runs; no request is sent and no
    /// callback is called.
    /// </summary>
    public void DoGop_AndSendRequest(bool skipSendRequestDoAction = false)
    {
        OpenFarQuestChestGOP GOP_openFarQuestChest = new OpenFarQuestChestGOP(m_farquestChestProgress);
        GOP_openFarQuestChest.execute(DataManager.Instance.GetPlayerData);

        if (!GOP_openFarQuestChest.result.IsGeneralSuccsess())
        {
            showGOP_result(GOP_openFarQuestChest);
        }
        else if (!skipSendRequestDoAction)
        {
            OpenFarQuestChestRequest request = new OpenFarQuestChestRequest(m_farquestChestProgress);
            // The success action is the typed callback, so it is handed the response whatever its
            // result.
            sendRequest(request, new List<Action>() , true , m_openChestSuccessAction);
        }
    }

    protected override void receiveServerResponseCallBack(OpenFarQuestChestResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            // On success the list from the response is stored as is; on failure it is cleared
            // before the reload.
            base.receiveServerResponseCallBack(response);
            var itemList = response.itemList;
            RewardItemList = itemList;
        }
        else
        {
            RewardItemList = null;
            handleResponseError();
            return;
        }
    }
}
