/*
 * Unlocks one decoration by type, id and unlock type. The unlock is applied locally through
 * UnlockDecorationGOP, then sent to the server as a one-entry list. The server answers with one
 * result per entry, and any non-success result reloads all data.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class UnlockDecoration_ClientRequest : ClientRequestBaseClass<UnlockDecorationResponse>
{

    private Action<UnlockDecorationResponse> m_callback;

    private DecorationType dType;
    private int dId;
    private DecorationUnlockType unlockType;
    public UnlockDecoration_ClientRequest(DecorationType dType, int dId, DecorationUnlockType unlockType, Action<UnlockDecorationResponse> callback = null)
    {
        this.dType = dType;
        this.dId = dId;
        this.unlockType = unlockType;
        m_callback = callback;
    }

    public void DoGOP_SendRequest()
    {
        Dorvimex.Game.Entity.UnlockDecorationGOP unlockDecorationGOP = new Dorvimex.Game.Entity.UnlockDecorationGOP(this.dType, dId, unlockType);
        Dorvimex.Game.Utilities.GameOPResultCode gopResult = unlockDecorationGOP.execute(DataManager.Instance.GetPlayerData);
        // A local failure only shows the alert: nothing is sent and the callback is never called.
        if (!gopResult.IsGeneralSuccsess())
        {
            TextAlertSystem.Instance.Show(gopResult);
        }
        else
        {
            // The request takes a list of tuples, so the single unlock is wrapped as a list of
            // one.
            List<DorvimexTuple<DecorationType, int, DecorationUnlockType>> sendToServerTupleList = new List<DorvimexTuple<DecorationType, int, DecorationUnlockType>>();
            sendToServerTupleList.Add(new DorvimexTuple<DecorationType, int, DecorationUnlockType>(this.dType, dId, unlockType));
            UnlockDecorationRequest request = new UnlockDecorationRequest(sendToServerTupleList);
            // A null action list lets sendRequest create one; the optional callback is given to
            // the base as the typed callback.
            this.sendRequest(request, null, true, m_callback);
        }

    }

    protected override void receiveServerResponseCallBack(UnlockDecorationResponse response)
    {
        base.receiveServerResponseCallBack(response);

        bool failHappened = false;
        // Each tuple's third item holds that entry's result. The first failure requests one reload
        // and stops the loop, leaving later entries unchecked.
        foreach (DorvimexTuple<int, DecorationDBEntity, GameOPResultCode> tuple in response.resultTable)
        {
            if (!tuple.item3.IsGeneralSuccsess())
            {
                failHappened = true;
                handleResponseError();
                return;
            }
        }
    }
}
