/*
 * Asks the server whether PVP is available, passing the caller's callback through the base request
 * class. When the reply arrives, the player's arena experience is overwritten with the server's
 * currentExp, and only then does the base handler run.
 */
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;

public class CheckPVPIsAvalibleClientRequest : ClientRequestBaseClass<CheckPVPIsAvalibleResponse>
{

    System.Action<CheckPVPIsAvalibleResponse> m_callback;

    public CheckPVPIsAvalibleClientRequest(System.Action<CheckPVPIsAvalibleResponse> callback)
    {

        m_callback = callback;

    }

    /// <summary>
    /// 送出Request
    /// </summary>
    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        CheckPVPIsAvalibleRequest request = new CheckPVPIsAvalibleRequest(0);

        sendRequest(request, null, true, m_callback);

    }

    protected override void receiveServerResponseCallBack(CheckPVPIsAvalibleResponse response)
    {
        // The value is applied without looking at the response's result code.
        DataManager.Instance.GetPlayerData.playerDBEntity.arenaExp = response.currentExp;

        base.receiveServerResponseCallBack(response);
    }

}
