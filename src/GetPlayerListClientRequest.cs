/*
 * Fetches a list of players of a given list type. For the accept list, it records how many entries
 * came back as the pending invite count.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class GetPlayerListClientRequest : ClientRequestBaseClass<GetPlayerListResponse>
{
    private List<Action> actionList;
    private GetPlayerListType playerListType;
    private Action<GetPlayerListResponse> callBackWithParam;

    public GetPlayerListClientRequest(List<Action> list, GetPlayerListType type, Action<GetPlayerListResponse> actionWithCallback)
    {
        actionList = list;
        playerListType = type;
        callBackWithParam = actionWithCallback;
    }

    /// <summary>
    /// isLoading is passed straight to the base send, and it defaults to true.
    /// </summary>
    public void doGopSendRequest(bool isLoading = true)
    {
        GetPlayerListRequest fr = new GetPlayerListRequest(playerListType);
        sendRequest(fr, actionList, isLoading, callBackWithParam);
    }

    protected override void receiveServerResponseCallBack(GetPlayerListResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            base.receiveServerResponseCallBack(response);
            // The base handling runs first, and the invite count is updated only afterwards, only
            // for the AcceptList type. Failed responses leave the count unchanged.
            if (response.getPlayerListType == GetPlayerListType.AcceptList)
            {
                if (response.playerListWithLeader != null)
                {
                    // A list of three entries sets the count to 3, and a null list sets it to 0.
                    DataManager.Instance.inviteFriendCount = response.playerListWithLeader.Count;
                }
                else
                {
                    DataManager.Instance.inviteFriendCount = 0;
                }
            }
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
