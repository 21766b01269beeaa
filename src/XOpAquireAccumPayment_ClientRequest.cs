/*
 * Claims an accumulated-payment reward by key and main id. The handler stores any returned record
 * even when the result failed. On success it then grants each gained item locally.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class XOpAquireAccumPayment_ClientRequest : ClientRequestBaseClass<XOpAquireAccumPaymentResponse> 
{
    public int xOpKey;
    public int mainId;

	public Action<XOpAquireAccumPaymentResponse> callback;

	public XOpAquireAccumPayment_ClientRequest(int xOpKey, int mainId, Action<XOpAquireAccumPaymentResponse> callback){
		this.xOpKey = xOpKey;
        this.mainId = mainId;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		XOpAquireAccumPaymentRequest request = new XOpAquireAccumPaymentRequest(xOpKey, mainId);
		sendRequest (request, null, true, callback);
	}

	protected override void receiveServerResponseCallBack(XOpAquireAccumPaymentResponse response) 
	{
        // The record table is nested by operation id, then by main id. The inner dictionary is
        // created on first use, and an existing record for the same pair is overwritten.
        if (response.dbRecord != null)
        {
            if (!DataManager.Instance.GetPlayerData.accumPaymentTable.ContainsKey(response.xOperationId))
            {
                DataManager.Instance.GetPlayerData.accumPaymentTable.Add(response.xOperationId, new Dictionary<int, XOperation_AccumPayment_Record>());                
            }
            DataManager.Instance.GetPlayerData.accumPaymentTable[response.xOperationId][response.mainId] = response.dbRecord;
        }

        // Items are granted one at a time, each through its own GainItemGOP. The record update
        // above does not depend on this result.
        if (response.resultCode.IsGeneralSuccsess())
        {
            //========================== GET ITEM ===========================
            foreach (var j in response.gainItems)
            {
                GainItemGOP gainGop = new GainItemGOP(j);
                gainGop.execute(DataManager.Instance.GetPlayerData);
            }
        }
	}
}
