/*
 * Refreshes the gift state for one entry without buying anything. The handler copies any returned
 * personal record, server record and period table into the local tables, whatever the result code.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class XOpCheckGift_ClientRequest : ClientRequestBaseClass<XOpCheckGiftResponse> 
{
	public int xopKey;
    public int giftEntryKey;

	public Action<XOpCheckGiftResponse> callback;

	public XOpCheckGift_ClientRequest(int xopKey, int giftEntryKey, Action<XOpCheckGiftResponse> callback){
		this.xopKey = xopKey;
        this.giftEntryKey = giftEntryKey;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		XOpCheckGiftRequest request = new XOpCheckGiftRequest(xopKey, giftEntryKey);
		sendRequest (request, null, true, callback);
	}

	protected override void receiveServerResponseCallBack(XOpCheckGiftResponse response) 
	{
        if (response.personalRecord != null)
        {
            // Keyed by giftId, so a record already held for that gift is overwritten. Any part
            // missing from the response leaves the local data unchanged.
            DataManager.Instance.GetPlayerData.personalGiftRecordTable[response.personalRecord.giftId] = response.personalRecord;
        }
        if (response.serverRecord != null)
        {
            DataManager.Instance.serverGiftRecordTable[response.serverRecord.giftId] = response.serverRecord;
        }
        if (response.periodTable != null)
        {
            DataManager.Instance.GetPlayerData.periodBonusTable = response.periodTable;
        }
        if (response.resultCode.IsGeneralSuccsess())
        {
        }
	}
}
