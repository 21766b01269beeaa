/*
 * Requests a list of guilds open to joining, either freely or by agreement, up to a maximum level
 * and a count limit. Results go into the static guildList, shared by every instance. One
 * constructor takes a response callback and the other a list of actions, and each leaves the other
 * input null.
 */
using UnityEngine;
using System;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;

public class GetGuildListClientRequest : ClientRequestBaseClass<GetGuildByTypeResponse>
{
    /// <summary>
    /// Holds the last successfully received list; a failed reply leaves it unchanged, and it is
    /// null until the first success.
    /// </summary>
    public static List<GuildContainer> guildList;

    HashSet<GuildJoinType> guildTypeList;
    int mMaxLevel;
    int mLimitNum;
    List<Action> actionList;
    Action<GetGuildByTypeResponse> callback;

    public GetGuildListClientRequest(int maxLevel, int Limit, Action<GetGuildByTypeResponse> callback)
    {
        this.mMaxLevel = maxLevel;
        this.mLimitNum = Limit;
        this.callback = callback;
        actionList = null;
        // Both constructors fix the same two join types, so the caller cannot choose which types
        // are fetched.
        this.guildTypeList = new HashSet<GuildJoinType>()
        {
            GuildJoinType.AllowAll,
			GuildJoinType.AgreementRequire,
        };
    }

    public GetGuildListClientRequest(int maxLevel, int Limit, List<Action> al )
    {
        this.mMaxLevel = maxLevel;
        this.mLimitNum = Limit;
        this.actionList = al;
        this.callback = null;
        this.guildTypeList = new HashSet<GuildJoinType>()
        {
            GuildJoinType.AllowAll,
			GuildJoinType.AgreementRequire,
        };
    }


    public void doSendRequest()
    {
		// The callback constructor leaves actionList null, so an empty list is substituted before
		// sending.
		if (actionList == null)
			actionList = new List<Action> ();
        GetGuildByTypeRequest request = new GetGuildByTypeRequest(guildTypeList,mMaxLevel, mLimitNum);
        sendRequest(request, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(GetGuildByTypeResponse response)
    {
		// The base handler runs for every reply, before the result is checked and before guildList
		// is replaced.
		base.receiveServerResponseCallBack (response);

        if (response.resultCode.IsGeneralSuccsess())
        {
            guildList = response.guildList;
        }
        else
        {
            return;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
