/*
 * Fetches mail newer than a given time, with no local GOP before sending. The reply updates player
 * data in this order: new mails are added, the base handler runs, listed deletions are removed,
 * and any attached items are granted one by one through GainItemGOP.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class GetMailDataClientRequest : ClientRequestBaseClass<GetMailDataResponse>
{
    private System.DateTime mLastMailTime;
	private List<System.Action> mActionList;

	/// <summary>
	/// The action list is stored as given and passed unchanged to sendRequest.
	/// </summary>
	public GetMailDataClientRequest(System.DateTime lastMailTime,List<System.Action> actionList)
    {
		mLastMailTime = lastMailTime;
		this.mActionList = actionList;
    }

	
    public void doGopSendRequest(bool shouldLoading)
    {
        GetMailDataRequest request = new GetMailDataRequest(mLastMailTime);
        sendRequest(request,mActionList,shouldLoading);
    }

    protected override void receiveServerResponseCallBack(GetMailDataResponse response)
    {
        int i = DataManager.Instance.GetPlayerData.addAllMail(response.mailList);

        base.receiveServerResponseCallBack(response);

		// A null or empty delete list is skipped, and so is a null or empty item list below.
		if (response.deleteMailList != null && response.deleteMailList.Count > 0) {
			DataManager.Instance.GetPlayerData.deleteAllMails (response.deleteMailList);
		}

		// 判斷 & 給予 mail 裡的道具
		if( response.itemList != null && response.itemList.Count > 0 )
		{
			foreach( var item in response.itemList )
			{
				GainItemGOP gop = new GainItemGOP( item );
				gop.execute(DataManager.Instance.GetPlayerData);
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
