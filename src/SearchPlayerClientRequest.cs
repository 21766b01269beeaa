/*
 * Searches for players by name through a server request, forwarding the caller's action list and
 * callback to the base send. Only a successful result reaches the base receive handling.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class SearchPlayerClientRequest : ClientRequestBaseClass<SearchPlayerResponse>
{
    private List<Action> actionList;
    private string playerName;
    private Action<SearchPlayerResponse> callBackWithParam;

    public SearchPlayerClientRequest(List<Action> list, string name, Action<SearchPlayerResponse> actionWithCallback)
    {
        actionList = list;
        playerName = name;
        callBackWithParam = actionWithCallback;
    }

    public void doGopSendRequest()
    {
        SearchPlayerRequest fr = new SearchPlayerRequest(playerName);
        sendRequest(fr, actionList, true, callBackWithParam);
    }

    protected override void receiveServerResponseCallBack(SearchPlayerResponse response)
    {
        // A failed search is dropped here without calling the error handler.
        if (response.result.IsGeneralSuccsess())
        {
            base.receiveServerResponseCallBack(response);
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
