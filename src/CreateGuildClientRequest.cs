/*
 * Creates a guild from a name, a picture name, a join type and a minimum level. On success it
 * merges the returned guild container and deducts the creation price in diamonds from the local
 * player data. The two constructors differ only in how the caller is notified: one keeps an action
 * list, the other a callback, and the unused one is left null.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class CreateGuildClientRequest : ClientRequestBaseClass<CreateGuildResponse>
{

    string guildName;
    string guildPic;
    GuildJoinType guildJoinType;
    int minimumLevel;
    List<Action> actionList;
    Action<CreateGuildResponse> callback;

    public CreateGuildClientRequest(string name, string picName, GuildJoinType joinType, int minLevel, List<Action> ac)
    {
        guildName = name;
        guildPic = picName;
        guildJoinType = joinType;
        minimumLevel = minLevel;
        actionList = ac;
        callback = null;
    }

    public CreateGuildClientRequest(string name, string picName, GuildJoinType joinType, int minLevel, Action<CreateGuildResponse> callback)
    {
        guildName = name;
        guildPic = picName;
        guildJoinType = joinType;
        minimumLevel = minLevel;
        actionList = null;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        CreateGuildRequest fr = new CreateGuildRequest(guildName, guildPic, guildJoinType, minimumLevel);
        sendRequest(fr, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(CreateGuildResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildContainer);
            // The diamond cost is removed locally using the configured price. If
            // PRICE_OF_CREATE_GUILD is 500, the player's local diamonds drop by 500 after the
            // container is merged.
            int diamondItemId = GameDefinitions.Instance.ITEM_DIAMOND_ID;
            int diamondQuantity = GameDefinitions.Instance.PRICE_OF_CREATE_GUILD;
            DeleteItemGOP gop = new DeleteItemGOP(diamondItemId, diamondQuantity);
            gop.execute(DataManager.Instance.GetPlayerData);
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            // A failed result changes nothing locally and reaches neither the base handling nor an
            // error handler.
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
