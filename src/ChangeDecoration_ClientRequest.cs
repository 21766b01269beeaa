/*
 * Applies a batch of decoration changes, one value per decoration type. Every change is first
 * checked against the local player data, then all of them are executed locally and the whole table
 * is sent to the server. The server answers with a per-entry result table, and any non-success
 * entry triggers a full data reload.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class ChangeDecoration_ClientRequest : ClientRequestBaseClass<ChangeDecorationResponse>
{

    private Action<ChangeDecorationResponse> m_callback;

    public Dictionary<DecorationType, int> changeTable = new Dictionary<DecorationType, int>();

    public ChangeDecoration_ClientRequest(Dictionary<DecorationType, int> changeTable, Action<ChangeDecorationResponse> callback = null)
    {
        this.changeTable = changeTable;
        m_callback = callback;
    }

    public void DoGOP_SendRequest()
    {
        bool usingGOPResultHappened_isntGeneralSuccess = false;
        // Validation pass: check() is called here and execute() only in the second loop. A batch
        // with a bad entry reaches no execute call, and the first failure shows its alert and
        // stops the loop.
        foreach (KeyValuePair<DecorationType, int> singleData in changeTable)
        {
            ChangeDecorationGOP changeDecorationGOP = new ChangeDecorationGOP(singleData.Key, singleData.Value);
            GameOPResultCode resuleCode = changeDecorationGOP.check(DataManager.Instance.GetPlayerData);
            if (!resuleCode.IsGeneralSuccsess())
            {
                usingGOPResultHappened_isntGeneralSuccess = true;
                TextAlertSystem.Instance.Show(resuleCode);
                break;
            }
        }

        if (!usingGOPResultHappened_isntGeneralSuccess)
        {
            foreach (KeyValuePair<DecorationType, int> singleData in changeTable)
            {
                // A new GOP is built per entry for execution; execute results are not checked
                // because check passed above.
                ChangeDecorationGOP changeDecorationGOP = new ChangeDecorationGOP(singleData.Key, singleData.Value);
                changeDecorationGOP.execute(DataManager.Instance.GetPlayerData);
            }

            ChangeDecorationRequest request = new ChangeDecorationRequest(this.changeTable);
            // Passing null lets sendRequest create the action list; the optional callback is given
            // to the base as the typed callback.
            this.sendRequest(request, null , true , m_callback);
        }
        else
        {
            // A local validation failure also reloads all data, though no request was sent.
            handleResponseError();
        }
    }

    protected override void receiveServerResponseCallBack(ChangeDecorationResponse response)
    {
        base.receiveServerResponseCallBack(response);

        bool failHappened = false;
        // Stops at the first failing entry, so the reload is requested only once.
        foreach (KeyValuePair<int, GameOPResultCode> pair in response.resultTable)
        {
            if (!pair.Value.IsGeneralSuccsess())
            {
                failHappened = true;
                handleResponseError();
                return;
            }


        }
    }
}
