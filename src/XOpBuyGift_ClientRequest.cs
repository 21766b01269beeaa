/*
 * Buys a gift entry. The handler first stores whichever of the personal record, server-wide record
 * and period table the response carries, regardless of the result code. On success it then removes
 * the paid item and grants the gained items locally.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class XOpBuyGift_ClientRequest : ClientRequestBaseClass<XOpBuyGiftResponse> 
{
	public int giftEntryKey;

	public Action<XOpBuyGiftResponse> callback;
	
	public XOpBuyGift_ClientRequest(int giftEntryKey, Action<XOpBuyGiftResponse> callback){
		this.giftEntryKey = giftEntryKey;
		this.callback = callback;
	}
	
	public void doGopSendRequest()
	{
		XOpBuyGiftRequest request = new XOpBuyGiftRequest(giftEntryKey);
		sendRequest (request, null, true, callback);
	}
	
	protected override void receiveServerResponseCallBack(XOpBuyGiftResponse response) 
	{
        PlayerData data = DataManager.Instance.GetPlayerData;
        // Records are keyed by giftId, so a newer record replaces the older one for the same gift.
        if (response.personalRecord != null)
        {
            data.personalGiftRecordTable[response.personalRecord.giftId] = response.personalRecord;
        }
        if (response.serverRecord != null)
        {
            DataManager.Instance.serverGiftRecordTable[response.serverRecord.giftId] = response.serverRecord;
        }
        if (response.periodTable != null)
        {
            // The whole period table is replaced, not merged.
            DataManager.Instance.GetPlayerData.periodBonusTable = response.periodTable;
        }
		if (response.resultCode.IsGeneralSuccsess())
		{
            //========================== REMOVE ITEM ===========================
			if(response.removeItem != null)
			{
				DeleteItemGOP gop = new DeleteItemGOP(response.removeItem.itemId, response.removeItem.quantity);
				gop.execute(DataManager.Instance.GetPlayerData);
			}
            //========================== GET ITEM ===========================
            if (response.gainItems != null)
            {
                foreach (var j in response.gainItems)
                {
                    GainItemGOP gainGop = new GainItemGOP(j);
                    gainGop.execute(DataManager.Instance.GetPlayerData);
                }
            }
		}
	}
}
