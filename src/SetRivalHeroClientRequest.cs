/*
 * Sends the chosen rival hero id to the server. Every reply sets the static resultCode shared by
 * all instances. Success goes to the base handler, and failure is only recorded.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class SetRivalHeroClientRequest : ClientRequestBaseClass<SetRivalHeroResponse>
{
    public static GameOPResultCode resultCode;
    int heroId;
    List<Action> actionList;
    Action<SetRivalHeroResponse> callback;

    public SetRivalHeroClientRequest(int heroId, List<Action> ac, Action<SetRivalHeroResponse> callback = null)
    {
        this.heroId = heroId;
        actionList = ac;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        SetRivalHeroRequest request = new SetRivalHeroRequest(heroId);
        sendRequest(request, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(SetRivalHeroResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            resultCode = response.resultCode;
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            resultCode = response.resultCode;
        }
    }
}
