/*
 * Requests a slice of a leaderboard, chosen by board type, a from/to range and an excel id, and
 * passes the caller's callback to sendRequest with an empty action list. The response handler runs
 * the base handling first. A successful result needs nothing more here, while a failed one shows
 * its result code.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex;
using UnityEngine;

public class GetLeaderBoardClientRequest : ClientRequestBaseClass<GetLeaderBoardResponse>
{
    private Action<GetLeaderBoardResponse> m_callBack;
    private LeaderBoardType leaderBoardType;
    /// <summary>
    /// from and to are sent as given; nothing here checks their order or range.
    /// </summary>
    private int from;
    private int to;
    private int excelId;
    public GetLeaderBoardClientRequest(LeaderBoardType leaderBoardType, int from, int to, int excelId, Action<GetLeaderBoardResponse> callback)
    {
        this.m_callBack = callback;
        this.leaderBoardType = leaderBoardType;
        this.from = from;
        this.to = to;
        this.excelId = excelId;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        GetLeaderBoardRequest requset = new GetLeaderBoardRequest(leaderBoardType, from, to, excelId);
        List<Action> actionList = new List<Action>();

        this.sendRequest(requset, actionList, true, m_callBack);
    }

    protected override void receiveServerResponseCallBack(GetLeaderBoardResponse response)
    {
        base.receiveServerResponseCallBack(response);

        if (response.resultCode.IsGeneralSuccsess())
        {
        }
        else
        {
            this.showGOPResultCode(response.resultCode);
        }
    }
}
