/*
 * Reports a finished in-app payment to the server with its billing type, payment id, receipt and
 * transaction id. On a general success it chains a full data reload through
 * GetAllDataClientRequest and calls the caller's callback only once that reload answers. On
 * failure it calls the callback at once. Either way the callback gets the stored server response
 * and the payment id.
 */
using UnityEngine;
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ExitGames.Client.Photon;
public class PaymentClientRequest : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.DonePaymentResponse>{

	Dorvimex.Game.Utilities.InAppBillingType billingType;
	string paymentID;
	string recipt;
	string transId;
	Action<Dorvimex.Game.Photon.Operations.DonePaymentResponse, string> callback;
	Dorvimex.Game.Photon.Operations.DonePaymentResponse res;
	
	public PaymentClientRequest(Dorvimex.Game.Utilities.InAppBillingType billingType, 
	                            string paymentID, 
	                            string recipt, 
	                            string transId, 
	                            Action<Dorvimex.Game.Photon.Operations.DonePaymentResponse, string> callback)
	{
		this.billingType = billingType;
		this.paymentID = paymentID;
		this.recipt = recipt;
		this.transId = transId;
		this.callback = callback;
	}
	
	public void doGopSendRequest()
	{
		Dorvimex.Game.Photon.Operations.DonePaymentRequest req = new Dorvimex.Game.Photon.Operations.DonePaymentRequest(billingType, paymentID,recipt,transId);

		// No callback is given to sendRequest. The caller's callback is called from
		// afterLoadAllDataResponse instead, after res has been set.
		sendRequest(req, null, true, null);
	}

	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.DonePaymentResponse response)
	{
		// Stored because afterLoadAllDataResponse only receives the reload's response, yet has to
		// pass on the payment result.
		res = response;

		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.result))
		{
			//要拿商店訊息，則用getAllData
			GetAllDataClientRequest gclr = new GetAllDataClientRequest(afterLoadAllDataResponse);
			gclr.doGopSendRequest();
		}
		else
		{
			afterLoadAllDataResponse(null);
			return;
		}
	}
	/// <summary>
	/// Ignores its argument, so the null passed on the failure path is fine. Does nothing if no
	/// callback was given.
	/// </summary>
	public void afterLoadAllDataResponse(GetAllDataResponse response)
	{
		if(callback != null)
		{
			callback(res,paymentID);
		}
	}
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
