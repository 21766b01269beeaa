/*
 * Asks the server to accept a player, identified by an integer key, into the guild. On success it
 * merges the returned guild container into the local player data. The caller builds the object and
 * then calls doSendRequest, and the response comes back through the overridden receive method.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class AcceptForJoinClientRequest : ClientRequestBaseClass<AcceptForJoinGuildResponse>
{

    List<Action> actionList;
    int playerKey;
    Action<AcceptForJoinGuildResponse> callback = null;

    public AcceptForJoinClientRequest(int key, List<Action> ac, Action<AcceptForJoinGuildResponse> callback = null)
    {
        playerKey = key;
        actionList = ac;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        AcceptForJoinGuildRequest fr = new AcceptForJoinGuildRequest(playerKey);
        sendRequest(fr, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(AcceptForJoinGuildResponse response)
    {
        // Guild data is merged before the base handling runs, so whatever the base step does sees
        // the updated container. On failure nothing is merged and the base handling is skipped.
        if (response.resultCode.IsGeneralSuccsess())
        {
            DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildContainer);
            base.receiveServerResponseCallBack(response);
        }
        else
        {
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
