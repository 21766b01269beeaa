/*
 * Sends a request to dismiss the player's guild. On success it merges the guild container that
 * comes back into the local guild data before the base handling runs. The request carries no guild
 * key from the caller, so only the action list and the optional callback can be set.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class DismissGuildClientRequest : ClientRequestBaseClass<DismissGuildResponse>
{
    List<Action> actionList;
    Action<DismissGuildResponse> callback;

    public DismissGuildClientRequest(List<Action> ac, Action<DismissGuildResponse> callback = null)
    {
        actionList = ac;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        DismissGuildRequest fr = new DismissGuildRequest(0);
        sendRequest(fr, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(DismissGuildResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildContainer);
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            // On failure the local guild data is left untouched and the shared error handler runs.
            handleResponseError();
            return;
        }

    }

    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
	
	}
}
