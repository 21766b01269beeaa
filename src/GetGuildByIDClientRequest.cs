/*
 * Looks up a guild by its integer key and, on success, stores the returned container in a static
 * field before the base handling runs. On failure it flags the guild panel when the result is
 * GuildNotFound, then calls the shared error handler.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class GetGuildByIDClientRequest : ClientRequestBaseClass<GetGuildInfoByIdResponse>
{

    int guildKey;
    /// <summary>
    /// Static, so it holds the last successfully fetched guild across instances. A failed lookup
    /// leaves the previous value in place.
    /// </summary>
    public static GuildContainer guildData;
    List<Action> actionList;
    Action<GetGuildInfoByIdResponse> callback;

    public GetGuildByIDClientRequest(int key, List<Action> ac, Action<GetGuildInfoByIdResponse> callback = null)
    {
        guildKey = key;
        actionList = ac;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        GetGuildInfoByIdRequest fr = new GetGuildInfoByIdRequest(guildKey);
        sendRequest(fr, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(GetGuildInfoByIdResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            guildData = response.guildData;
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            // The check compares the result code's display string, so it matches only when that
            // text is exactly GuildNotFound.
            if (response.resultCode.getDisplayString().Equals("GuildNotFound"))
                UI_GuildPanel.Instance.guildNotFound = true;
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
