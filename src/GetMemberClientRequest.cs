/*
 * Fetches the member list of the guild with the given key. A successful reply stores the members
 * in the static memberData and merges the returned guild data into the player's cached guild
 * container. It also replaces the cached merchant list, then calls the base handler. A failed
 * reply is ignored without error handling.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class GetMemberClientRequest : ClientRequestBaseClass<GetGuildMemebersResponse>
{
    public static List<PlayerPartialData> memberData;
    List<Action> actionList;
    int guildKey;
    Action<GetGuildMemebersResponse> resCallback;

    /// <summary>
    /// Actions and callback are optional and may both be null; they are passed to sendRequest as
    /// given.
    /// </summary>
    public GetMemberClientRequest(int key, List<Action> ac = null, Action<GetGuildMemebersResponse> resCallback = null)
    {
        this.guildKey = key;
        this.actionList = ac;
        this.resCallback = resCallback;
    }

    public void doSendRequest()
    {
        GetGuildMemebersRequest request = new GetGuildMemebersRequest(guildKey);
        sendRequest(request, actionList, true, resCallback);
    }

    protected override void receiveServerResponseCallBack(GetGuildMemebersResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            memberData = response.guildContainer.guildMemberList;
            // absorb New Data
            DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildContainer);
            DataManager.Instance.GetPlayerData.guildMerchantList = response.guildMerchantList;
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            return;
        }
    }
}
