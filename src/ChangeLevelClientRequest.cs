/*
 * Changes a guild member's position, given by player key and position type, through a server
 * request. On success the returned container is merged into the player's guild data before the
 * base handling runs. On failure the shared error handler is called instead and the base handling
 * is skipped.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class ChangeLevelClientRequest : ClientRequestBaseClass<ChangeLevelOfGuildMemberResponse>
{
    int playerKey;
    GuildPositionType guildPosition;
    List<Action> actionList;
    Action<ChangeLevelOfGuildMemberResponse> callback;

    public ChangeLevelClientRequest(int key, GuildPositionType type, List<Action> ac, Action<ChangeLevelOfGuildMemberResponse> callback = null)
    {
        playerKey = key;
        guildPosition = type;
        actionList = ac;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        ChangeLevelOfGuildMemberRequest fr = new ChangeLevelOfGuildMemberRequest(playerKey, guildPosition);
        // The action list and the optional callback are passed unchanged to the base send.
        sendRequest(fr, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(ChangeLevelOfGuildMemberResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.urContainer);
            base.receiveServerResponseCallBack(response);
        }
        else
        {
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
