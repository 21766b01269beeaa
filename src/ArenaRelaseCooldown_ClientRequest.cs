/*
 * Sends a request to release the arena cooldown, handing the caller's callback to the base request
 * class. When the server's result is a general success, an ArenaRelaseCooldownGOP is executed on
 * the local player data so the client state reflects the release. On any other result, nothing
 * local changes here.
 */
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class ArenaRelaseCooldown_ClientRequest : ClientRequestBaseClass<ArenaRelaseCooldownResponse> 
{

    System.Action<ArenaRelaseCooldownResponse> callback ;

    public ArenaRelaseCooldown_ClientRequest(System.Action<ArenaRelaseCooldownResponse> callback)
    {

        this.callback = callback;

    }

    /// <summary>
    /// 送出Request
    /// </summary>
    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        ArenaRelaseCooldownRequest request = new ArenaRelaseCooldownRequest(0);

        // No receiver callback list is passed (null); the caller's callback travels with the
        // request through the base class.
        sendRequest(request, null, true, callback);

    }

    protected override void receiveServerResponseCallBack(ArenaRelaseCooldownResponse response)
    {
        // The base handler runs first, before the local player data is changed.
        base.receiveServerResponseCallBack(response);

        if(response.result.IsGeneralSuccsess())
        {
            ArenaRelaseCooldownGOP gop = new ArenaRelaseCooldownGOP();
            gop.execute(DataManager.Instance.GetPlayerData);
        }
    }
    
}
