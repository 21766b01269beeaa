/*
 * Runs an awaken equipment rank-up for one hero and tier. A local game operation first checks and
 * applies it to the cached player data. If that passes, the server request is sent with the
 * caller's success action as its only action. A successful reply goes to the base handler, and a
 * failed one to the error handler.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using UnityEngine;

public class AwakenRankUp_ClientRequest : ClientRequestBaseClass<AwakenEquipRankUpResponse>
{
    int m_heroId;
    int m_tier;

    public AwakenRankUp_ClientRequest(int heroId, int tier)
    {
        m_heroId = heroId;
        m_tier = tier;
    }

    public void DoGOp_SendRequest(Action awakenSuccessAction)
    {
        AwakenEquipRankUpGop awakenGOP = new AwakenEquipRankUpGop(m_heroId, m_tier);
        awakenGOP.execute(DataManager.Instance.GetPlayerData);
        // Returning here means a locally rejected rank-up never reaches the server, and the
        // success action is dropped.
        if (!awakenGOP.result.IsGeneralSuccsess())
        {
            showGOP_result(awakenGOP);
            return;
        }

        AwakenEquipRankUpRequest request = new AwakenEquipRankUpRequest(m_heroId, m_tier);
        List<Action> aArray = new List<Action>();
        //successCallback
        aArray.Add(awakenSuccessAction);
        sendRequest(request, aArray, false, null);
    }

    protected override void receiveServerResponseCallBack(AwakenEquipRankUpResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            handleResponseError();
        }

    }
}
